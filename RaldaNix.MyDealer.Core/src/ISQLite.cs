/*
 * Platform hook that opens, closes and deletes the local SQLite database, with both synchronous
 * and asynchronous connections.
 */
using SQLite.Net;
using SQLite.Net.Async;

namespace RaldaNix.MyDealer.Core
{
    public interface ISQLite
    {
        void CloseConnection();
        SQLiteConnection GetConnection();
        SQLiteAsyncConnection GetAsyncConnection();
        void DeleteDatabase();
    }
}
