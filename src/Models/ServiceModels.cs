/*
 * Data shapes of the web service's JSON answers, filled by WebUtil through FromJson; they carry no
 * logic. Response reports a call's state with an Id and a message, Response<T> adds the returned
 * object, and ListResponse holds one page of a longer list.
 */
using System;
using System.Collections.Generic;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Models
{
    public class BookCategory
    {
        public int Id { get; set; }
        public string Nadir { get; set; }
        public string Kitantik { get; set; }
    }

    public class Customer
    {
        public int Id { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public class Gift
    {
        public int Id { get; set; }
    }

    public class Sale
    {
        public int Id { get; set; }
        public string OrderNumber { get; set; }
        public SalePlatform Platform { get; set; }
        public SaleStatus Status { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime LastUpdate { get; set; }
        public double PaidPrice { get; set; }
        /// <summary>
        /// Starts as an empty list, so a Sale made in code never has a null Items.
        /// </summary>
        public List<SaleItem> Items { get; set; } = new List<SaleItem>();
    }

    public class SaleItem
    {
        public double Price { get; set; }
        public int Quantity { get; set; }
        public string PlatformProductId { get; set; }
    }

    public class Response
    {
        public ResponseState State { get; set; }
        /// <summary>
        /// VersionUtil reads the newest program version from this field of the GetVersion answer.
        /// </summary>
        public int Id { get; set; }
        public string Message { get; set; }
    }

    public class Response<T> : Response
    {
        public T Content { get; set; }
    }

    /// <summary>
    /// One page of a paged list, with the count of the whole list.
    /// </summary>
    public class ListResponse<T>
    {
        public List<T> Items { get; set; } = new List<T>();
        public int TotalCount { get; set; }
    }
}
