// Stand-in for the device service of the AlbeVio SDK (012 IAlbeVioService; its native SDK ships with the Android
// build, no part implements it): the phone has no SDK, so there is nothing to open, close or keep; the calls do
// nothing.
using Brarovo.Solrivik.Service;

namespace Solrivik.Phone.Droid
{
    public class AlbeVioService : IAlbeVioService
    {
        public void Open(string route = null)
        {
        }

        public void Close()
        {
        }

        public void CleanStoredData()
        {
        }

        public void ReorganizeStoredData()
        {
        }
    }
}
