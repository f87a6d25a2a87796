using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using Newtonsoft.Json;
using SQLite;
using System;

namespace BookstoreApp.Services
{
    /// <summary>
    /// Each service instance opens its own connection to the local database file and closes it on
    /// Dispose.
    /// </summary>
    public class BaseService<T> :IDisposable where T : new()
    {
        protected readonly SQLiteConnection Connection;
        public BaseService()
        {
            var dbPath = FileUtil.GetDbPath();
            Connection = new SQLiteConnection(dbPath, true);
        }

        /// <summary>
        /// Thêm một đối tượng vào CSDL (có tạo transaction)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Insert(T obj)
        {
            using var repo = new BaseRepository<T>(Connection);
            // The record insert and its history row share one transaction, so a failure in either
            // leaves neither in the database.
            Connection.BeginTransaction();

            //Lưu lịch sử giao dịch vào bảng Transaction
            if (!repo.Insert(obj))
            {
                Connection.Rollback();
                return false;
            }
            // TableName holds the full type name of the runtime object, which may be a subclass of
            // T.
            var transaction = new Transaction
            {
                TableName = obj.GetType().ToString(),
                Method = TransactionMethod.Insert,
                Content = JsonConvert.SerializeObject(obj),
                CreateTime = DateTime.Now
            };
            // The history repository reuses the same connection so its insert joins the open
            // transaction.
            using var transactionRepository = new TransactionRepository(Connection);
            //Nếu thêm bản ghi transaction không thành công thì rollback
            //Ngược lại commit
            if (!transactionRepository.Insert(transaction))
            {
                Connection.Rollback();
                return false;
            }
            Connection.Commit();
            return true;
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
