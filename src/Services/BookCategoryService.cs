/*
 * Wraps two remote calls for book categories: fetching them all through WebUtil's list request,
 * and posting a batch insert as a form whose "request" key names the server operation.
 */
using BookstoreApp.Models;
using BookstoreApp.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BookstoreApp.Services
{
    public sealed class BookCategoryService
    {
        public static async Task<List<BookCategory>> GetAll()
        {
            return await WebUtil.GetListRequest<BookCategory>("BookCategory_GetAll", null);
        }

        public static async Task<Response> InsertList(List<BookCategory> bookCategories)
        {
            var request = new Dictionary<string, string>
            {
                { "request", "BookCategory_InsertList"},
                { "bookCategoriesJson", bookCategories.ToJson()}//chuyển bookCategories thành json
            };
            return await WebUtil.PostRequest(request);
        }
    }
}
