/*
 * Writes a tagged message to the platform's native log.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public interface INativeLogService
    {
        void WriteLog(string tag, string message);
    }
}
