/*
 * References the SQLite blob cache type; running its static constructor always throws.
 */
namespace Brarovo.Solrivik.Comun
{
	using System;
	using Akavache;
	using Akavache.Sqlite3;

	[Preserve]
	public static class LinkerPreserve
	{
		static LinkerPreserve()
		{
			throw new Exception(typeof(SQLitePersistentBlobCache).FullName);
		}
	}
}
