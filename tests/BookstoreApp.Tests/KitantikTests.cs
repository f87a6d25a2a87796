/*
 * Covers the export page's upload to the Kitantik web store from end to end. A local Python server
 * from the repository is started once for the fixture and records each uploaded product in
 * products.json under the work folder. Store saves books through BookService, Upload opens the
 * export page and clicks its buttons, and Product reads the server's JSON back so the tests can
 * check what the browser submitted. Each test uses a fresh random shelf, so books from earlier
 * runs never join an upload.
 */
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Views;
using BookstoreApp.Views.Stock;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BookstoreApp.Tests
{
    /// <summary>
    /// Kitantik'e Yükle drives Debian's Chromium through Selenium against the Kitantik stand-in, which
    /// www.kitantik.com is mapped to (stubs/kitantik/chromium-flags in /etc/chromium.d).
    /// </summary>
    public class KitantikTests : UiTest
    {
        /// <summary>
        /// The server process, started in StartStore and killed in StopStore if it is still
        /// running.
        /// </summary>
        private Process store;
        private string data;

        [OneTimeSetUp]
        public void StartStore()
        {
            // The folder given to the server as --data; Product and the tests read products.json
            // from it.
            data = Path.Combine(Setup.WorkFolder, "kitantik");
            var port = Environment.GetEnvironmentVariable("KITANTIK_PORT") ?? "8443";
            // Paths are quoted so spaces survive, and with UseShellExecute off the returned
            // Process is the python3 process itself, which StopStore can kill.
            store = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(Setup.RepoRoot, "stubs", "kitantik", "server.py")}\" --port {port} --data \"{data}\"") { UseShellExecute = false });
            Environment.SetEnvironmentVariable("SE_MANAGER_PATH", Path.Combine(Setup.RepoRoot, "stubs", "selenium-manager"));
            // Polls until a TCP connect to the port succeeds, so no test clicks upload before the
            // server listens; a refused connection just means try again. A non-numeric
            // KITANTIK_PORT makes int.Parse throw here.
            Ui.WaitFor(() =>
            {
                try { new System.Net.Sockets.TcpClient("127.0.0.1", int.Parse(port)).Close(); return true; }
                catch (System.Net.Sockets.SocketException) { return false; }
            }, "the Kitantik stand-in");
        }

        [OneTimeTearDown]
        public void StopStore()
        {
            if (!store.HasExited) store.Kill();
        }

        /// <summary>
        /// Every book gets a random six-character name suffix because Product finds the uploaded
        /// product by name with Single. The empty Author is what the first test expects to arrive
        /// as cbAuthorUnknown "1".
        /// </summary>
        private static Book Store(string shelf, string feature, string kitantikCode = null, string translator = "Çevirmen")
        {
            var photo = new Photo { Name = Guid.NewGuid().ToString("N") + ".png" };
            photo.SetContent(new System.Drawing.Bitmap(40, 60));
            var book = new Book
            {
                Name = "Kitap " + Guid.NewGuid().ToString("N").Substring(0, 6), Author = "", Translator = translator, Editor = "Editör", PublishPlace = "İstanbul", Barcode = "9789750000000", Description = "Temiz", Publisher = "Yayınevi", PublishYear = 1975, Language = "Türkçe", PageCount = "240",
                Binding = "Karton Kapak", Condition = "İyi", Feature = feature, Size = "13.5x21", Quantity = 1, Price = 35, Shelf = shelf, KitantikCode = kitantikCode, Photos = { photo },
            };
            // Consecutive inserts are kept at least 110 ms apart.
            System.Threading.Thread.Sleep(110);
            book.Id = Ui.Await(BookService.InsertWithPhotos(book)).Id;
            return book;
        }

        /// <summary>
        /// Returns as soon as the upload button is clicked; callers wait on dialogs or logs
        /// themselves. A null shelf adds no shelf to the page.
        /// </summary>
        private ExportPage Upload(string shelf)
        {
            var page = new ExportPage();
            page.Show();
            if (shelf != null)
            {
                Ui.Find<TextBox>(page, "TxtBoxShelf").Text = shelf;
                Ui.Find<Button>(page, "Raf Ekle").PerformClick();
            }
            Ui.Find<Button>(page, "Kitantik'e Yükle").PerformClick();
            return page;
        }

        /// <summary>
        /// products.json is one object keyed by product code. Single throws when no product, or
        /// more than one, has this book's name.
        /// </summary>
        private JObject Product(Book book)
        {
            var products = JObject.Parse(File.ReadAllText(Path.Combine(data, "products.json")));
            return (JObject)products.Properties().Single(p => (string)p.Value["product.rootBookProduct.name"] == book.Name).Value;
        }

        [Test]
        public void UploadListsTheShelfsNewBooksAndStoresTheirCodes()
        {
            var shelf = "K" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // A book that already has a KitantikCode ("999") must be skipped by the upload.
            var listed = Store(shelf, "[İmzalı]", "999");
            var book = Store(shelf, "[İmzalı][Birinci Baskı]");
            Upload(shelf);
            // The already listed book is skipped and not counted.
            Ui.WaitFor(() => Dialogs.Contains("1 kitap yüklendi."), "the upload", 180000);
            var product = Product(book);
            // For example, "İyi" reaches payload.condition unchanged, and the empty Author becomes
            // cbAuthorUnknown "1".
            Assert.That(((string)product["cbAuthorUnknown"], (string)product["meta-publisher"], (string)product["meta-year"], (string)product["languageCode"], (string)product["product.binding"], (string)product["payload.condition"]),
                Is.EqualTo(("1", "Yayınevi", "1975", "Türkçe", "Karton Kapak", "İyi")));
            // "[İmzalı][Birinci Baskı]" becomes two characteristics in the same order.
            Assert.That(product["product.characteristics"].ToObject<string[]>(), Is.EqualTo(new[] { "İMZALI", "İLK BASKI" }));
            // Size "13.5x21" is split at the x into width "13.5" and height "21", and the single
            // Store photo gives a photo count of 1.
            Assert.That(((string)product["width"], (string)product["height"], (string)product["product.price"], (string)product["subCategory"], product["photos"].Count()),
                Is.EqualTo(("13.5", "21", 35.ToString(), "Sınıflandırılmayan Kitaplar", 1)));
            var stored = Ui.Await(BookService.GetListByShelf(shelf));
            // The code written back to the book is the products.json key of its product.
            Assert.That(stored.Single(b => b.Id == book.Id).KitantikCode, Is.EqualTo(JObject.Parse(File.ReadAllText(Path.Combine(data, "products.json"))).Properties().Single(p => p.Value["product.rootBookProduct.name"].ToString() == book.Name).Name));
            Assert.That(stored.Single(b => b.Id == listed.Id).KitantikCode, Is.EqualTo("999"));
            // The skipped book never reaches the server at all.
            Assert.That(File.ReadAllText(Path.Combine(data, "products.json")), Does.Not.Contain(listed.Name));
        }

        [Test]
        public void NadirImportedBooksAreListedAndUnknownFeaturesSkipped()
        {
            Upload(null);
            // With no shelf added, the page warns instead of starting an upload.
            Ui.WaitFor(() => Dialogs.Contains("Raf eklemeniz gerekiyor!"), "the no-shelf warning");
            var shelf = "K" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // As a Nadir import leaves it: no translator and no features.
            var imported = Store(shelf, null, translator: null);
            var book = Store(shelf, "[Tuhaf][İmzalı]");
            Upload(shelf);
            Ui.WaitFor(() => Dialogs.Contains("2 kitap yüklendi."), "the upload", 180000);
            // A null translator arrives as an empty field, and a null feature leaves
            // product.characteristics absent.
            Assert.That((string)Product(imported)["meta-translator"], Is.Empty);
            Assert.That(Product(imported)["product.characteristics"], Is.Null);
            // The unknown "Tuhaf" feature is only reported; the book is still uploaded (the count
            // is 2) with the remaining "İMZALI".
            Assert.That(Dialogs, Does.Contain("Özellik bulunamadı: Tuhaf"));
            Assert.That(Product(book)["product.characteristics"].ToObject<string[]>(), Is.EqualTo(new[] { "İMZALI" }));
        }

        /// <summary>
        /// Runs script under sh -c with path passed as $0, so script must not contain a single
        /// quote.
        /// </summary>
        private static void Shell(string script, string path) =>
            Process.Start(new ProcessStartInfo("sh", $"-c '{script}' \"{path}\"") { UseShellExecute = false }).WaitForExit();

        [Test]
        public void DriverThatCannotStartIsReported()
        {
            var shelf = "K" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Store(shelf, "[İmzalı]");
            // A file where the browser profile goes keeps Chromium, and so the driver, from starting.
            var profile = BookstoreApp.Utils.FileUtil.GetAppDataFolder() + @"\ChromeProfile";
            // Moves any existing profile aside to ".kept" (an error when there is none is
            // discarded), then puts an empty file where the profile goes.
            Shell("mv -T \"$0\" \"$0.kept\" 2>/dev/null; touch \"$0\"", profile);
            try
            {
                var page = Upload(shelf);
                // The failure is detected only through Logs.txt in the working directory, waiting
                // up to 60 seconds.
                Ui.WaitFor(() => File.Exists("Logs.txt") && File.ReadAllText("Logs.txt").Contains("Kitantik Yükleme Hatası"), "the report", 60000);
                // After the failure the page's cursor must be back to Default.
                Assert.That(page.Cursor, Is.EqualTo(Cursors.Default));
            }
            finally
            {
                // Runs in finally so the real profile is restored even when an assertion fails;
                // the trailing true keeps the exit status zero.
                Shell("rm -f \"$0\"; mv -T \"$0.kept\" \"$0\" 2>/dev/null; true", profile);
            }
        }
    }
}
