// Stand-in for Plugin.FilePicker's CrossFilePicker, IFilePicker and FileData: the file comes from
// the host, which sets CrossFilePicker.PickPath to ask its user for the path of a file.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        /// <summary>
        /// Set by the host: given the allowed file types, answers the path of the picked file, or
        /// null when the user cancels.
        /// </summary>
        public static Func<string[], Task<string>> PickPath { get; set; }

        public static IFilePicker Current { get; } = new HostFilePicker();

        private class HostFilePicker : IFilePicker
        {
            public async Task<FileData> PickFile(string[] allowedTypes = null)
            {
                var path = await PickPath(allowedTypes);
                if (path == null) return null;
                return new FileData(Path.GetFileName(path), await File.ReadAllBytesAsync(path));
            }
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }

    public class FileData
    {
        public FileData(string fileName, byte[] dataArray)
        {
            FileName = fileName;
            DataArray = dataArray;
        }

        public string FileName { get; }
        public byte[] DataArray { get; }
    }
}
