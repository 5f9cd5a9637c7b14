/*
 * Opens a local PDF file in a viewer activity and records its path in the shared PdfViewerGlobals
 * cleanup list. The file stays on disk until Cleanup runs, which deletes every recorded file and
 * removes each entry that was handled without an error.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Services;
using System.Net.Http;
using Com.Valvivia.Plugins.PdfViewer;
using Java.IO;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(PdfViewerService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class PdfViewerService : IPdfViewerService
    {
        private readonly Logger Log = LoggerFactory.GetLogger(typeof(PdfViewerService));

        public void View(string fileUri, bool isModal)
        {
            Android.Net.Uri uri = Android.Net.Uri.Parse("file://" + fileUri);
            Intent intent = new Intent(Xamarin.Forms.Forms.Context, typeof(PdfViewerActivity));
            intent.SetData(uri);

            // Forms.Context must be a MainActivity, otherwise the cast gives null and the start
            // call throws.
            MainActivity activity = Xamarin.Forms.Forms.Context as MainActivity;
            activity.StartActivityForResult(intent, 2000);

            // The path is recorded even though the viewer may still be open, so calling Cleanup
            // too soon can delete a file that is being shown.
            PdfViewerGlobals.Default.CleanupFiles.Add(fileUri);
        }

        public void Cleanup()
        {
            // Walking backwards lets RemoveAt drop an entry without shifting the indexes that are
            // still to be visited.
            for (int i = PdfViewerGlobals.Default.CleanupFiles.Count - 1; i >= 0; i--)
            {
                string file = PdfViewerGlobals.Default.CleanupFiles[i];
                try
                {
                    Log.WriteLine("Deleting " + file);
                    File f = new File(file);

                    if (f.Exists())
                    {
                        f.Delete();
                    }
                    Log.WriteLine("Deleted " + file);
                    // An entry is removed when no exception occurred, including when the file was
                    // already gone; entries that threw stay in the list for the next Cleanup.
                    PdfViewerGlobals.Default.CleanupFiles.RemoveAt(i);
                }
                catch (Exception e)
                {
                    Log.WriteLine(e);
                }
            }
        }
    }
}
