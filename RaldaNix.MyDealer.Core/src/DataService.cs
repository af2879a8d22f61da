/*
 * A generic SQLite store in which each method forwards one async call to a single connection. All
 * methods except Add run under a static lock shared by every instance, so those calls never
 * overlap. The constructor starts creating the six tables the store uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SQLite.Net;
using SQLite.Net.Async;
using System.Linq.Expressions;
using RaldaNix.MyDealer.Core.Helpers;

namespace RaldaNix.MyDealer.Core
{
	public class DataService : IDataService
	{
		private SQLiteAsyncConnection Database { get; } = Xamarin.Forms.DependencyService.Get<ISQLite>().GetAsyncConnection();

		private static readonly AsyncLock _locker = new AsyncLock();
		public DataService()
		{
			// Not awaited: the constructor can return while table creation is still running under
			// the lock.
			CreateAllTables();
		}

		public async Task Add<T>(T obj) where T : new()
		{
			await Database.InsertAsync(obj);
		}

		public async Task AddAll<T>(IEnumerable<T> objs) where T : new()
		{
			using (await _locker.LockAsync())
			{
				await Database.InsertAllAsync(objs);
			}

		}

		public async Task Update<T>(T obj) where T : new()
		{
			using (await _locker.LockAsync())
			{
				await Database.UpdateAsync(obj);
			}
		}

		public async Task<T> Get<T>(string pk) where T : class, new()
		{
			using (await _locker.LockAsync())
			{
				return await Database.GetAsync<T>(pk);
			}

		}

		public async Task<IList<T>> GetAll<T>(Expression<Func<T, bool>> scope = null) where T : class, new()
		{
			using (await _locker.LockAsync())
			{
				AsyncTableQuery<T> query = Database.Table<T>();
				if (scope != null)
				{
					// With a null scope no filter is applied, and every row of the table is
					// returned.
					query = query.Where(scope);
				}
				var results = await query.ToListAsync();
				return results;
			}

		}

		public async Task Delete<T>(T obj)
		{
			using (await _locker.LockAsync())
			{
				await Database.DeleteAsync(obj);
			}
		}

		public async Task DeleteAll<T>() where T : class, new()
		{
			using (await _locker.LockAsync())
			{
				// Removes every row of T's table, but the table itself stays.
				await Database.DeleteAllAsync(typeof(T));
			}

		}

		private async void CreateAllTables()
		{
			using (await _locker.LockAsync())
			{
				// A separate synchronous connection is opened and disposed just for table
				// creation.
				using (SQLiteConnection database = Xamarin.Forms.DependencyService.Get<ISQLite>().GetConnection())
				{
					database.CreateTable<MenuItem>();
					database.CreateTable<DashboardItem>();
					database.CreateTable<Dealer>();
					database.CreateTable<Vehicle>();
					database.CreateTable<Filter>();
					database.CreateTable<Language>();
				}
			}
		}
	}
}
