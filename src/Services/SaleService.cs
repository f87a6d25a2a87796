/*
 * Static wrappers that read and write sales records on the remote service through WebUtil. Reads
 * are filtered by sale platform and can be narrowed by a date range, a paging window or order
 * numbers. The platform enum is sent as its integer value. Writes post a single sale or a list as
 * JSON, and status changes send the sale id with the status enum's integer.
 */
using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BookstoreApp.Services
{
    internal sealed class SaleService
    {
        /// <summary>
        /// The platform enum is cast to int and sent as decimal text, so a member with value 1
        /// becomes "1".
        /// </summary>
        public async static Task<List<Sale>?> GetList(SalePlatform platform)
        {
            Dictionary<string, string> values = new()
            {
                { "platform", ((int)platform).ToString() },
            };
            return await WebUtil.GetListRequest<Sale>("Sale_GetListByPlatform", values);
        }

        /// <summary>
        /// Dates are sent as yyyy-MM-dd, which drops the time of day; a start at 18:30 still sends
        /// only its day.
        /// </summary>
        public async static Task<List<Sale>?> GetList(SalePlatform platform, DateTime startDate, DateTime endDate)
        {
            Dictionary<string, string> values = new()
            {
                { "platform", ((int)platform).ToString() },
                { "startDate", startDate.ToString("yyyy-MM-dd") },
                { "endDate", endDate.ToString("yyyy-MM-dd") },
            };
            return await WebUtil.GetRequest<List<Sale>>("Sale_GetListByPlatformAndDateRange", values);
        }

        /// <summary>
        /// Offset and limit pass through unchanged as decimal text, for example 40 and 20 become
        /// "40" and "20". The reply is read as a ListResponse wrapper rather than a bare list.
        /// </summary>
        public async static Task<ListResponse<Sale>?> GetList(SalePlatform platform, DateTime startDate, DateTime endDate, int offset, int limit)
        {
            Dictionary<string, string> values = new()
            {
                { "platform", ((int)platform).ToString() },
                { "startDate", startDate.ToString("yyyy-MM-dd") },
                { "endDate", endDate.ToString("yyyy-MM-dd") },
                { "offset", offset.ToString() },
                { "limit", limit.ToString() },
            };
            return await WebUtil.GetRequest<ListResponse<Sale>>("Sale_GetListByPlatformAndDateRangeAndPaging", values);
        }

        /// <summary>
        /// All order numbers go out together as one JSON array in orderNumberListJson.
        /// </summary>
        public async static Task<List<Sale>?> GetList(SalePlatform platform, List<string> orderNumbers)
        {
            Dictionary<string, string> values = new()
            {
                { "platform", ((int)platform).ToString() },
                { "orderNumberListJson", ConvertUtil.ToJson(orderNumbers) },
            };
            return await WebUtil.GetListRequest<Sale>("Sale_GetListByPlatformAndOrderNumbers", values);
        }

        /// <summary>
        /// Apostrophes in the sale JSON are doubled before posting.
        /// </summary>
        public async static Task<Response> Insert(Sale sale)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Sale_Insert" },
                { "saleJson", ConvertUtil.ToJson(sale).Replace("'", "''") },
            });
        }

        /// <summary>
        /// The whole list is sent as JSON in one request, without doubling apostrophes.
        /// </summary>
        public async static Task<Response> InsertAll(List<Sale> sales)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Sale_InsertAll" },
                { "salesJson", ConvertUtil.ToJson(sales) },
            });
        }

        public async static Task<Response> Update(Sale sale)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Sale_Update" },
                { "saleJson", ConvertUtil.ToJson(sale).Replace("'", "''") },
            });
        }

        public async static Task<Response> UpdateAll(List<Sale> sales)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Sale_UpdateAll" },
                { "salesJson", ConvertUtil.ToJson(sales) },
            });
        }

        /// <summary>
        /// The status enum is sent as its integer value, so a member with value 2 becomes "2".
        /// </summary>
        public async static Task<Response> UpdateStatus(int saleId, SaleStatus status)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Sale_UpdateStatus" },
                { "id", saleId.ToString() },
                { "status", ((int)status).ToString() },
            });
        }
    }
}
