using BookstoreApp.Models;

namespace BookstoreApp.Repositories
{
    public class SettingRepository : BaseRepository<Setting>
    {
        /// <summary>
        /// Returns null when no setting has that key.
        /// </summary>
        public Setting Get(string key)
        {
            return Connection.Find<Setting>(key);
        }
    }
}
