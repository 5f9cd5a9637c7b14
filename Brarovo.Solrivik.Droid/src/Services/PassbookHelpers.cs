/*
 * Supplies the passbook service with storage locations. The database file goes in a
 * Library/Databases folder one level above the personal folder, created if missing, and pkpass
 * files go in the application-data folder.
 */
using System;
using System.IO;

namespace Brarovo.Solrivik.Droid.Services
{
    public class PassbookHelpers : Brarovo.Solrivik.Services.IPassbookHelpers
    {
        public string GetDbFilePath(string filename)
        {
            string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string qrPassbookPath = System.IO.Path.Combine(rootPath, "..", "Library", "Databases");
            if (!Directory.Exists(qrPassbookPath))
            {
                Directory.CreateDirectory(qrPassbookPath);
            }

            return System.IO.Path.Combine(qrPassbookPath, filename);
        }

        public string GetPkpassFolderPath() => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    }
}
