// Stand-in for SQLite.Net-PCL (not served here): its connection names handed on to sqlite-net-pcl,
// which is served. The attribute names are sqlite-net's own (aliases in the core's build file),
// since sqlite-net matches Column and PrimaryKey by exact type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace SQLite.Net
{
    public class SQLiteConnection : global::SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath) : base(databasePath)
        {
        }
    }
}

namespace SQLite.Net.Attributes
{
    /// <summary>sqlite-net honours subclasses of Ignore; Column and PrimaryKey written with
    /// `using SQLite.Net.Attributes` are sqlite-net's own through the core's aliases.</summary>
    public class IgnoreAttribute : global::SQLite.IgnoreAttribute
    {
    }

    public class ColumnAttribute : global::SQLite.ColumnAttribute
    {
        public ColumnAttribute(string name) : base(name)
        {
        }
    }
}

namespace SQLite.Net.Async
{
    public class SQLiteAsyncConnection
    {
        readonly global::SQLite.SQLiteAsyncConnection _connection;

        public SQLiteAsyncConnection(string databasePath)
        {
            _connection = new global::SQLite.SQLiteAsyncConnection(databasePath);
        }

        public Task<int> InsertAsync(object obj) => _connection.InsertAsync(obj);
        public Task<int> InsertAllAsync(IEnumerable objects) => _connection.InsertAllAsync(objects);
        public Task<int> UpdateAsync(object obj) => _connection.UpdateAsync(obj);
        public Task<int> DeleteAsync(object obj) => _connection.DeleteAsync(obj);
        public Task<T> GetAsync<T>(object pk) where T : new() => _connection.GetAsync<T>(pk);

        public async Task<int> DeleteAllAsync(Type type)
            => await _connection.DeleteAllAsync(await _connection.GetMappingAsync(type));

        public AsyncTableQuery<T> Table<T>() where T : new() => new AsyncTableQuery<T>(_connection.Table<T>());

        public Task CloseAsync() => _connection.CloseAsync();
    }

    public class AsyncTableQuery<T> where T : new()
    {
        readonly global::SQLite.AsyncTableQuery<T> _query;

        public AsyncTableQuery(global::SQLite.AsyncTableQuery<T> query)
        {
            _query = query;
        }

        public AsyncTableQuery<T> Where(Expression<Func<T, bool>> predicate) => new AsyncTableQuery<T>(_query.Where(predicate));

        public Task<List<T>> ToListAsync() => _query.ToListAsync();
    }
}
