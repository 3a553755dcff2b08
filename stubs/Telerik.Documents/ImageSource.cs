// Stands in for Telerik Document Processing's image resources
// (Telerik.Windows.Documents.Fixed.Model.Resources): encoded image data, JPEG (DCTDecode) or
// deflated 8-bit grey pixels (FlateDecode, DeviceGray), turned into a PdfSharpCore image.
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using PdfSharpCore.Drawing;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace Telerik.Windows.Documents.Fixed.Model.Resources
{
    public class EncodedImageData
    {
        /// <summary>
        /// This stub drops bitsPerComponent and colorSpace, and CreateImage reads any FlateDecode
        /// data as one grey byte per pixel. Telerik's EncodedImageData keeps both values and writes
        /// them to the PDF.
        /// </summary>
        public EncodedImageData(byte[] data, int bitsPerComponent, int width, int height, string colorSpace, string[] filters)
        {
            Data = data;
            Width = width;
            Height = height;
            Filters = filters;
        }

        internal byte[] Data { get; }

        internal int Width { get; }

        internal int Height { get; }

        internal string[] Filters { get; }
    }

    public class ImageSource
    {
        readonly EncodedImageData data;

        public ImageSource(EncodedImageData imageData)
        {
            data = imageData;
        }

        internal int Width
        {
            get { return data.Width; }
        }

        internal int Height
        {
            get { return data.Height; }
        }

        internal XImage CreateImage()
        {
            if (!data.Filters.Contains("FlateDecode"))
                return XImage.FromStream(() => new MemoryStream(data.Data));
            byte[] pixels = new byte[data.Width * data.Height];
            using (var inflater = new InflaterInputStream(new MemoryStream(data.Data)))
                inflater.ReadExactly(pixels, 0, pixels.Length);
            var png = new MemoryStream();
            using (Image<L8> image = Image.LoadPixelData<L8>(pixels, data.Width, data.Height))
                image.SaveAsPng(png);
            return XImage.FromStream(() => new MemoryStream(png.ToArray()));
        }
    }
}
