/*
 * Marks a batch of sale orders as submitted or not in one POST, sending the ids as a JSON array
 * and the flag as 1 or 0.
 */
using BookstoreApp.Models;
using BookstoreApp.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BookstoreApp.Services
{
    public class SaleOrderService
    {
        public async static Task<Response> UpdateListSubmitted(List<int> orderIds, bool submitted)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "SaleOrder_UpdateListSubmitted" },
                { "idsJson", ConvertUtil.ToJson(orderIds) },
                { "submitted", submitted ? "1" : "0" }
            });
        }
    }
}
