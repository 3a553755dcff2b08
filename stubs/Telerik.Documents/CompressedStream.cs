// Stands in for Telerik.Zip's CompressedStream: writes zlib-wrapped deflate data through
// SharpZipLib.
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace Telerik.Zip
{
    public enum StreamOperationMode
    {
        Write
    }

    public class DeflateSettings
    {
    }

    public class CompressedStream : Stream
    {
        readonly DeflaterOutputStream deflater;

        public CompressedStream(Stream baseStream, StreamOperationMode mode, DeflateSettings settings)
        {
            // This stub ignores the mode and settings. It always compresses, with a zlib header at
            // SharpZipLib's default level, while Telerik's CompressedStream follows the
            // compression level and header type given in its DeflateSettings.
            deflater = new DeflaterOutputStream(baseStream) { IsStreamOwner = false };
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            deflater.Write(buffer, offset, count);
        }

        public override void Flush()
        {
            deflater.Flush();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                deflater.Dispose();
            base.Dispose(disposing);
        }
    }
}
