using System.IO;
using Plugin.Settings;
using RaldaNix.MyDealer.Core;
using SQLite.Net;
using SQLite.Net.Async;

namespace RaldaNix.MyDealer.Host
{
    /// <summary>
    /// The head's SQLite: connections on the database file in the data folder (MYDEALER_DATA).
    /// </summary>
    public class SQLitePlatform : ISQLite
    {
        static string DatabasePath => Path.Combine(DataFolder.Path, Constants.DatabaseName);

        public SQLiteConnection GetConnection() => new SQLiteConnection(DatabasePath);

        public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(DatabasePath);

        public void CloseConnection()
        {
        }

        public void DeleteDatabase()
        {
            File.Delete(DatabasePath);
        }
    }
}
