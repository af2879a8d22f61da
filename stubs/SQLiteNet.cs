// Stand-in for SQLite.Net-PCL (not served here): its connection names handed on to sqlite-net-pcl,
// which is served. The attribute names are sqlite-net's own (aliases in the core's build file),
// since sqlite-net matches Column and PrimaryKey by exact type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace SQLite.Net
{
    public class SQLiteConnection : global::SQLite.SQLiteConnection
    {
        /// <summary>
        /// SQLite.Net-PCL's connection takes a platform object ahead of the path, but this stub
        /// takes the path alone and opens it through sqlite-net.
        /// </summary>
        public SQLiteConnection(string databasePath) : base(databasePath)
        {
        }

        /// <summary>
        /// This returns sqlite-net's CreateTableResult, where SQLite.Net-PCL's CreateTable gives an
        /// int. The type's mapping is widened first, so properties with protected setters become
        /// columns.
        /// </summary>
        public new global::SQLite.CreateTableResult CreateTable<T>(global::SQLite.CreateFlags createFlags = global::SQLite.CreateFlags.None)
        {
            PclMappings.Ensure(typeof(T));
            return base.CreateTable<T>(createFlags);
        }
    }

    /// <summary>
    /// SQLite.Net-PCL maps every readable property that has a setter of any access, where
    /// sqlite-net maps public setters only; the models keep their keys behind protected setters.
    /// The mapping sqlite-net shares between its connections is widened to that rule once a type.
    /// </summary>
    static class PclMappings
    {
        static readonly FieldInfo Shared = typeof(global::SQLite.SQLiteConnection).GetField("_mappings", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly HashSet<Type> Widened = new HashSet<Type>();

        public static void Ensure(Type type)
        {
            var mappings = (Dictionary<string, global::SQLite.TableMapping>)Shared.GetValue(null);
            lock (mappings)
            {
                if (!Widened.Add(type))
                    return;

                var map = new global::SQLite.TableMapping(type);
                var columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetMethod != null && p.SetMethod != null && !p.IsDefined(typeof(global::SQLite.IgnoreAttribute), true))
                    .Select(p =>
                    {
                        var column = new global::SQLite.TableMapping.Column(new PclProperty(p));
                        Set(column, nameof(column.Name), p.GetCustomAttribute<global::SQLite.ColumnAttribute>(true)?.Name ?? p.Name);
                        Set(column, nameof(column.IsPK), column.IsPK || p.IsDefined(typeof(global::SQLite.PrimaryKeyAttribute), true));
                        return column;
                    }).ToArray();
                var pk = columns.FirstOrDefault(c => c.IsPK);
                Set(map, nameof(map.Columns), columns);
                Set(map, nameof(map.PK), pk);
                Set(map, nameof(map.GetByPrimaryKeySql), pk == null ? null : $"select * from \"{map.TableName}\" where \"{pk.Name}\" = ?");
                typeof(global::SQLite.TableMapping).GetField("_insertColumns", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(map, columns);
                typeof(global::SQLite.TableMapping).GetField("_insertOrReplaceColumns", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(map, columns);
                mappings[type.FullName] = map;
            }
        }

        /// <summary>
        /// The property as sqlite-net sees it: its setter counts as public, whatever its access.
        /// </summary>
        class PclProperty : PropertyInfo
        {
            readonly PropertyInfo _property;

            public PclProperty(PropertyInfo property)
            {
                _property = property;
            }

            public override PropertyAttributes Attributes => _property.Attributes;
            public override bool CanRead => _property.CanRead;
            public override bool CanWrite => true;
            public override Type DeclaringType => _property.DeclaringType;
            public override string Name => _property.Name;
            public override Type PropertyType => _property.PropertyType;
            public override Type ReflectedType => _property.ReflectedType;
            public override MethodInfo[] GetAccessors(bool nonPublic) => _property.GetAccessors(true);
            public override MethodInfo GetGetMethod(bool nonPublic) => _property.GetGetMethod(true);
            public override MethodInfo GetSetMethod(bool nonPublic) => _property.GetSetMethod(true);
            public override ParameterInfo[] GetIndexParameters() => _property.GetIndexParameters();
            public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture) => _property.GetValue(obj, invokeAttr, binder, index, culture);
            public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture) => _property.SetValue(obj, value, invokeAttr, binder, index, culture);
            public override object[] GetCustomAttributes(bool inherit) => _property.GetCustomAttributes(inherit);
            public override object[] GetCustomAttributes(Type attributeType, bool inherit) => _property.GetCustomAttributes(attributeType, inherit);
            public override IEnumerable<CustomAttributeData> CustomAttributes => _property.CustomAttributes;
            public override bool IsDefined(Type attributeType, bool inherit) => _property.IsDefined(attributeType, inherit);
        }

        static void Set(object target, string property, object value)
            => target.GetType().GetProperty(property).GetSetMethod(true).Invoke(target, new[] { value });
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

        /// <summary>
        /// SQLite.Net-PCL builds its async connection from a function that returns a locked
        /// connection. This stub takes a database path instead and opens sqlite-net's async
        /// connection on it.
        /// </summary>
        public SQLiteAsyncConnection(string databasePath)
        {
            _connection = new global::SQLite.SQLiteAsyncConnection(databasePath);
        }

        public Task<int> InsertAsync(object obj) => _connection.InsertAsync(Mapped(obj));
        public Task<int> InsertAllAsync(IEnumerable objects) => _connection.InsertAllAsync(objects.Cast<object>().Select(Mapped).ToList());
        public Task<int> UpdateAsync(object obj) => _connection.UpdateAsync(Mapped(obj));
        public Task<int> DeleteAsync(object obj) => _connection.DeleteAsync(Mapped(obj));

        public Task<T> GetAsync<T>(object pk) where T : new()
        {
            PclMappings.Ensure(typeof(T));
            return _connection.GetAsync<T>(pk);
        }

        public async Task<int> DeleteAllAsync(Type type)
        {
            PclMappings.Ensure(type);
            return await _connection.DeleteAllAsync(await _connection.GetMappingAsync(type));
        }

        public AsyncTableQuery<T> Table<T>() where T : new()
        {
            PclMappings.Ensure(typeof(T));
            return new AsyncTableQuery<T>(_connection.Table<T>());
        }

        static object Mapped(object obj)
        {
            PclMappings.Ensure(obj.GetType());
            return obj;
        }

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
