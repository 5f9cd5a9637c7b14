/*
 * Log service whose WriteLog ignores its tag and message.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Droid.Services
{
    public class NativeLogService : INativeLogService
    {
        public void WriteLog(string tag, string message)
        {

        }
    }
}
