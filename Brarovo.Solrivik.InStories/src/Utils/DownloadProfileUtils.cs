/*
 * Names, finds, dates and deletes the exported profile archives kept in an InStories folder under
 * the personal folder. Each file name embeds its creation time as fixed-width digits in the
 * invariant culture. Sorting the names therefore also sorts the files by time, and the date can be
 * read back from the name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Brarovo.Solrivik.InStories.Utils
{
    /// <summary>
    /// The exported InStories data is kept in the app's folder as
    /// "instories_profile_yyyyMMddHHmmss.zip"; the name carries its creation date.
    /// </summary>
    public static class DownloadProfileUtils
    {
        private const string PROFILE_FILE_PREFIX = "instories_profile_";
        private const string PROFILE_FILE_EXTENSION = ".zip";
        private const string DATE_FORMAT = "yyyyMMddHHmmss";

        private static string ProfileFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "InStories");

        public static string CreateProfileFilePath()
        {
            Directory.CreateDirectory(ProfileFolder);
            // The local time is written as fourteen digits, from the year down to the seconds, so
            // every name has the same length.
            return Path.Combine(ProfileFolder, PROFILE_FILE_PREFIX + DateTime.Now.ToString(DATE_FORMAT, CultureInfo.InvariantCulture) + PROFILE_FILE_EXTENSION);
        }

        /// <summary>
        /// The newest exported file, or null when there is none.
        /// </summary>
        public static string GetStoredProfileFile()
        {
            // Because the digits are fixed-width, descending string order of the paths puts the
            // newest file first. An empty folder gives null.
            return GetStoredProfileFiles().OrderByDescending(f => f).FirstOrDefault();
        }

        public static void RemoveStoredProfileFiles()
        {
            foreach (string file in GetStoredProfileFiles())
            {
                File.Delete(file);
            }
        }

        public static DateTime ExtractDateFromProfileFile(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path ?? string.Empty);
            // A name that lacks the prefix, or whose remainder does not parse exactly as the date
            // format, falls back to the file's creation time. It falls back to default(DateTime)
            // when the path is null or the file does not exist.
            if (name.StartsWith(PROFILE_FILE_PREFIX, StringComparison.Ordinal)
                && DateTime.TryParseExact(name.Substring(PROFILE_FILE_PREFIX.Length), DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
            {
                return date;
            }

            return File.Exists(path) ? File.GetCreationTime(path) : default;
        }

        private static string[] GetStoredProfileFiles()
        {
            // A missing folder means there are no exports, not an error.
            if (!Directory.Exists(ProfileFolder))
            {
                return new string[0];
            }

            return Directory.GetFiles(ProfileFolder, PROFILE_FILE_PREFIX + "*" + PROFILE_FILE_EXTENSION);
        }
    }
}
