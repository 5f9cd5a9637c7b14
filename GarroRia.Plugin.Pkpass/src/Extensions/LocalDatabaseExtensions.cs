/*
 * Wraps one object in a one-element array so that a single row goes through LocalDatabase's
 * collection-taking Insert or Update, and returns that call's task unchanged.
 */
using System.Threading.Tasks;
using GarroRia.Plugin.Pkpass.Services;

namespace GarroRia.Plugin.Pkpass.Extensions
{
    /// <summary>
    /// Single-row forms of LocalDatabase.Insert and Update.
    /// </summary>
    internal static class LocalDatabaseExtensions
    {
        public static Task<int> Insert(this LocalDatabase database, object item)
        {
            return database.Insert(new[] { item });
        }

        public static Task<int> Update(this LocalDatabase database, object item)
        {
            return database.Update(new[] { item });
        }
    }
}
