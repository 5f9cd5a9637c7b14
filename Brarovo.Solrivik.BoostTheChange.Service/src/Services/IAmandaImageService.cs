/*
 * Async contract that takes raw image bytes and returns a string result.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IAmandaImageService
    {
        Task<string> CreateImage(byte[] imageBytes);
    }
}
