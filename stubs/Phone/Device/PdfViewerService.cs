// Stand-in for the Android head's Services/PdfViewerService.cs: the PDF viewer is another activity (a notice for
// the next `show`); the files it showed are deleted on Cleanup.
using System.Collections.Generic;
using System.IO;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class PdfViewerService : IPdfViewerService
    {
        static readonly List<string> CleanupFiles = new List<string>();

        public void View(string fileUri, bool isModal = false)
        {
            Phone.Current.Notice("pdf viewer: " + fileUri);
            CleanupFiles.Add(fileUri);
        }

        public void Cleanup()
        {
            foreach (var file in CleanupFiles.ToArray())
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                CleanupFiles.Remove(file);
            }
        }
    }
}
