using System;
using System.IO;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// A file chosen through IFilePicker: its path, its name and a way to open it. The stream is
    /// opened only when asked for, by the getter the picker gives.
    /// </summary>
    public class FileData
    {
        private readonly Func<Stream> streamGetter;

        public string FilePath { get; }

        public string FileName { get; }

        public FileData(string filePath, string fileName, Func<Stream> streamGetter)
        {
            FilePath = filePath;
            FileName = fileName;
            this.streamGetter = streamGetter;
        }

        public Stream GetStream()
        {
            return streamGetter();
        }
    }
}
