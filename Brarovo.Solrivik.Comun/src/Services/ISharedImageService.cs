/*
 * Returns the bytes of an image identified by a path string.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public interface ISharedImageService
    {
        byte[] GetImage(string path);
    }
}
