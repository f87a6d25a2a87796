/*
 * Static wrappers that list, look up, create, update and delete customers on the remote service
 * through WebUtil, sending customers as JSON with apostrophes doubled.
 */
using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BookstoreApp.Services
{
    public class CustomerService
    {
        /// <summary>
        /// Passes an empty parameter dictionary, so only the request name goes out.
        /// </summary>
        public async static Task<List<Customer>?> GetAll()
        {
            return await WebUtil.GetRequest<List<Customer>>("Customer_GetAll", new Dictionary<string, string>());
        }

        /// <summary>
        /// The reply is read as a Response wrapping one customer. The result may be null, as the
        /// signature allows.
        /// </summary>
        public async static Task<Response<Customer>?> GetById(int id)
        {
            Dictionary<string, string> values = new()
            {
                { "id", id.ToString() },
            };
            return await WebUtil.GetRequest<Response<Customer>>("Customer_GetById", values);
        }

        /// <summary>
        /// Stamps CreatedAt with the current time on the caller's object before serializing; Update
        /// below leaves timestamps unchanged.
        /// </summary>
        public async static Task<Response> Insert(Customer customer)
        {
            customer.CreatedAt = DateTime.Now;
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Customer_Insert" },
                { "customerJson", ConvertUtil.ToJson(customer).Replace("'", "''") },
            });
        }

        public async static Task<Response> Update(Customer customer)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Customer_Update" },
                { "customerJson", ConvertUtil.ToJson(customer).Replace("'", "''") },
            });
        }

        /// <summary>
        /// Deletion needs only the id, sent as decimal text.
        /// </summary>
        public async static Task<Response> Delete(int customerId)
        {
            return await WebUtil.PostRequest(new Dictionary<string, string>
            {
                { "request", "Customer_Delete" },
                { "id", customerId.ToString() },
            });
        }
    }
}
