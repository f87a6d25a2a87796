/*
 * Reads bookmarks from the local table sorted ascending by their Order value.
 */
using System.Collections.Generic;
using System.Linq;
using BookstoreApp.Models;

namespace BookstoreApp.Repositories
{
    public class BookmarkRepository : BaseRepository<Bookmark>
    {
        public List<Bookmark> GetAllByOrder()
        {
            return Connection.Table<Bookmark>().OrderBy(b => b.Order).ToList();
        }
    }
}
