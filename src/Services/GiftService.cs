/*
 * Static wrappers that list, create, update and delete gifts on the remote service through
 * WebUtil. Gifts go out as JSON with apostrophes doubled, and deletes send only the id.
 */
using BookstoreApp.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BookstoreApp.Repositories;
using BookstoreApp.Utils;

namespace BookstoreApp.Services
{
    public class GiftService
    {
        /// <summary>
        /// An empty parameter dictionary means only the request name is sent. The result may be
        /// null, as the signature allows.
        /// </summary>
        public async static Task<List<Gift>?> GetAll()
        {
            return await WebUtil.GetRequest<List<Gift>>("Gift_GetAll", new Dictionary<string, string>());
        }

        public async static Task<Response> Insert(Gift gift)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Gift_Insert" },
                { "giftJson", ConvertUtil.ToJson(gift).Replace("'", "''") },
            });
        }

        public async static Task<Response> Update(Gift gift)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Gift_Update" },
                { "giftJson", ConvertUtil.ToJson(gift).Replace("'", "''") },
            });
        }

        public async static Task<Response> Delete(int giftId)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Gift_Delete" },
                { "id", giftId.ToString() },
            });
        }
    }
}
