/*
 * Every call goes to the one ServiceUrl through one shared HttpClient and turns the answer into T
 * with FromJson. The GetListRequest overloads only wrap GetRequest with List<T>. The PostRequest
 * overloads only choose the body type and whether a Response or a Response<T> is read back.
 */
using BookstoreApp.Models;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace BookstoreApp.Utils
{
    /// <summary>
    /// Calls the shop's web service: GET with the request name and values in the query, POST with
    /// them as form fields. The answers are JSON.
    /// </summary>
    public static class WebUtil
    {
        /// <summary>
        /// One client serves all calls, including the photo downloads in Photo and the page
        /// downloads in SearchUtil.
        /// </summary>
        internal static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Base address of the service, from the ServiceUrl setting.
        /// </summary>
        public static string ServiceUrl = ConfigurationManager.AppSettings["ServiceUrl"];

        /// <summary>
        /// Sends a query with a single pair; a null value is sent as an empty string.
        /// </summary>
        public static Task<T> GetRequest<T>(string request, string key, string value)
        {
            return GetRequest<T>(request, new Dictionary<string, string> { { key, value } });
        }

        public static async Task<T> GetRequest<T>(string request, Dictionary<string, string> values)
        {
            // The request name is appended as given, while keys and values are percent-escaped.
            // For example, request GetBooks with {shelf: "A 1"} gives
            // ServiceUrl?request=GetBooks&shelf=A%201.
            var query = (values ?? new Dictionary<string, string>())
                .Select(v => "&" + System.Uri.EscapeDataString(v.Key) + "=" + System.Uri.EscapeDataString(v.Value ?? ""));
            // GetStringAsync throws on a non-success status, so an error answer surfaces as an
            // exception and not as a parsed T.
            var body = await Client.GetStringAsync(ServiceUrl + "?request=" + request + string.Concat(query));
            return body.FromJson<T>();
        }

        public static Task<List<T>> GetListRequest<T>(string request)
        {
            return GetRequest<List<T>>(request, null);
        }

        public static Task<List<T>> GetListRequest<T>(string request, string key, string value)
        {
            return GetRequest<List<T>>(request, key, value);
        }

        public static Task<List<T>> GetListRequest<T>(string request, Dictionary<string, string> values)
        {
            return GetRequest<List<T>>(request, values);
        }

        public static Task<Response> PostRequest(Dictionary<string, string> values)
        {
            return Post<Response>(new FormUrlEncodedContent(values));
        }

        public static Task<Response<T>> PostRequest<T>(Dictionary<string, string> values)
        {
            return Post<Response<T>>(new FormUrlEncodedContent(values));
        }

        public static Task<Response> PostRequest(MultipartFormDataContent form)
        {
            return Post<Response>(form);
        }

        private static async Task<T> Post<T>(HttpContent content)
        {
            using var response = await Client.PostAsync(ServiceUrl, content);
            // Unlike GetRequest, this parses the body whatever the status code is.
            var body = await response.Content.ReadAsStringAsync();
            return body.FromJson<T>();
        }
    }
}
