/*
 * File storage by path: save bytes asynchronously, load them asynchronously or synchronously,
 * check existence, remove a file, and list a directory as strings.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IStorageService
    {
        Task SaveDataAsync(string filePath, byte[] data);
        Task<byte[]> LoadDataAsync(string filePath);
        byte[] LoadData(string filePath);
        bool FileExists(string filePath);
        void RemoveFile(string filePath);
        string[] GetDirectoryFiles(string path);
    }
}
