/*
 * Static wrappers that send book, shelf, category and photo requests to the remote service through
 * WebUtil, each naming its operation with a request string and passing lists or whole books as
 * JSON text. Most reads use GET helpers. Writes use POST, with form fields or, when photos are
 * attached, a multipart body. Several writes stamp UpdatedTime or assign a new stock code from
 * BookRepository.CreateStockCode on the passed book before serializing it, so the caller's object
 * is changed as a side effect.
 */
using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BookstoreApp.Services
{
    public sealed class BookService
    {
        /// <summary>
        /// Sends all codes as one JSON array in nadirCodesJson and reads the reply as a
        /// string-to-string dictionary.
        /// </summary>
        public async static Task<Dictionary<string, string>> GetIdDictionary(IEnumerable<string> nadirCodes)
        {
            return await WebUtil.GetRequest<Dictionary<string, string>>("Book_GetIdsByNadirCodes", "nadirCodesJson", ConvertUtil.ToJson(nadirCodes));
        }
        public async static Task<List<Book>> GetByNadirCodes(IEnumerable<string> nadirCodes)
        {
            return await WebUtil.GetListRequest<Book>("Book_GetListByNadirCodes", "nadirCodesJson", ConvertUtil.ToJson(nadirCodes));
        }

        public async static Task<List<Book>> GetListByIds(IEnumerable<int> ids)
        {
            return await WebUtil.GetListRequest<Book>("Book_GetListByIds", "idsJson", ConvertUtil.ToJson(ids));
        }

        public async static Task<List<Book>> GetListByShelf(string shelf)
        {
            return await WebUtil.GetListRequest<Book>("Book_GetListByShelf", "shelf", shelf);
        }

        public async static Task<List<Book>> GetListByShelfs(IEnumerable<string> shelfs)
        {
            return await WebUtil.GetListRequest<Book>("Book_GetListByShelfs", "shelfsJson", ConvertUtil.ToJson(shelfs));
        }

        /// <summary>
        /// Sends only the request name, with no other parameters.
        /// </summary>
        public async static Task<List<string>> GetShelfs()
        {
            return await WebUtil.GetListRequest<string>("Book_GetShelfs");
        }

        /// <summary>
        /// Uses POST with the request name as a form field, and returns the wrapped Response rather
        /// than a bare list.
        /// </summary>
        public async static Task<Response<List<string>>> GetNotDeletedBooks(IEnumerable<string> nadirCodes)
        {
            return await WebUtil.PostRequest<List<string>>(new Dictionary<string, string>
            {
                { "request", "Book_GetNotDeletedBooks"},
                { "nadirCodesJson", ConvertUtil.ToJson(nadirCodes) },
            });
        }

        public async static Task<List<string>> GetCategories()
        {
            return await WebUtil.GetListRequest<string>("Book_GetCategories");
        }

        /// <summary>
        /// Assigns a fresh stock code and copies CreationTime into UpdatedTime before serializing,
        /// so both timestamps match on a new book. Each apostrophe in the JSON text is doubled, so
        /// O'Brien becomes O''Brien.
        /// </summary>
        public async static Task<Response> Insert(Book book)
        {
            book.StockCode = BookRepository.CreateStockCode();
            book.UpdatedTime = book.CreationTime;
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "BookInsert" },
                { "bookJson", ConvertUtil.ToJson(book).Replace("'", "''") },
            });
        }

        public async static Task<Response> InsertWithPhotos(Book book)
        {
            book.StockCode = BookRepository.CreateStockCode();
            book.UpdatedTime = book.CreationTime;

            // ImageConverter turns each photo Image into a byte array for its upload part.
            ImageConverter imageConverter = new();

            string bookJson = ConvertUtil.ToJson(book).Replace("'", "''");

            // Disposing the form after PostRequest completes also disposes each StreamContent and
            // its MemoryStream, so the body stays open for the whole send.
            using (MultipartFormDataContent form = new MultipartFormDataContent())
            {
                form.Add(new StringContent("BookInsert"), "request");
                form.Add(new StringContent(bookJson), "bookJson");

                int count = book.Photos.Count;
                // Photos are loaded one at a time in list order, and part names count from one:
                // the photo at index 0 is sent as photo1, with photo.Name as its file name.
                for (int i = 0; i < count; ++i)
                {
                    Photo photo = book.Photos[i];
                    Image image = await photo.GetContent();
                    MemoryStream ms = new MemoryStream((byte[])imageConverter.ConvertTo(image, typeof(byte[])));
                    form.Add(new StreamContent(ms), "photo" + (i + 1), photo.Name);
                }
                return await WebUtil.PostRequest(form);
            }
        }

        /// <summary>
        /// Sets UpdatedTime to now and sends the flag as text, so true becomes "1" and false "0".
        /// </summary>
        public async static Task<Response> Update(Book book, bool deletePhotosIfNotExist)
        {
            book.UpdatedTime = DateTime.Now;
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "BookUpdate" },
                { "deletePhotosIfNotExist", (deletePhotosIfNotExist ? 1 : 0).ToString() },
                { "bookJson", ConvertUtil.ToJson(book).Replace("'", "''") },
            });
        }

        /// <summary>
        /// Uses the same multipart layout as InsertWithPhotos, but keeps the existing stock code
        /// and stamps UpdatedTime with the current time. No deletePhotosIfNotExist field is sent
        /// here.
        /// </summary>
        public async static Task<Response> UpdateWithPhotos(Book book)
        {
            book.UpdatedTime = DateTime.Now;

            ImageConverter imageConverter = new();

            using (MultipartFormDataContent form = new MultipartFormDataContent())
            {
                form.Add(new StringContent("BookUpdate"), "request");
                form.Add(new StringContent(ConvertUtil.ToJson(book).Replace("'", "''")), "bookJson");

                int count = book.Photos.Count;
                for (int i = 0; i < count; ++i)
                {
                    Photo photo = book.Photos[i];
                    Image image = await photo.GetContent();
                    MemoryStream ms = new MemoryStream((byte[])imageConverter.ConvertTo(image, typeof(byte[])));
                    form.Add(new StreamContent(ms), "photo" + (i + 1), photo.Name);
                }
                return await WebUtil.PostRequest(form);
            }
        }

        /// <summary>
        /// The id is sent as decimal text alongside the new code.
        /// </summary>
        public async static Task<Response> UpdateNadirCode(int id, string nadirCode)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Book_UpdateNadirCode" },
                { "id", id.ToString() },
                { "nadirCode", nadirCode },
            });
        }

        public async static Task<Response> UpdateKitantikCode(int id, string kitantikCode)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Book_UpdateKitantikCode" },
                { "id", id.ToString() },
                { "kitantikCode", kitantikCode },
            });
        }

        /// <summary>
        /// Serializes the whole book list with apostrophes doubled and reads the reply as a
        /// string-to-int dictionary.
        /// </summary>
        public async static Task<Response<Dictionary<string, int>>> UpdateAllKitantikCode(List<Book> books)
        {
            return await WebUtil.PostRequest<Dictionary<string, int>>(new Dictionary<string, string>
            {
                { "request", "Book_UpdateAllKitantikCode" },
                { "bookListJson", ConvertUtil.ToJson(books).Replace("'", "''") },
            });
        }

        public async static Task<Response> UpdateShelf(string nadirCode, string shelf)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Book_UpdateShelf" },
                { "nadirCode", nadirCode },
                { "shelf", shelf },
            });
        }

        /// <summary>
        /// The price is turned into text by ConvertUtil.ToString before posting.
        /// </summary>
        public async static Task<Response> UpdatePrice(string nadirCode, double price)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Book_UpdatePrice" },
                { "nadirCode", nadirCode },
                { "price", ConvertUtil.ToString(price, true) },
            });
        }

        /// <summary>
        /// The map of book id to quantity goes out as one JSON object.
        /// </summary>
        public async static Task<Response<List<int>>> IncreaseAllQuantity(Dictionary<int, int> bookIdQuantityDict)
        {
            return await WebUtil.PostRequest<List<int>>(new Dictionary<string, string>
            {
                { "request", "Book_IncreaseAllQuantity" },
                { "bookIdQuantityDictJson", ConvertUtil.ToJson(bookIdQuantityDict) },
            });
        }

        /// <summary>
        /// Each book gets its own DateTime.Now call, so stamps within one batch can differ
        /// slightly. This method expects a list of ints back, while the variant ending in 2 expects
        /// a string-to-int dictionary.
        /// </summary>
        public async static Task<Response<List<int>>> UpdateAllPriceAndQuantity(List<Book> books)
        {
            books.ForEach(b => b.UpdatedTime = DateTime.Now);
            return await WebUtil.PostRequest<List<int>>(new Dictionary<string, string>
            {
                { "request", "Book_UpdateAllPriceAndQuantity" },
                { "bookListJson", ConvertUtil.ToJson(books).Replace("'", "''") },
            });
        }

        public async static Task<Response<Dictionary<string, int>>> UpdateAllPriceAndQuantity2(List<Book> books)
        {
            books.ForEach(b => b.UpdatedTime = DateTime.Now);
            return await WebUtil.PostRequest<Dictionary<string, int>>(new Dictionary<string, string>
            {
                { "request", "Book_UpdateAllPriceAndQuantity2" },
                { "bookListJson", ConvertUtil.ToJson(books).Replace("'", "''") },
            });
        }

        public async static Task<Response<List<int>>> UpdateAllPriceAndQuantityAndShelf(List<Book> books)
        {
            books.ForEach(b => b.UpdatedTime = DateTime.Now);
            return await WebUtil.PostRequest<List<int>>(new Dictionary<string, string>
            {
                { "request", "Book_UpdateAllPriceAndQuantityAndShelf" },
                { "bookListJson", ConvertUtil.ToJson(books).Replace("'", "''") },
            });
        }

        public async static Task<Response<Dictionary<string, int>>> UpdateAllPriceAndQuantityAndShelf2(List<Book> books)
        {
            books.ForEach(b => b.UpdatedTime = DateTime.Now);
            return await WebUtil.PostRequest<Dictionary<string, int>>(new Dictionary<string, string>
            {
                { "request", "Book_UpdateAllPriceAndQuantityAndShelf2" },
                { "bookListJson", ConvertUtil.ToJson(books).Replace("'", "''") },
            });
        }
        /// <summary>
        /// Sends only the photo url; no book id is part of the request.
        /// </summary>
        public async static Task<Response> UpdatePhotoFileByPath(string url)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Photo_UpdateFileByPath" },
                { "url", url },
            });
        }

        public async static Task<Response> Delete(int id)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Book_Delete" },
                { "id", id.ToString() },
            });
        }
        /// <summary>
        /// The id list goes out as one JSON array under the key id.
        /// </summary>
        public async static Task<Response> DeleteAll(List<int> ids)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Book_DeleteAll" },
                { "id", ConvertUtil.ToJson(ids) },
            });
        }
        public async static Task<Response<List<string>>> DeleteAllByNadirCodes(List<string> nadirCodes)
        {
            return await WebUtil.PostRequest<List<string>>(new Dictionary<string, string>
            {
                { "request", "Book_DeleteAllByNadirCode" },
                { "nadirCodesJson", ConvertUtil.ToJson(nadirCodes) },
            });
        }
    }
}
