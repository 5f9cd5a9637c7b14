using Android.Content;
using Android.Hardware;
using Android.Media;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Constants;
using Brarovo.Solrivik.Comun.Strings;

namespace Brarovo.Solrivik.Droid.Services
{
    /// <summary>
    /// WriteLog is empty, so every message passed here is discarded.
    /// </summary>
    public class NativeLogService : INativeLogService
    {
        public void WriteLog(string tag, string message)
        {

        }
    }
}
