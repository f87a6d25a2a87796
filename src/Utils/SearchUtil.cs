/*
 * Fills Book objects from outside sources: their copies in the web service found by Nadir code, or
 * the fields of a D&R product page parsed with HtmlAgilityPack. The page method changes the book
 * in place and marks it as detailed; it returns nothing.
 */
using BookstoreApp.Models;
using BookstoreApp.Services;
using HtmlAgilityPack;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace BookstoreApp.Utils
{
    public static class SearchUtil
    {
        /// <summary>
        /// The books stored in the web service with the same Nadir code as the given book.
        /// </summary>
        public static async Task<List<Book>> GetByNadirCodeFromRemoteDb(Book book)
        {
            // The single code goes in a one-item list, and the result may hold several books or
            // none.
            return await BookService.GetByNadirCodes(new List<string> { book.NadirCode });
        }

        /// <summary>
        /// Reads the label/value property list and the description of the book's D&amp;R product
        /// page into the book.
        /// </summary>
        public static async Task SetBookPropertiesFromDrProductPage(Book book)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(await WebUtil.Client.GetStringAsync(book.DetailUrl));
            var items = doc.DocumentNode.SelectNodes("//ul[contains(@class,'product-property')]/li") ?? Enumerable.Empty<HtmlNode>();
            foreach (var item in items)
            {
                // Each span's text is entity-decoded and stripped of spaces, colons and line
                // breaks at both ends. For example, "<span>Yazar:</span><span> Ad </span>" gives
                // ["Yazar", "Ad"]. Items with fewer than two spans are skipped, and labels the
                // switch doesn't list are ignored.
                var parts = item.Elements("span").Select(n => HttpUtility.HtmlDecode(n.InnerText).Trim(' ', ':', '\n', '\r')).ToList();
                if (parts.Count < 2)
                    continue;
                var value = parts[1];
                switch (parts[0])
                {
                    case "Yazar": book.Author = value; break;
                    case "Yayınevi": book.Publisher = value; break;
                    case "Çevirmen": book.Translator = value; break;
                    case "Editör": book.Editor = value; break;
                    case "Sayfa Sayısı": book.PageCount = value; break;
                    case "Dil": book.Language = value; break;
                    case "Ebat": book.Size = value; break;
                    case "Kapak Türü": book.Binding = value; break;
                    case "Barkod": book.Barcode = value; break;
                    // The book's current PublishYear is passed as the default.
                    case "Basım Yılı": book.PublishYear = value.ToIntOrDefault(book.PublishYear); break;
                }
            }
            var description = doc.DocumentNode.SelectSingleNode("//div[contains(@class,'product-description')]");
            if (description != null)
                book.Description = HttpUtility.HtmlDecode(description.InnerText).Trim();
            // Set even when no label matched; a failed download throws before this line and leaves
            // the flag unchanged.
            book.IsDetailed = true;
        }
    }
}
