using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Main-page switching marshalled to the UI thread, with Android changes run one at a time.
    /// </summary>
    public static class ApplicationExtensions
    {
        /// <summary> Executes Task actions sequentially between each call to this method. </summary>
        static readonly TaskQueue taskQueue = new TaskQueue();

        /// <summary>
        /// Executes application.MainPage = page; on the main thread, not simultaneously with other
        /// calls to this method.
        /// </summary>
        /// <param name="application">Target Xamarin.Forms.Application where MainPage will be set.</param>
        /// <param name="page">Value to set as application.MainPage.</param>
        public static void ChangeMainPageOnMainThread(this Application application, Page page)
        {
            // Fire-and-forget. The caller returns before the page is set, and on Android it may be
            // set well after, while earlier queued changes run.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // Our fix for Android restarts the view when the MainPage changes, but
                    // if the changes are too fast, the error can reappear again and no one
                    // has understood the reason why.  The delay in this code sets them so
                    // it allows to make changes to the MainPage with a 99% success.
                    await taskQueue.Enqueue( async () =>
                    {
                        // The 500 ms wait stays inside the queued work, so the next queued
                        // MainPage change starts at least half a second after this one.
                        application.MainPage = page;
                        await Task.Delay(500);
                    });
                }
                else
                {
                    // Outside Android there is no queue or delay, so calls take effect in
                    // main-thread dispatch order.
                    application.MainPage = page;
                }
            });
        }

        /// <summary>
        /// Executes application.MainPage = page; on the main thread, not simultaneously with other
        /// calls to this method.
        /// </summary>
        /// <param name="application">Target Xamarin.Forms.Application where MainPage will be set.</param>
        /// <param name="page">Value to set as application.MainPage.</param>
        public static async Task ChangeMainPageOnMainThreadAsync(this Application application, Page page)
        {
            // Awaitable variant. On Android the task completes only after the page is set and the
            // 500 ms wait has finished.
            await Device.InvokeOnMainThreadAsync(async () => 
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    // Our fix for Android restarts the view when the MainPage changes, but
                    // if the changes are too fast, the error can reappear again and no one
                    // has understood the reason why.  The delay in this code sets them so
                    // it allows to make changes to the MainPage with a 99% success.
                    await taskQueue.Enqueue( async () =>
                    {
                        application.MainPage = page;
                        await Task.Delay(500);
                    });
                }
                else
                {
                    application.MainPage = page;
                }
            });
        }
    }
}
