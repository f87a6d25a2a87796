/*
 * With no argument, null reaches the base constructor, whose Connection getter then opens the
 * default database.
 */
using BookstoreApp.Models;
using SQLite;

namespace BookstoreApp.Repositories
{
    public class TransactionRepository: BaseRepository<Transaction>
    {
        public TransactionRepository(SQLiteConnection connection = null) : base(connection)
        {
        }
    }
}
