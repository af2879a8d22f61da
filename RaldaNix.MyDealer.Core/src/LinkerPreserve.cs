/*
 * Names the Akavache SQLite blob cache type in a static constructor that throws if ever run.
 */
using System;
using Akavache.Sqlite3;

namespace RaldaNix.MyDealer.Core
{
    [Preserve]
	public static class LinkerPreserve
	{
        static LinkerPreserve()
        {
            throw new Exception(typeof(SQLitePersistentBlobCache).FullName);
        }
	}

    public class PreserveAttribute : Attribute { }
}
