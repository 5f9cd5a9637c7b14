/*
 * Starts a file-picking intent from the current MainActivity and returns a task for the chosen
 * URIs. The task is tied to a TaskCompletionSource stored on the activity, and it finishes only
 * when that source is completed elsewhere; request code 3000 marks the result.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Services;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(FileInputService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class FileInputService : IFileInputService
    {
        public Task<Uri[]> GetFileInputAsync(Intent intent)
        {
            try
            {
                var mainActivity = CrossCurrentActivity.Current.Activity as MainActivity;
                if (mainActivity != null)
                {
                    // Storing a new source replaces any earlier pending one, so only the most
                    // recent request can still be completed through the activity.
                    mainActivity.FileInputTaskCompletionSource = new TaskCompletionSource<Uri[]>();
                    mainActivity.StartActivityForResult(intent, 3000);
                    return mainActivity.FileInputTaskCompletionSource.Task;
                }

                // If the current activity is not a MainActivity, the call finishes at once with an
                // empty array, the same result as for an exception.
                return Task.FromResult(new Android.Net.Uri[0]);
            }
            catch (System.Exception e)
            {
                LoggerFactory.GetLogger(typeof(FileInputService)).WriteLine(e);
                return Task.FromResult(new Android.Net.Uri[0]);
            }
        }
    }
}
