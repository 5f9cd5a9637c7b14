/*
 * Picks a file filtered by allowed types, reads a file's bytes by path, or opens it.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);

        byte[] PickFile(string filePath);

        void OpenFile(string filePath);
    }
}
