/*
 * Calls the program's services for books, categories, customers, gifts and sales against the
 * running web service, then reads the data back through the same services to check that each
 * change took effect. Each test builds its shelves, codes, names and order numbers with Unique, so
 * repeated runs against the same database do not see each other's rows. Stored and PhotoOf are the
 * shared builders. Most assertions check the ResponseState and the Id or Content a call returns as
 * well as the stored result.
 */
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Tests
{
    /// <summary>
    /// The program's service calls against the web service stand-in.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Eight hex characters of a new GUID.
        /// </summary>
        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Category "Roman " + shelf is unique per shelf, so the Categories lookup in BookLookups
        /// can find it. The insert must succeed, with the server's message shown otherwise, and the
        /// returned Id is copied onto the book.
        /// </summary>
        private static async Task<Book> Stored(string shelf, string nadirCode = null, double price = 10, int quantity = 1, string name = "Kitap")
        {
            var book = new Book { Name = name, Shelf = shelf, NadirCode = nadirCode, Price = price, Quantity = quantity, Category = "Roman " + shelf };
            var response = await BookService.Insert(book);
            Assert.That(response.State, Is.EqualTo(ResponseState.Success), response.Message);
            book.Id = response.Id;
            return book;
        }

        /// <summary>
        /// The width tells photos apart once they are read back from the server; the height is
        /// fixed at 10.
        /// </summary>
        private static Photo PhotoOf(int width)
        {
            var photo = new Photo { Name = Unique() + ".png" };
            photo.SetContent(new Bitmap(width, 10));
            return photo;
        }

        [Test]
        public async Task BookLookups()
        {
            string shelf = "S" + Unique(), other = "S" + Unique(), code1 = Unique(), code2 = Unique();
            var b1 = await Stored(shelf, code1);
            var b2 = await Stored(other, code2);
            // Known codes map to their ids as strings; the unknown "none" is left out, not mapped
            // to null.
            Assert.That(await BookService.GetIdDictionary(new[] { code1, code2, "none" }), Is.EqualTo(new Dictionary<string, string> { { code1, b1.Id.ToString() }, { code2, b2.Id.ToString() } }));
            Assert.That((await BookService.GetByNadirCodes(new[] { code2 })).Single().Id, Is.EqualTo(b2.Id));
            Assert.That((await BookService.GetListByIds(new[] { b1.Id })).Single().NadirCode, Is.EqualTo(code1));
            Assert.That((await BookService.GetListByShelf(shelf)).Single().Id, Is.EqualTo(b1.Id));
            Assert.That((await BookService.GetListByShelfs(new[] { shelf, other })).Count, Is.EqualTo(2));
            Assert.That(await BookService.GetShelfs(), Does.Contain(shelf).And.Contain(other));
            Assert.That(await BookService.GetCategories(), Does.Contain("Roman " + shelf));
            // Only the codes that still belong to a book come back.
            Assert.That((await BookService.GetNotDeletedBooks(new[] { code1, "none" })).Content, Is.EqualTo(new[] { code1 }));
        }

        [Test]
        public async Task InsertWithTwoPhotosServesThemBack()
        {
            var book = new Book { Name = "Resimli", Shelf = "S" + Unique(), Photos = { PhotoOf(20), PhotoOf(30) } };
            var response = await BookService.InsertWithPhotos(book);
            Assert.That(response.State, Is.EqualTo(ResponseState.Success));
            var stored = (await BookService.GetListByIds(new[] { response.Id })).Single();
            // The insert gives the book a 12-character StockCode.
            Assert.That(stored.StockCode, Has.Length.EqualTo(12));
            // Photos read back are marked RemoteServer, and GetContent downloads them; widths 20
            // then 30 show that they keep their insert order.
            Assert.That(stored.Photos.Select(p => p.Source), Is.All.EqualTo(MediaSource.RemoteServer));
            var widths = new List<int>();
            foreach (var photo in stored.Photos)
                widths.Add((await photo.GetContent()).Width);
            Assert.That(widths, Is.EqualTo(new[] { 20, 30 }));

            // The copy points at the first book's second photo by URL with Source Web, so it has
            // no file of its own yet.
            var copy = new Book { Name = "Kopya", Photos = { new Photo { Name = Unique() + ".png", SourceUrl = stored.Photos[1].Url, Url = stored.Photos[1].Url, Source = MediaSource.Web } } };
            copy.Id = (await BookService.Insert(copy)).Id;
            // Fetching that URL stores the file on the server, after which the copy's photo reads
            // back as RemoteServer at ServiceUrl + "photos/" + its own name, holding the same
            // 30-pixel image. An unknown path answers Failed.
            Assert.That((await BookService.UpdatePhotoFileByPath(stored.Photos[1].Url)).State, Is.EqualTo(ResponseState.Success));
            var fetched = (await BookService.GetListByIds(new[] { copy.Id })).Single().Photos.Single();
            Assert.That((fetched.Source, fetched.Url), Is.EqualTo((MediaSource.RemoteServer, WebUtil.ServiceUrl + "photos/" + fetched.Name)));
            Assert.That((await fetched.GetContent()).Width, Is.EqualTo(30));
            Assert.That((await BookService.UpdatePhotoFileByPath(WebUtil.ServiceUrl + "photos/none")).State, Is.EqualTo(ResponseState.Failed));
        }

        [Test]
        public async Task UpdateKeepsOrRemovesMissingPhotos()
        {
            var book = new Book { Name = "Eski", Shelf = "S" + Unique(), NadirCode = Unique(), Photos = { PhotoOf(20), PhotoOf(30) } };
            book.Id = (await BookService.InsertWithPhotos(book)).Id;
            var stored = (await BookService.GetListByIds(new[] { book.Id })).Single();

            // The change carries only the first stored photo and sets no NadirCode or StockCode.
            var change = new Book { Id = book.Id, Name = "Yeni", Shelf = book.Shelf, Photos = { stored.Photos[0] } };
            Assert.That((await BookService.Update(change, false)).State, Is.EqualTo(ResponseState.Success));
            stored = (await BookService.GetListByIds(new[] { book.Id })).Single();
            // With false, the photo missing from the change is kept (count stays 2), and the unset
            // codes keep their stored values.
            Assert.That((stored.Name, stored.Photos.Count, stored.NadirCode, stored.StockCode), Is.EqualTo(("Yeni", 2, book.NadirCode, book.StockCode)));

            // With true, photos absent from the change are removed, leaving only the one it
            // carries.
            Assert.That((await BookService.Update(change, true)).State, Is.EqualTo(ResponseState.Success));
            stored = (await BookService.GetListByIds(new[] { book.Id })).Single();
            Assert.That(stored.Photos.Single().Name, Is.EqualTo(change.Photos[0].Name));
        }

        [Test]
        public async Task CodeUpdates()
        {
            var book = await Stored("S" + Unique());
            string nadir = Unique(), kitantik = Unique();
            Assert.That((await BookService.UpdateNadirCode(book.Id, nadir)).State, Is.EqualTo(ResponseState.Success));
            Assert.That((await BookService.UpdateKitantikCode(book.Id, kitantik)).State, Is.EqualTo(ResponseState.Success));
            var stored = (await BookService.GetListByIds(new[] { book.Id })).Single();
            Assert.That((stored.NadirCode, stored.KitantikCode), Is.EqualTo((nadir, kitantik)));
        }

        [Test]
        public async Task FastShelfAndPriceAnswers()
        {
            var book = await Stored("S" + Unique(), Unique(), price: 10);
            var changed = await BookService.UpdateShelf(book.NadirCode, "Z9");
            // A real change answers Success with the book's id; repeating the same value answers
            // Exist.
            Assert.That((changed.State, changed.Id), Is.EqualTo((ResponseState.Success, book.Id)));
            Assert.That((await BookService.UpdateShelf(book.NadirCode, "Z9")).State, Is.EqualTo(ResponseState.Exist));
            var unknown = await BookService.UpdatePrice("none" + Unique(), 5);
            // An unknown code is not an error: Success with Id 0.
            Assert.That((unknown.State, unknown.Id), Is.EqualTo((ResponseState.Success, 0)));
            Assert.That((await BookService.UpdatePrice(book.NadirCode, 12.5)).Id, Is.EqualTo(book.Id));
            Assert.That((await BookService.UpdatePrice(book.NadirCode, 12.5)).State, Is.EqualTo(ResponseState.Exist));
            Assert.That((await BookService.GetListByIds(new[] { book.Id })).Single().Price, Is.EqualTo(12.5));
        }

        [Test]
        public async Task BulkUpdatesInBothForms()
        {
            string shelf = "S" + Unique();
            var b1 = await Stored(shelf, Unique(), price: 10, quantity: 1, name: "Bir");
            var b2 = await Stored(shelf, Unique(), price: 20, quantity: 2, name: "İki");
            // The dictionary maps id to the amount added; b1's quantity goes from 1 to 4.
            Assert.That((await BookService.IncreaseAllQuantity(new Dictionary<int, int> { { b1.Id, 3 } })).Content, Is.EqualTo(new[] { b1.Id }));

            // Only books whose values change are listed: b1 goes from price 10 to 11, while b2
            // already has price 20 and quantity 2.
            var list = await BookService.UpdateAllPriceAndQuantity(new List<Book> { new Book { NadirCode = b1.NadirCode, Price = 11, Quantity = 4 }, new Book { NadirCode = b2.NadirCode, Price = 20, Quantity = 2 } });
            Assert.That(list.Content, Is.EqualTo(new[] { b1.Id }));
            // Per code: 0 for no change (b1 already has 11 and 4), 1 for a change (b2 moves to
            // shelf Y1), and -1 for a code with no book. A null Shelf leaves b1's shelf unchanged.
            var states = await BookService.UpdateAllPriceAndQuantityAndShelf2(new List<Book> { new Book { NadirCode = b1.NadirCode, Price = 11, Quantity = 4 }, new Book { NadirCode = b2.NadirCode, Price = 20, Quantity = 2, Shelf = "Y1" }, new Book { NadirCode = "none", Price = 1 } });
            Assert.That(states.Content, Is.EqualTo(new Dictionary<string, int> { { b1.NadirCode, 0 }, { b2.NadirCode, 1 }, { "none", -1 } }));
            Assert.That((await BookService.UpdateAllPriceAndQuantity2(new List<Book> { new Book { NadirCode = b2.NadirCode, Price = 21, Quantity = 2 } })).Content[b2.NadirCode], Is.EqualTo(1));
            // b2's quantity changes from 2 to 5 with a null Shelf, and the final check shows Y1
            // was kept.
            Assert.That((await BookService.UpdateAllPriceAndQuantityAndShelf(new List<Book> { new Book { NadirCode = b2.NadirCode, Price = 21, Quantity = 5 } })).Content, Is.EqualTo(new[] { b2.Id }));
            var stored = await BookService.GetListByIds(new[] { b1.Id, b2.Id });
            // Results are compared in order, so GetListByIds must return b1 before b2.
            Assert.That(stored.Select(b => (b.Price, b.Quantity, b.Shelf)), Is.EqualTo(new[] { (11d, 4, shelf), (21d, 5, "Y1") }));

            // Books are matched by name and shelf: "Bir" finds b1 (1), and "Yok" finds nothing
            // (-1).
            var kitantik = await BookService.UpdateAllKitantikCode(new List<Book> { new Book { Name = "Bir", Shelf = shelf, KitantikCode = "K1" + shelf }, new Book { Name = "Yok", Shelf = shelf, KitantikCode = "K2" + shelf } });
            Assert.That(kitantik.Content, Is.EqualTo(new Dictionary<string, int> { { "K1" + shelf, 1 }, { "K2" + shelf, -1 } }));
        }

        [Test]
        public async Task Deletes()
        {
            string shelf = "S" + Unique();
            var b1 = await Stored(shelf);
            var b2 = await Stored(shelf);
            var b3 = await Stored(shelf);
            var b4 = await Stored(shelf, Unique());
            Assert.That((await BookService.Delete(b1.Id)).State, Is.EqualTo(ResponseState.Success));
            Assert.That((await BookService.DeleteAll(new List<int> { b2.Id, b3.Id })).State, Is.EqualTo(ResponseState.Success));
            // Only the codes that were deleted come back, so "none" is absent.
            Assert.That((await BookService.DeleteAllByNadirCodes(new List<string> { b4.NadirCode, "none" })).Content, Is.EqualTo(new[] { b4.NadirCode }));
            Assert.That(await BookService.GetListByShelf(shelf), Is.Empty);
        }

        [Test]
        public async Task MissingIdAnswersFailedWithAMessage()
        {
            // No row is expected to have id int.MaxValue, so the delete and the customer lookup
            // both answer Failed.
            var response = await BookService.Delete(int.MaxValue);
            Assert.That(response.State, Is.EqualTo(ResponseState.Failed));
            Assert.That(response.Message, Is.Not.Empty);
            Assert.That((await CustomerService.GetById(int.MaxValue)).State, Is.EqualTo(ResponseState.Failed));
        }

        [Test]
        public async Task QuotesInANameSurviveTheRoundTrip()
        {
            // Single quotes in the name must come back exactly as stored.
            var book = await Stored("S" + Unique(), name: "Kitap'ın 'adı'");
            Assert.That((await BookService.GetListByIds(new[] { book.Id })).Single().Name, Is.EqualTo("Kitap'ın 'adı'"));
        }

        [Test]
        public async Task Categories()
        {
            string name = "N" + Unique();
            Assert.That((await BookCategoryService.InsertList(new List<BookCategory> { new BookCategory { Nadir = name, Kitantik = "K" } })).State, Is.EqualTo(ResponseState.Success));
            Assert.That((await BookCategoryService.GetAll()).Single(c => c.Nadir == name).Id, Is.GreaterThan(0));
        }

        [Test]
        public async Task Customers()
        {
            var customer = new Customer();
            int id = (await CustomerService.Insert(customer)).Id;
            var found = await CustomerService.GetById(id);
            Assert.That((found.State, found.Content.Id), Is.EqualTo((ResponseState.Success, id)));
            // The stored CreatedAt may differ from the object's value by up to a second.
            Assert.That(found.Content.CreatedAt, Is.EqualTo(customer.CreatedAt).Within(TimeSpan.FromSeconds(1)));
            customer.Id = id;
            customer.CreatedAt = new DateTime(2020, 1, 2);
            await CustomerService.Update(customer);
            Assert.That((await CustomerService.GetAll()).Single(c => c.Id == id).CreatedAt, Is.EqualTo(new DateTime(2020, 1, 2)));
            await CustomerService.Delete(id);
            Assert.That((await CustomerService.GetAll()).Any(c => c.Id == id), Is.False);
        }

        [Test]
        public async Task Gifts()
        {
            int id = (await GiftService.Insert(new Gift())).Id;
            Assert.That((await GiftService.Update(new Gift { Id = id })).State, Is.EqualTo(ResponseState.Success));
            Assert.That((await GiftService.GetAll()).Any(g => g.Id == id), Is.True);
            await GiftService.Delete(id);
            Assert.That((await GiftService.GetAll()).Any(g => g.Id == id), Is.False);
        }

        [Test]
        public async Task SalesByPlatformDatesPagingAndOrderNumbers()
        {
            string order = Unique();
            // A random day between 2001 and about eight years later keeps this run's sales out of
            // other runs' date ranges, since the range query below checks an exact set.
            var day = new DateTime(2001, 1, 1).AddDays(new Random().Next(3000));
            // Each sale's LastUpdate is 20:00 on day + days, with one item of price 5 and quantity
            // 2.
            Sale SaleOn(int days, string number) => new Sale { Platform = SalePlatform.HepsiBurada, OrderNumber = number, LastUpdate = day.AddDays(days).AddHours(20), Items = { new SaleItem { Price = 5, Quantity = 2, PlatformProductId = "p" } } };
            int id = (await SaleService.Insert(SaleOn(0, order))).Id;
            await SaleService.InsertAll(new List<Sale> { SaleOn(1, order + "b"), SaleOn(5, order + "c") });
            // The sale at 20:00 on day + 1 is included even though it is after day.AddDays(1) at
            // midnight, so the end date counts as a whole day; the sale on day + 5 is outside.
            var inRange = await SaleService.GetList(SalePlatform.HepsiBurada, day, day.AddDays(1));
            Assert.That(inRange.Select(s => s.OrderNumber), Is.EquivalentTo(new[] { order, order + "b" }));
            // Page 1 with page size 1 over day to day + 5 gives the middle "b" sale, while
            // TotalCount still counts all three matches.
            var page = await SaleService.GetList(SalePlatform.HepsiBurada, day, day.AddDays(5), 1, 1);
            Assert.That((page.TotalCount, page.Items.Single().OrderNumber), Is.EqualTo((3, order + "b")));
            Assert.That((await SaleService.GetList(SalePlatform.HepsiBurada)).Count(s => s.OrderNumber.StartsWith(order)), Is.EqualTo(3));

            // Lookup by exact order number; the "b" and "c" numbers share the prefix but do not
            // match.
            var sale = (await SaleService.GetList(SalePlatform.HepsiBurada, new List<string> { order })).Single();
            Assert.That(sale.Items.Single().Quantity, Is.EqualTo(2));
            sale.Items.Add(new SaleItem { Price = 1, Quantity = 1, PlatformProductId = "q" });
            await SaleService.UpdateAll(new List<Sale> { sale });
            await SaleService.UpdateStatus(id, SaleStatus.Completed);
            sale = (await SaleService.GetList(SalePlatform.HepsiBurada, new List<string> { order })).Single();
            // Both the added item and the status change from UpdateStatus are stored.
            Assert.That((sale.Status, sale.Items.Count), Is.EqualTo((SaleStatus.Completed, 2)));
            sale.PaidPrice = 7;
            await SaleService.Update(sale);
            Assert.That((await SaleService.GetList(SalePlatform.HepsiBurada, new List<string> { order })).Single().PaidPrice, Is.EqualTo(7));

            Assert.That((await SaleOrderService.UpdateListSubmitted(new List<int> { id }, true)).State, Is.EqualTo(ResponseState.Success));
            // The Submitted flag is checked on the raw rows of the service's
            // "Sale_GetListByPlatform" request, with the platform sent as its integer value.
            var raw = await WebUtil.GetListRequest<JObject>("Sale_GetListByPlatform", "platform", ((int)SalePlatform.HepsiBurada).ToString());
            Assert.That((bool)raw.Single(s => (int)s["Id"] == id)["Submitted"], Is.True);
        }
    }
}
