/*
 * Keeps Book rows in the local table, stamps creation time on insert, finds books by barcode and
 * builds stock codes.
 */
using BookstoreApp.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BookstoreApp.Repositories
{
    public class BookRepository : BaseRepository<Book>
    {
        /// <summary>
        /// The stock code is the device id padded to two digits, followed by the tenths of a second
        /// since a fixed start padded to ten digits. For example, device 7 and 15 tenths give
        /// 070000000015. Padding never truncates.
        /// </summary>
        public static string CreateStockCode()
        {
            string deviceIdStr = Program.DeviceId.ToString().PadLeft(2, '0');

            DateTime dateTimeStart = new DateTime(2023, 3, 21);
            TimeSpan timeSpan = DateTime.Now - dateTimeStart;
            long elapsedTenths = (long)(timeSpan.TotalMilliseconds / 100);
            string elapsedTenthsStr = elapsedTenths.ToString().PadLeft(10, '0');

            return deviceIdStr + elapsedTenthsStr;
        }
        /// <summary>
        /// Hides rather than overrides the base Insert, so CreationTime is set only when the call
        /// goes through a BookRepository reference.
        /// </summary>
        public bool Insert(Book book)
        {
            book.CreationTime = DateTime.Now;
            return base.Insert(book);
        }

        public List<Book> GetListByBarcode(string barcode)
        {
            return Connection.Table<Book>().Where(b => b.Barcode == barcode).ToList();
        }

        public async Task<List<Book>> GetListByBarcodeAsync(string barcode)
        {
            return await ConnectionAsync.Table<Book>().Where(b => b.Barcode == barcode).ToListAsync();
        }
    }
}
