// Stand-in for Akavache (not served here): a keyed object cache that records when each entry was
// inserted, on System.Reactive. Values are kept as JSON text, as Akavache serialises them.
using System;
using System.Collections.Concurrent;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache
    {
        IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null);
        IObservable<Unit> Invalidate(string key);
        IObservable<Unit> InvalidateAll();
        IObservable<T> GetAndFetchLatest<T>(string key, Func<Task<T>> fetchFunc, Func<DateTimeOffset, bool> fetchPredicate = null, DateTimeOffset? absoluteExpiration = null);
    }

    public static class BlobCache
    {
        public static string ApplicationName { get; set; }

        public static IBlobCache UserAccount { get; } = new InMemoryBlobCache();
    }

    public class InMemoryBlobCache : IBlobCache
    {
        class Entry
        {
            public string Json;
            public DateTimeOffset CreatedAt;
            public DateTimeOffset? ExpiresAt;
        }

        readonly ConcurrentDictionary<string, Entry> _entries = new ConcurrentDictionary<string, Entry>();

        public IObservable<Unit> InsertObject<T>(string key, T value, DateTimeOffset? absoluteExpiration = null)
        {
            _entries[key] = new Entry { Json = JsonConvert.SerializeObject(value), CreatedAt = DateTimeOffset.Now, ExpiresAt = absoluteExpiration };
            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> Invalidate(string key)
        {
            _entries.TryRemove(key, out _);
            return Observable.Return(Unit.Default);
        }

        public IObservable<Unit> InvalidateAll()
        {
            _entries.Clear();
            return Observable.Return(Unit.Default);
        }

        /// <summary>
        /// Emits the cached value when there is one, then fetches, stores and emits the fresh value
        /// when nothing is cached or the predicate calls the entry's insertion time stale.
        /// </summary>
        public IObservable<T> GetAndFetchLatest<T>(string key, Func<Task<T>> fetchFunc, Func<DateTimeOffset, bool> fetchPredicate = null, DateTimeOffset? absoluteExpiration = null)
        {
            return Observable.Create<T>(async observer =>
            {
                if (_entries.TryGetValue(key, out var entry) && entry.ExpiresAt.HasValue && entry.ExpiresAt < DateTimeOffset.Now)
                {
                    _entries.TryRemove(key, out _);
                    entry = null;
                }
                if (entry != null)
                    observer.OnNext(JsonConvert.DeserializeObject<T>(entry.Json));
                if (entry == null || fetchPredicate == null || fetchPredicate(entry.CreatedAt))
                {
                    T fresh;
                    try
                    {
                        fresh = await fetchFunc();
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    InsertObject(key, fresh, absoluteExpiration);
                    observer.OnNext(fresh);
                }
                observer.OnCompleted();
            });
        }
    }
}

namespace Akavache.Sqlite3
{
    /// <summary>Named by the app's linker list only; the cache itself is InMemoryBlobCache.</summary>
    public class SQLitePersistentBlobCache : InMemoryBlobCache
    {
    }
}
