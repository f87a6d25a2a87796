/*
 * Generic sqlite-net repository that maps a model type T to its own table and wraps the
 * synchronous CRUD calls of a database connection. A connection can be passed to a constructor.
 * Otherwise it is opened from FileUtil.GetDbPath the first time Connection or ConnectionAsync is
 * read. In every path the table for T is created before use. Most methods use the synchronous
 * connection and InsertAsync uses the async one, so an instance may hold two connections, and
 * Dispose closes whichever were opened.
 */
using BookstoreApp.Utils;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BookstoreApp.Repositories
{
    public class BaseRepository<T> : IDisposable where T : new()
    {
        private SQLiteConnection connection;
        private SQLiteAsyncConnection connectionAsync;

        /// <summary>
        /// Leaves both connections null, so the properties below open them on first use.
        /// </summary>
        public BaseRepository() { }

        public BaseRepository(SQLiteConnection connection)
        {
            this.connection = connection;
            // Reading Connection returns the passed connection; if null was passed, the getter
            // opens the default database instead and creates the table there.
            Connection.CreateTable<T>();
        }

        public BaseRepository(SQLiteAsyncConnection connection)
        {
            connectionAsync = connection;
            ConnectionAsync.CreateTableAsync<T>();
        }

        public SQLiteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    string dbPath = FileUtil.GetDbPath();
                    // The second argument tells sqlite-net to store DateTime values as ticks,
                    // which is how date filters such as the VisitTime query are compared in SQL.
                    connection = new SQLiteConnection(dbPath, true);
                    connection.CreateTable<T>();
                }
                return connection;
            }
        }

        public SQLiteAsyncConnection ConnectionAsync
        {
            get
            {
                if (connectionAsync == null)
                {
                    string dbPath = FileUtil.GetDbPath();
                    connectionAsync = new SQLiteAsyncConnection(dbPath, true);
                    connectionAsync.CreateTableAsync<T>();
                }
                return connectionAsync;
            }
        }

        public bool Insert(T obj)
        {
            // sqlite-net returns the number of rows added, so true means at least one row was
            // written.
            return Connection.Insert(obj) > 0;
        }

        public async Task<bool> InsertAsync(T obj)
        {
            return await ConnectionAsync.InsertAsync(obj) > 0;
        }

        public int InsertOrReplace(T obj)
        {
            return Connection.InsertOrReplace(obj);
        }
        public int InsertAll(List<T> list)
        {
            return Connection.InsertAll(list);
        }
        public int Update(T obj)
        {
            return Connection.Update(obj);
        }
        public int UpdateAll(IEnumerable<T> list)
        {
            return Connection.UpdateAll(list);
        }
        public List<T> GetAll()
        {
            return Connection.Table<T>().ToList();
        }
        public int Delete(int? id)
        {
            return Connection.Delete<T>(id);
        }
        public int DeleteAll()
        {
            return Connection.DeleteAll<T>();
        }
        public int DropTable()
        {
            return Connection.DropTable<T>();
        }
        public void Dispose()
        {
            // Only the connections that were opened are closed.
            connection?.Dispose();
            connectionAsync?.CloseAsync().Wait();
        }
    }
}
