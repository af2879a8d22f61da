/*
 * A generic asynchronous storage contract. Single records are fetched by a string primary key, and
 * GetAll takes an optional predicate expression to narrow the results.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace RaldaNix.MyDealer.Core
{
    public interface IDataService
    {
        Task Add<T>(T obj) where T : new();
        Task AddAll<T>(IEnumerable<T> objs) where T : new();
        Task Update<T>(T obj) where T : new();
        Task<T> Get<T>(string pk) where T: class, new();
        Task<IList<T>> GetAll<T>(Expression<System.Func<T, bool>> scope = null) where T : class, new();
        Task Delete<T>(T obj);
        Task DeleteAll<T>() where T : class, new();
    }
}
