/*
 * Reads and writes whole files as byte arrays using System.IO. SaveDataAsync creates the parent
 * directory first and replaces any existing file, and each load sizes one array to the file length
 * and reads into it. RemoveFile only deletes files that exist, and GetDirectoryFiles lists one
 * folder.
 */
using Brarovo.Solrivik.Comun.Services;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Droid.Services
{
    public class StorageService : IStorageService
    {
        public async Task SaveDataAsync(string filePath, byte[] data)
        {
            // File.Create throws DirectoryNotFoundException when the parent folder is missing, so
            // the folder is created first.
            CreateDirectoryIfNotExists(filePath);
            using (var fs = File.Create(filePath))
            {
                // File.Create truncates any existing file, so the result holds exactly these
                // bytes.
                await fs.WriteAsync(data, 0, data.Count());
            }
        }

        public async Task<byte[]> LoadDataAsync(string filePath)
        {
            // FileMode.Open throws FileNotFoundException when the file is absent rather than
            // creating it.
            using (var stream = File.Open(filePath, FileMode.Open))
            {
                var result = new byte[stream.Length];
                await stream.ReadAsync(result, 0, (int)stream.Length);
                return result;
            }
        }

        public byte[] LoadData(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                var data = new byte[stream.Length];
                    stream.Read(data, 0, (int)stream.Length);
                return data;
            }
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        static void CreateDirectoryIfNotExists(string filePath)
        {
            // For "data/cache/img.jpg" this gives "data/cache"; CreateDirectory also creates any
            // missing parent folders.
            var directory = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        public void RemoveFile(string filePath)
        {
            // A missing file is a no-op.
            if (FileExists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public string[] GetDirectoryFiles(string path)
        {
            // Returns full paths of the files directly in the folder; subfolders and their
            // contents are left out.
            return System.IO.Directory.GetFiles(path);
        }
    }
}
