/*
 * Records visited URLs with the current time in the local history table and reads back visits made
 * on or after a given moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BookstoreApp.Models;

namespace BookstoreApp.Repositories
{
    public class HistoryRepository : BaseRepository<BrowserHistory>
    {
        public bool Insert(BrowserHistory history)
        {
            history.VisitTime = DateTime.Now;
            return base.Insert(history);
        }

        public bool Insert(string url)
        {
            BrowserHistory history = new BrowserHistory();
            history.Url = url;
            history.VisitTime = DateTime.Now;
            return base.Insert(history);
        }

        /// <summary>
        /// The comparison is inclusive, so a visit stamped exactly at dateTime is returned.
        /// </summary>
        public List<BrowserHistory> GetListFromDate(DateTime dateTime)
        {
            return Connection.Table<BrowserHistory>().Where(h => h.VisitTime >= dateTime).ToList();
        }

        /// <summary>
        /// Opens a short-lived repository, runs the query and disposes it; ToList has loaded the
        /// rows before the connection closes.
        /// </summary>
        public static List<BrowserHistory> GetOnlyListFromDate(DateTime dateTime)
        {
            using HistoryRepository repository = new HistoryRepository();
            return repository.GetListFromDate(dateTime);
        }
    }
}
