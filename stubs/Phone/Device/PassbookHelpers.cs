// Stand-in for the Android head's Services/PassbookHelpers.cs: the same folders under the phone's data folder
// (Android's Personal folder is <data>/files): databases in Library/Databases beside it (created), the passes in
// the app's ApplicationData folder (files/.config, which Android always has).
using System.IO;

namespace Solrivik.Phone.Droid
{
    public class PassbookHelpers : Brarovo.Solrivik.Services.IPassbookHelpers
    {
        public string GetDbFilePath(string filename)
        {
            var qrPassbookPath = Path.Combine(Phone.DataFolderNow, "Library", "Databases");
            Directory.CreateDirectory(qrPassbookPath);
            return Path.Combine(qrPassbookPath, filename);
        }

        public string GetPkpassFolderPath()
        {
            var folder = Path.Combine(Phone.DataFolderNow, "files", ".config");
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
