/*
 * Book is both a row of the local SQLite table, with an auto-increment Id, and the object that the
 * services and the browser pages fill. The Ignore attribute keeps Photos out of the table, so
 * photos travel beside the row and not in it. Equals decides whether two books differ in any field
 * a user sees, and GetHashCode mixes only fields that Equals also compares. DisplayObject flattens
 * a book into the row DgvBooks shows: Used becomes a BookUsingState and the first photo becomes
 * the cover image.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Drawing;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Models
{
    public class Book
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string StockCode { get; set; }
        public string Barcode { get; set; }
        public string Name { get; set; }
        public string Author { get; set; }
        public string Editor { get; set; }
        public string Translator { get; set; }
        public string Publisher { get; set; }
        public int PublishYear { get; set; }
        public string PublishPlace { get; set; }
        public string PageCount { get; set; }
        public string Language { get; set; }
        public string Size { get; set; }
        public string Category { get; set; }
        public string Condition { get; set; }
        public string Shelf { get; set; }
        public int Quantity { get; set; }
        public double Price { get; set; }
        public string Binding { get; set; }
        public string Feature { get; set; }
        public string Description { get; set; }
        public bool Used { get; set; }
        public ProductForm ProductForm { get; set; }
        public BookSource Source { get; set; }
        public string DetailUrl { get; set; }
        public string NadirCode { get; set; }
        public string KitantikCode { get; set; }
        public bool IsDetailed { get; set; }
        /// <summary>
        /// Set when the object is constructed, so a new Book carries the moment it was made.
        /// </summary>
        public DateTime CreationTime { get; set; } = DateTime.Now;
        public DateTime UpdatedTime { get; set; }
        [Ignore]
        public List<Photo> Photos { get; set; } = new List<Photo>();

        /// <summary>
        /// Compares the descriptive fields only: not the Id, the codes, IsDetailed, Source,
        /// DetailUrl, the times or the photos.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Every string field goes through the Compare extension, while the numbers, Used and
            // ProductForm use ==; a null obj or an object of another type gives false.
            return obj is Book b
                && Barcode.Compare(b.Barcode) && Name.Compare(b.Name) && Author.Compare(b.Author)
                && Editor.Compare(b.Editor) && Translator.Compare(b.Translator) && Publisher.Compare(b.Publisher)
                && PublishYear == b.PublishYear && PublishPlace.Compare(b.PublishPlace) && PageCount.Compare(b.PageCount)
                && Language.Compare(b.Language) && Size.Compare(b.Size) && Category.Compare(b.Category)
                && Condition.Compare(b.Condition) && Shelf.Compare(b.Shelf) && Quantity == b.Quantity
                && Price == b.Price && Binding.Compare(b.Binding) && Feature.Compare(b.Feature)
                && Description.Compare(b.Description) && Used == b.Used && ProductForm == b.ProductForm;
        }

        /// <summary>
        /// XORs the hashes of Name and Author (null counted as an empty string), PublishYear,
        /// Quantity and the hash of Price. For example, two books that differ only in Shelf hash
        /// alike and are told apart by Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name ?? "").GetHashCode() ^ (Author ?? "").GetHashCode() ^ PublishYear ^ Quantity ^ Price.GetHashCode();
        }

        /// <summary>
        /// The row DgvBooks binds; the properties are its columns, in this order.
        /// </summary>
        public class DisplayObject
        {
            /// <summary>
            /// The constructor returns once the text and number fields are set; the cover may come
            /// later, as SetProperties shows.
            /// </summary>
            public DisplayObject(Book book)
            {
                SetProperties(book);
            }

            // A Bitmap, so that the grid generates an image column for it on Mono too.
            public Bitmap CoverPhoto { get; set; }
            public string StockCode { get; set; }
            public string Barcode { get; set; }
            public string Name { get; set; }
            public string Author { get; set; }
            public string Publisher { get; set; }
            public int PublishYear { get; set; }
            public string Shelf { get; set; }
            public int Quantity { get; set; }
            public BookUsingState UsingState { get; set; }
            public double Price { get; set; }
            public BookSource Source { get; set; }

            /// <summary>
            /// This method is async void, so its caller cannot await it. Every line before the last
            /// runs synchronously inside the constructor, but CoverPhoto is assigned only after the
            /// first photo's GetContent completes. GetContent catches load errors itself and then
            /// gives null.
            /// </summary>
            public async void SetProperties(Book book)
            {
                StockCode = book.StockCode;
                Barcode = book.Barcode;
                Name = book.Name;
                Author = book.Author;
                Publisher = book.Publisher;
                PublishYear = book.PublishYear;
                Shelf = book.Shelf;
                Quantity = book.Quantity;
                UsingState = book.Used ? BookUsingState.Used : BookUsingState.Unused;
                Price = book.Price;
                Source = book.Source;
                // A book with no photos gets null, and "as Bitmap" also gives null when the
                // content is null or is an Image that is not a Bitmap.
                CoverPhoto = book.Photos.Count > 0 ? await book.Photos[0].GetContent() as Bitmap : null;
            }
        }
    }
}
