using System.Threading.Tasks;

namespace Brarovo.Solrivik.InStories.Utils
{
    public static class TaskUtils
    {
        /// <summary>
        /// Time the InStories server takes to apply a change (follow, publication...) before a
        /// new read returns it.
        /// </summary>
        private const int SERVER_UPDATE_MILLISECONDS = 1000;

        public static Task WaitForServerUpdatesData()
        {
            return Task.Delay(SERVER_UPDATE_MILLISECONDS);
        }
    }
}
