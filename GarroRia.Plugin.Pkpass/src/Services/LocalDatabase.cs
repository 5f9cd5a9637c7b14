/*
 * Thin wrapper over a sqlite-net async connection opened at a given path; subclasses such as
 * PassBookData build their queries on the generic Select, Count and Truncate helpers, while
 * Insert, Update, Delete and Replace write rows.
 */
using System;
using SQLite;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections;
using GarroRia.Plugin.Pkpass.Model.Db;

namespace GarroRia.Plugin.Pkpass.Services
{
    internal class LocalDatabase
	{
		protected readonly SQLiteAsyncConnection database;

		public LocalDatabase(string dbPath)
		{
			database = new SQLiteAsyncConnection(dbPath, true);
		}


		public async Task<int> Insert(IEnumerable items)
		{
			return await database.InsertAllAsync(items, true).ConfigureAwait(false);
		}

		/// <summary>
		/// Runs inside one transaction, so the new row is inserted and the original deleted
		/// together or not at all.
		/// </summary>
		public async Task Replace(object original, object newItem)
		{
			Action<SQLiteConnection> action = (SQLiteConnection connection) =>
			{
				connection.Insert(newItem);
				connection.Delete(original);
			};

			await database.RunInTransactionAsync(action).ConfigureAwait(false);
		}

		public async Task<int> Delete<T>(T item)
		{
			return await database.DeleteAsync(item).ConfigureAwait(false);
		}

		public async Task<int> Update(IEnumerable items)
		{
			return await database.UpdateAllAsync(items, true).ConfigureAwait(false);
		}

		/// <summary>
		/// Blocks the caller until the table is dropped and recreated empty; every stored row of T
		/// is lost.
		/// </summary>
		public void Truncate<T>() where T : new()
        {
			database.DropTableAsync<T>().Wait();
			database.CreateTableAsync<T>().Wait();
		}

		public Task<
            List<T>> Select<T>() where T : new()
		{
			return database.Table<T>().ToListAsync();
		}

		public Task<int> Count<T>() where T : new()
        {
			return database.Table<T>().CountAsync();
		}

		public Task<List<T>> Select<T>(Expression<Func<T, bool>> predicate) where T : new()
		{
			return database.Table<T>().Where(predicate).ToListAsync();
		}
	}
}
