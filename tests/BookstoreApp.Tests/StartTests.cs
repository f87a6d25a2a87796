using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using NUnit.Framework;
using System;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Program and its GetDeviceId are not public, so they are found by name in the program's
        /// assembly; invoking the static method with no target and no arguments returns the running
        /// task, which the tests await.
        /// </summary>
        private static Task<int> GetDeviceId()
        {
            var program = typeof(WebUtil).Assembly.GetType("BookstoreApp.Program");
            return (Task<int>)program.GetMethod("GetDeviceId", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Without this setting, the next GetDeviceId call has to ask the service instead of
        /// reading the local database.
        /// </summary>
        private static void DeleteDeviceSetting()
        {
            using var repo = new SettingRepository();
            repo.Connection.Delete<Setting>("DEVICE_ID");
        }

        [Test]
        public async Task DeviceNumberIsAskedOnceAndThenReadFromTheLocalDatabase()
        {
            DeleteDeviceSetting();
            int id = await GetDeviceId();
            Assert.That(id, Is.GreaterThan(0));
            using (var repo = new SettingRepository())
            {
                Assert.That(repo.Get("DEVICE_ID").Value, Is.EqualTo(id.ToString()));
                // 77 is written over the stored number, so getting 77 back below shows the second
                // call read the local setting and did not ask the service again.
                repo.Update(new Setting("DEVICE_ID", "77"));
            }
            Assert.That(await GetDeviceId(), Is.EqualTo(77));
            // The setting is removed again so other tests start with no device number.
            DeleteDeviceSetting();
        }

        [Test]
        public async Task FailedDeviceAnswerStoresNothing()
        {
            DeleteDeviceSetting();
            // An HttpListener on a free local port takes the place of the service for this one
            // test and answers its first request with State 0.
            var listener = new HttpListener();
            var url = $"http://127.0.0.1:{Setup.FreePort()}/";
            listener.Prefixes.Add(url);
            listener.Start();
            // Only one request is served, on a pool thread; awaiting this task after the call
            // makes any error in the listener fail the test.
            var answering = Task.Run(() =>
            {
                var context = listener.GetContext();
                var body = Encoding.UTF8.GetBytes("{\"State\":0,\"Message\":\"no\"}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            var serviceUrl = WebUtil.ServiceUrl;
            WebUtil.ServiceUrl = url;
            try
            {
                // With State 0 the method returns 0, and no DEVICE_ID row may have been written.
                Assert.That(await GetDeviceId(), Is.EqualTo(0));
                await answering;
            }
            finally
            {
                WebUtil.ServiceUrl = serviceUrl;
                listener.Stop();
            }
            using var repo = new SettingRepository();
            Assert.That(repo.Get("DEVICE_ID"), Is.Null);
        }
    }

    public class LocalStoreTests
    {
        [Test]
        public void BookmarksAreReadInTheirOrderAndDeleted()
        {
            using var repo = new BookmarkRepository();
            // Inserted as c, a, b with Order 2, 0, 1, so reading back a, b, c shows the rows are
            // sorted by Order and not by insertion.
            repo.DeleteAll();
            foreach (var (title, order) in new[] { ("c", 2), ("a", 0), ("b", 1) })
                repo.Insert(new Bookmark(title, "http://127.0.0.1/" + title, "") { Order = order });
            Assert.That(repo.GetAllByOrder().Select(b => b.Title), Is.EqualTo(new[] { "a", "b", "c" }));
            // Delete returns the number of rows removed; the row at index 1 is b, which leaves a
            // and c.
            Assert.That(repo.Delete(repo.GetAllByOrder()[1].Id), Is.EqualTo(1));
            Assert.That(repo.GetAllByOrder().Select(b => b.Title), Is.EqualTo(new[] { "a", "c" }));
        }

        [Test]
        public void HistoryIsReadFromTheGivenDate()
        {
            using var repo = new HistoryRepository();
            repo.DeleteAll();
            ((BaseRepository<BrowserHistory>)repo).Insert(new BrowserHistory { Url = "http://old.example/", VisitTime = DateTime.Now.AddDays(-3) });
            // The string overload adds a visit that the next line expects to find from today's
            // date; the row above, cast to the base Insert to set its own VisitTime, lies three
            // days back.
            repo.Insert("http://new.example/");
            // Read from today only the new visit is returned; read from four days back both rows
            // are.
            Assert.That(HistoryRepository.GetOnlyListFromDate(DateTime.Today).Select(h => h.Url), Is.EqualTo(new[] { "http://new.example/" }));
            Assert.That(repo.GetListFromDate(DateTime.Today.AddDays(-4)).Count, Is.EqualTo(2));
        }

        [Test]
        public void ServiceInsertWritesTheRecordAndItsTransaction()
        {
            using var service = new BaseService<Bookmark>();
            using var transactions = new TransactionRepository();
            // Other tests also write transactions, so the count is compared with the one taken
            // before the insert rather than with a fixed number.
            int before = transactions.GetAll().Count;
            Assert.That(service.Insert(new Bookmark("t", "http://127.0.0.1/t", "")), Is.True);
            var rows = transactions.GetAll();
            Assert.That(rows.Count, Is.EqualTo(before + 1));
            // The last row must be the one this insert wrote: its table is the model's full type
            // name and its Content is the record as JSON, which holds the same URL.
            Assert.That(rows.Last().TableName, Is.EqualTo(typeof(Bookmark).FullName));
            Assert.That(rows.Last().Method, Is.EqualTo(TransactionMethod.Insert));
            Assert.That(rows.Last().Content.FromJson<Bookmark>().TargetUrl, Is.EqualTo("http://127.0.0.1/t"));
        }
    }
}
