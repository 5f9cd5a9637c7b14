// Stand-in for the Akavache.Sqlite3 package (not served here): the SQLite cache type, named only so typeof() finds it.
namespace Akavache.Sqlite3
{
    // The app names this type only to keep it from being trimmed (008 LinkerPreserve.cs); the cache
    // the app really uses is Akavache's BlobCache.LocalMachine, kept in a JSON file.
    public class SQLitePersistentBlobCache
    {
    }
}
