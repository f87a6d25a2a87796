/*
 * Plain SQLite row types for what the program keeps on this computer: bookmarks, visited
 * addresses, Transaction records and key/value settings. The PrimaryKey attribute sets each
 * table's key, which is an auto-increment int for every type except Setting, keyed by its string
 * Key.
 */
using SQLite;
using System;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Models
{
    public class Bookmark
    {
        /// <summary>
        /// The parameterless constructor lets the SQLite library create the Bookmark rows it reads.
        /// </summary>
        public Bookmark() { }

        public Bookmark(string title, string targetUrl, string iconUrl)
        {
            Title = title;
            TargetUrl = targetUrl;
            IconUrl = iconUrl;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Title { get; set; }
        public string TargetUrl { get; set; }
        public string IconUrl { get; set; }
        public int Order { get; set; }
    }

    public class BrowserHistory
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Url { get; set; }
        public DateTime VisitTime { get; set; }
    }

    public class Transaction
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string TableName { get; set; }
        public TransactionMethod Method { get; set; }
        public string Content { get; set; }
        public DateTime CreateTime { get; set; }
    }

    public class Setting
    {
        public Setting() { }

        public Setting(string key, string value)
        {
            Key = key;
            Value = value;
        }

        /// <summary>
        /// Key is not generated: a setting is found by its key string, as SettingRepository.Get
        /// does with Find.
        /// </summary>
        [PrimaryKey]
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
