/*
 * Wraps one SQLite connection and exposes generic delete, upsert and select calls. Every call
 * first goes through Table, which creates the type's table once per instance and then returns a
 * query over it, so callers never create tables themselves.
 */
using System.Linq.Expressions;
using SQLite;

namespace Fabric.Services.Data
{
    /// <summary>
    /// The app's SQLite database; each record type gets its table on first use.
    /// </summary>
    public class SqliteDb : ISqliteDb
    {
        const string DatabaseName = "em_sqlite_db";

        readonly SQLiteConnection _connection;
        /// <summary>
        /// Types whose table this instance has already created; access is guarded by a lock on the
        /// set itself.
        /// </summary>
        readonly HashSet<Type> _tables = new HashSet<Type>();

        /// <param name="path">The database file; null for the app's own data folder.</param>
        public SqliteDb(string path)
        {
            // A null path falls back to a file in the local application data folder, and the
            // folder is created if it is missing.
            path ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), DatabaseName);
            _connection = new SQLiteConnection(path);
        }

        public int Delete<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return Table<T>().Delete(predicate);
        }

        public T InsertOrReplace<T>(T record) where T : new()
        {
            // Called only for its side effect of making sure the table exists before the insert.
            Table<T>();
            _connection.InsertOrReplace(record);
            return record;
        }

        public IEnumerable<T> Select<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return Table<T>().Where(predicate).ToList();
        }

        public IEnumerable<T> Select<T>() where T : new()
        {
            return Table<T>().ToList();
        }

        public T SelectOne<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            return Table<T>().Where(predicate).FirstOrDefault();
        }

        TableQuery<T> Table<T>() where T : new()
        {
            lock (_tables)
            {
                // HashSet.Add returns true only the first time a type is added, so CreateTable
                // runs once per type per instance.
                if (_tables.Add(typeof(T)))
                {
                    _connection.CreateTable<T>();
                }
            }
            return _connection.Table<T>();
        }
    }
}
