/*
 * Drives a real ChromePage through its controls and handlers. Marketplace pages are handed to the
 * tabs with LoadHtml under their real addresses, and each test waits on the UI until the reaction
 * shows in the tabs, notices, dialogs or stored books. Books are written to and read back from the
 * web service under codes that count up from a random start, so books stored in earlier runs
 * seldom share a code with this run's. Protected event methods are raised by reflection, and the
 * menu and dialog handlers are called directly with small fakes.
 */
using BookstoreApp.Controls;
using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using BookstoreApp.Views;
using BookstoreApp.Views.Browser;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BookstoreApp.Tests
{
    /// <summary>
    /// The built-in browser; marketplace pages are handed to it the way the browser hands them over.
    /// </summary>
    public class BrowserTests : UiTest
    {
        private ChromePage page;
        private TabControl Tabs => Ui.Find<TabControl>(page);
        private ChromeTab Current => (ChromeTab)Tabs.SelectedTab.Controls[0];
        /// <summary>
        /// These addresses point at the service itself with the GetVersion request, so loading one
        /// fetches a real answer; the extra query keeps the addresses apart.
        /// </summary>
        private static string Local(string query) => WebUtil.ServiceUrl + "?request=GetVersion&" + query;

        /// <summary>
        /// Calls a protected Control.On* method, such as OnKeyDown, to raise the event as user
        /// input would.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        /// <summary>
        /// A single left click at (0, 0).
        /// </summary>
        private static MouseEventArgs Left => new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

        private void Open()
        {
            page = new ChromePage();
            page.Show();
            // The page is ready once its first tab has a context menu handler.
            Ui.WaitFor(() => Current.Chrome.MenuHandler != null, "the first tab");
        }

        private static void Show(ChromeTab tab, string url, string body, string title = "Sayfa")
        {
            // Wraps the body in a page with that title and shows it as if it had been loaded from
            // url; nothing is fetched.
            tab.Chrome.LoadHtml($"<html><head><title>{title}</title></head><body>{body}</body></html>", url);
        }

        private void WaitForAddress(ChromeTab tab, string address) => Ui.WaitFor(() => tab.Chrome.Address == address, address);

        /// <summary>
        /// Answers one prompt: only a form with that caption gets its text box filled and its
        /// button clicked, and any other form is left alone and false is returned.
        /// </summary>
        private bool Prompt(Form form, string caption, string answer)
        {
            if (form.Text != caption)
                return false;
            Ui.Find<TextBox>(form).Text = answer;
            Ui.Find<Button>(form).PerformClick();
            return true;
        }

        [Test]
        public void TabsAddressBoxHistoryAndCaptions()
        {
            // Clears the stored history first, because the checks below count today's entries.
            using (var history = new HistoryRepository()) history.DeleteAll();
            Open();
            page.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "Yeni Sekme").PerformClick();
            Assert.That((Tabs.TabCount, Tabs.SelectedIndex), Is.EqualTo((2, 1)));
            // There are two tabs after New Tab, with the new one selected. X closes one tab, but a
            // second X leaves the last tab open.
            Ui.Find<Button>(page, "X").PerformClick();
            Assert.That(Tabs.TabCount, Is.EqualTo(1));
            Ui.Find<Button>(page, "X").PerformClick();
            Assert.That(Tabs.TabCount, Is.EqualTo(1));
            page.CreateNewTab(null, false);
            var second = Tabs.GetTabRect(1);
            // A right click two pixels inside the second tab's header; the first item of the tab
            // menu then closes that tab.
            Raise(Tabs, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, second.X + 2, second.Y + 2, 0));
            Ui.Field<ContextMenuStrip>(page, "RightMenuTabControl").Items[0].PerformClick();
            Assert.That(Tabs.TabCount, Is.EqualTo(1));

            var tab = Current;
            var box = Ui.Find<TextBox>(tab, "TxtBoxUrl");
            box.Text = Local("a=1");
            // Enter in the address box loads the text as typed.
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            WaitForAddress(tab, Local("a=1"));
            // Text that is not an address becomes a Google search, with its spaces as +.
            box.Text = "kitap ara";
            Ui.Find<Button>(tab, "Git").PerformClick();
            WaitForAddress(tab, "https://www.google.com/search?q=kitap+ara");
            Ui.Find<Button>(tab, "<").PerformClick();
            WaitForAddress(tab, Local("a=1"));
            Ui.Find<Button>(tab, ">").PerformClick();
            WaitForAddress(tab, "https://www.google.com/search?q=kitap+ara");

            Show(tab, "http://127.0.0.1/sahaf", "", "Sahaf Kitapları");
            // The tab caption is the page title padded with one space on each side.
            Ui.WaitFor(() => Tabs.SelectedTab.Text == " Sahaf Kitapları ", "the caption");
            // Both loads of Local("a=1") are recorded, the typed one and the one reached by Back,
            // and so is the handed-over page, but the Google pages are not.
            Ui.WaitFor(() => HistoryRepository.GetOnlyListFromDate(DateTime.Today).Count == 3, "the history");
            Assert.That(HistoryRepository.GetOnlyListFromDate(DateTime.Today).Select(h => h.Url), Is.EqualTo(new[] { Local("a=1"), Local("a=1"), "http://127.0.0.1/sahaf" }));

            var handler = tab.Chrome.MenuHandler;
            // Command 26502 copies the link under the pointer. Command 26501 opens the link in a
            // second tab that loads in the background while the first tab stays selected.
            handler.OnContextMenuCommand(tab.Chrome, null, null, new LinkParams(), (CefSharp.CefMenuCommand)26502, CefSharp.CefEventFlags.None);
            Assert.That(Clipboard.GetText(), Is.EqualTo("http://127.0.0.1/link"));
            handler.OnContextMenuCommand(tab.Chrome, null, null, new LinkParams(), (CefSharp.CefMenuCommand)26501, CefSharp.CefEventFlags.None);
            Ui.WaitFor(() => Tabs.TabCount == 2, "the link's tab");
            WaitForAddress((ChromeTab)Tabs.TabPages[1].Controls[0], "http://127.0.0.1/link");
            Assert.That(Tabs.SelectedIndex, Is.EqualTo(0));
            var unload = new DialogAnswer();
            // Leaving a page needs no question: the handler returns true and continues with
            // success.
            Assert.That(tab.Chrome.JsDialogHandler.OnBeforeUnloadDialog(tab.Chrome, null, "Ayrıl?", false, unload) && unload.Answered, Is.True);
        }

        /// <summary>
        /// Context-menu parameters that point at a fixed link.
        /// </summary>
        private class LinkParams : CefSharp.IContextMenuParams
        {
            public string LinkUrl => "http://127.0.0.1/link";
        }

        /// <summary>
        /// Records whether the handler let the dialog go on.
        /// </summary>
        private class DialogAnswer : CefSharp.IJsDialogCallback
        {
            public bool Answered;
            public void Continue(bool success, string userInput = null) => Answered = success;
        }

        [Test]
        public void BookmarksAreAddedOpenedRenamedMovedAndDeleted()
        {
            // Starts with no bookmarks, so everything in the bar comes from this test.
            using (var repo = new BookmarkRepository()) repo.DeleteAll();
            Open();
            var tab = Current;
            var star = Ui.Find<PictureBox>(tab, "PicBoxBookmarkStar");
            var bar = Ui.Find<FlowLayoutPanel>(page, "PanelBookmarkBar");
            Show(tab, Local("b=1"), "", "Birinci");
            // The star is usable only once a page has loaded.
            Ui.WaitFor(() => star.Enabled, "the star");
            // An empty title adds no bookmark.
            Answer = form => Prompt(form, "Yer İşareti Ekle", "");
            Raise(star, "OnClick", EventArgs.Empty);
            Assert.That(bar.Controls.Count, Is.EqualTo(0));
            Answer = form => Prompt(form, "Yer İşareti Ekle", "Birinci");
            Raise(star, "OnClick", EventArgs.Empty);
            Show(tab, Local("b=2"), "", "İkinci");
            // The answer still gives "Birinci", so the second page's bookmark is refused with a
            // message that the title is in use.
            Raise(star, "OnClick", EventArgs.Empty);
            Assert.That(Dialogs, Has.One.Contains("Birinci başlığı zaten kullanılıyor"));
            Answer = form => Prompt(form, "Yer İşareti Ekle", "İkinci");
            Raise(star, "OnClick", EventArgs.Empty);
            var views = bar.Controls.Cast<BookmarkView>().ToList();
            Assert.That(views.Select(v => v.lblTitle.Text), Is.EqualTo(new[] { "Birinci", "İkinci" }));

            // A left mouse-up on a title opens that bookmark in the current tab. The first menu
            // item opens it in a new tab, which becomes selected.
            Raise(views[0].lblTitle, "OnMouseUp", Left);
            WaitForAddress(tab, Local("b=1"));
            views[1].ContextMenuStrip.Items[0].PerformClick();
            Ui.WaitFor(() => Tabs.TabCount == 2 && Current.Chrome.Address == Local("b=2"), "the bookmark in a new tab");
            // The second menu item renames the bookmark through a prompt; the stored order below
            // shows the new title.
            Answer = form => Prompt(form, "Yer İşareti Düzenle", "Yeni Ad");
            views[0].ContextMenuStrip.Items[1].PerformClick();

            // Presses the bookmark, then calls the bar's drop handler with the bookmark's address
            // and a point y pixels below the bar's top, in screen coordinates.
            void Drop(BookmarkView view, int y)
            {
                Raise(view, "OnMouseDown", Left);
                var point = bar.PointToScreen(new Point(5, y));
                typeof(ChromePage).GetMethod("PanelBookmarkBar_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(page, new object[] { bar, new DragEventArgs(new DataObject(view.Content.TargetUrl), 0, point.X, point.Y, DragDropEffects.Move, DragDropEffects.Move) });
            }
            // The views list keeps its first order, so views[0] is "Yeni Ad" and views[1] is
            // "İkinci" throughout. Dropped at the very top, "İkinci" moves to first place.
            Drop(views[1], 1);
            // Dropped downward just above the next bookmark, it stays where it is.
            Drop(views[1], views[0].Top - 1);
            using (var repo = new BookmarkRepository())
                Assert.That(repo.GetAllByOrder().Select(b => b.Title), Is.EqualTo(new[] { "İkinci", "Yeni Ad" }));

            views[0].ContextMenuStrip.Items[2].PerformClick();
            Assert.That(bar.Controls.Cast<BookmarkView>().Select(v => v.lblTitle.Text), Is.EqualTo(new[] { "İkinci" }));
            // The current tab still shows the page bookmarked as "İkinci", so clicking its star
            // removes that last bookmark.
            Raise(Ui.Find<PictureBox>(Current, "PicBoxBookmarkStar"), "OnClick", EventArgs.Empty);
            Assert.That(bar.Controls.Count, Is.EqualTo(0));
            using (var repo = new BookmarkRepository())
                Assert.That(repo.GetAll(), Is.Empty);
        }

        [Test]
        public void HistoryPageShowsTheChosenDayNewestFirst()
        {
            using (var repo = new HistoryRepository())
            {
                // Empties the history, then adds one visit two days back through the base Insert,
                // which keeps the given time. The two visits added by address below appear as
                // today's visits.
                repo.DeleteAll();
                ((BaseRepository<BrowserHistory>)repo).Insert(new BrowserHistory { Url = "http://127.0.0.1/eski", VisitTime = DateTime.Today.AddDays(-2).AddHours(10) });
                repo.Insert("http://127.0.0.1/kitapara.php?ara=aramayap");
                // The pause gives the two visits different times, which fixes their newest-first
                // order.
                System.Threading.Thread.Sleep(20);
                repo.Insert("http://127.0.0.1/son");
            }
            Open();
            page.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "Geçmiş").PerformClick();
            var history = Application.OpenForms.OfType<HistoryPage>().Single();
            var list = Ui.Find<ListView>(history, "LstViewHistory");
            // Only today's visits are listed, newest first, and the seller search address is shown
            // in YellowGreen.
            Assert.That(list.Items.Cast<ListViewItem>().Select(i => i.Text), Is.EqualTo(new[] { "http://127.0.0.1/son", "http://127.0.0.1/kitapara.php?ara=aramayap" }));
            Assert.That(list.Items[1].BackColor, Is.EqualTo(Color.YellowGreen));
            list.Items[0].Selected = true;
            Ui.Field<ToolStripMenuItem>(history, "RightMenuItemCopy").PerformClick();
            Assert.That(Clipboard.GetText(), Is.EqualTo("http://127.0.0.1/son"));
            // Choosing another day lists only that day's visits.
            Ui.Find<DateTimePicker>(history).Value = DateTime.Today.AddDays(-2);
            Assert.That(list.Items.Cast<ListViewItem>().Select(i => i.Text), Is.EqualTo(new[] { "http://127.0.0.1/eski" }));
        }
    
        /// <summary>
        /// Codes count up from a random start between 40,000,000 and 90,000,000.
        /// </summary>
        private static int lastCode = new Random().Next(40000000, 90000000);
        private static string Code() => (++lastCode).ToString();
        private static string Nadir(string path) => "https://www.nadirkitap.com/" + path;

        /// <summary>
        /// Inserts a minimal book in the service and keeps the Id it was given.
        /// </summary>
        private static Book Store(string code, string shelf = "A", double price = 10, int quantity = 1, string name = "Kitap")
        {
            var book = new Book { NadirCode = code, Shelf = shelf, Price = price, Quantity = quantity, Name = name };
            book.Id = Ui.Await(BookService.Insert(book)).Id;
            return book;
        }

        /// <summary>
        /// Returns the one stored book with that Nadir code, or null when there is none.
        /// </summary>
        private static Book Stored(string code) => Ui.Await(BookService.GetByNadirCodes(new[] { code })).SingleOrDefault();

        [Test]
        public void SellerSearchPageSyncsPricesAndOpensMissingBooks()
        {
            string c1 = Code(), c2 = Code(), c3 = Code();
            Store(c1);
            Store(c2, price: 20, quantity: 2);
            Open();
            string Row(string code, string price, int quantity) => $"<li><a href=\"{Nadir("kitap-adi-kitap" + code)}\">K</a><div class=\"col-md-6 col-xs-12 no-padding text-right product-list-price\">{price} TL</div><div class=\"col-md-12 no-padding text-right hidden-xs\">Stok adedi: {quantity}</div></li>";
            // c1 differs from the page (15,50 TL and 3 copies against 10 and 1), c2 already
            // matches it, and c3 is not stored, so the notice counts one update.
            Show(Current, Nadir("kitapara.php?ara=aramayap&satici=70782"), "<ul class=\"product-list\">" + Row(c1, "15,50", 3) + Row(c2, "20,00", 2) + Row(c3, "5,00", 1) + "</ul>");
            Ui.WaitFor(() => Notified("1 kitap güncellendi"), "the notice");
            // The Turkish decimal comma is read, so 15,50 becomes 15.5.
            Assert.That((Stored(c1).Price, Stored(c1).Quantity), Is.EqualTo((15.5, 3)));
            Ui.WaitFor(() => Tabs.TabCount == 2, "the missing book's tab");
            var opened = (ChromeTab)Tabs.TabPages[1].Controls[0];
            // The tab loads in the background; its page can't be fetched here, so it is then handed over.
            WaitForAddress(opened, Nadir("kitap-adi-kitap" + c3));
            // The missing book's tab opens in the background and is marked to close once its page
            // is handled.
            Assert.That((Tabs.SelectedIndex, opened.CloseOnCompletion), Is.EqualTo((0, true)));
            // Handing the tab its product page imports c3 at 5 TL and closes the tab.
            Show(opened, Nadir("kitap-adi-kitap" + c3), Product(c3, "5,00", true));
            Ui.WaitFor(() => Tabs.TabCount == 1, "the imported book's tab to close");
            Assert.That(Stored(c3).Price, Is.EqualTo(5));
        }

        [Test]
        public void SellersListPageSyncsAndInjectsItsScripts()
        {
            string c1 = Code(), c2 = Code();
            Store(c1);
            Open();
            string Row(string code, int quantity, string shelf, string price) => $"<li><div class=\"col-md-2 text-left\">{code}<br>{quantity} adet<br>{shelf}</div><div class=\"col-md-3 clr-36 mbl-left mbl-margin-top20\">Fiyat<br>{price} TL</div></li>";
            // Each row gives the code, quantity, shelf and price of one of the seller's listings;
            // the first li is a heading.
            Show(Current, Nadir("banaozel_kitaplarim.php"), "<ul class=\"order-list mylist clear\"><li>Kitaplarım</li>" + Row(c1, 2, "B", "12,00") + Row(c2, 1, "C", "9,00") + "</ul>");
            Ui.WaitFor(() => Notified("1 kitap güncellendi"), "the notice");
            Assert.That((Stored(c1).Quantity, Stored(c1).Shelf, Stored(c1).Price), Is.EqualTo((2, "B", 12d)));
            Ui.WaitFor(() => Tabs.TabCount == 2, "the seller search page");
            // The unstored c2 makes the page open the seller's search in a new tab, from page 1.
            Assert.That(Ui.Find<TextBox>(Tabs.TabPages[1], "TxtBoxUrl").Text, Is.EqualTo(Nadir("kitapara.php?ara=aramayap&satici=70782&page=1")));
            var scripts = Current.Chrome.ExecutedScripts;
            // The plain list page gets the MultipleDeleteScript file, which posts
            // ButtonMultipleDelete_Clicked, and each fast-edit query gets its own script.
            Assert.That(scripts.Last(), Is.EqualTo(FileUtil.GetScriptFileContent("MultipleDeleteScript")).And.Contains("ButtonMultipleDelete_Clicked"));
            foreach (var (query, script) in new[] { ("hizli=raf", "FastUpdateShelfScript"), ("hizli=fiyat", "FastUpdatePriceScript"), ("envanter=liste", "FastUpdatePriceAndShelfScript") })
            {
                Show(Current, Nadir("banaozel_kitaplarim.php?" + query), "");
                Ui.WaitFor(() => scripts.Last() == FileUtil.GetScriptFileContent(script), script);
            }
        }

        /// <summary>
        /// Builds a product page holding the category in the nav bar, a photo link, the name,
        /// author and price, a label/value list and a description. The editable flag adds the
        /// "Bilgileri Düzenle" item, which the product-page test shows must be present before
        /// anything is stored.
        /// </summary>
        private static string Product(string code, string price, bool editable) =>
            $"<ul class=\"nav navbar-nav navbar-clra4\">Roman</ul><div class=\"section margin-top-20px\"><div class=\"row\"><div id=\"resimalan\"><a href=\"{WebUtil.ServiceUrl}photos/yok.jpg\"></a></div>"
            + "<div class=\"col-md-6 no-padding mbl-padding col-xs-12\"><h1 class=\"a18\">Eski Kitap</h1><p class=\"a14\"><a>Bir Yazar</a></p>"
            + $"<div class=\"col-md-12 no-padding\"><p class=\"col-md-9 col-xs-6 no-padding product-price\">{price} TL</p></div><div class=\"col-md-12  no-padding\"><ul class=\"msj-list col-md-6 col-xs-12 no-padding\">"
            + $"<li>Ürün Kodu</li><li>: {code}</li><li>Stokta</li><li>: 1 adet var</li><li>Yayınevi</li><li>: <a>Yayınevi A</a>, <a>1980</a></li><li>Durum</li><li>: İkinci El</li><li>Raf Kodu:</li><li>: R5</li>"
            + (editable ? "<li></li><li>Bilgileri Düzenle</li>" : "") + "</ul></div></div></div></div><div id=\"aciklama\">320 sayfa. 13,5x19,5 cm<br>Temiz.</div>";

        [Test]
        public void ProductPageInsertsOrUpdatesTheBook()
        {
            string code = Code(), twice = Code();
            Open();
            // Without the edit item the page is read, but nothing is stored.
            Show(Current, Nadir("eski-kitap-kitap" + code), Product(code, "45,00", false));
            Ui.Pump(500);
            Assert.That(Stored(code), Is.Null);
            Show(Current, Nadir("eski-kitap-kitap" + code), Product(code, "45,00", true));
            Ui.WaitFor(() => Notified("Kitap kaydedildi."), "the insert notice");
            var book = Stored(code);
            // Used comes from "İkinci El", Quantity from "1 adet var", Shelf from the "Raf Kodu"
            // row, and PublishYear from the second publisher link.
            Assert.That((book.Name, book.Author, book.Publisher, book.PublishYear, book.Price, book.Shelf, book.Used, book.Quantity), Is.EqualTo(("Eski Kitap", "Bir Yazar", "Yayınevi A", 1980, 45d, "R5", true, 1)));
            // The description "320 sayfa. 13,5x19,5 cm<br>Temiz." splits into PageCount 320, Size
            // 13,5x19,5 and the remaining text "Temiz.".
            Assert.That((book.PageCount, book.Size, book.Category, book.Description, book.Photos.Single().SourceUrl), Is.EqualTo(("320", "13,5x19,5", "Roman", "Temiz.", WebUtil.ServiceUrl + "photos/yok.jpg")));

            // The same page again changes nothing, so no update notice appears.
            Show(Current, Nadir("eski-kitap-kitap" + code), Product(code, "45,00", true));
            Ui.Pump(500);
            Assert.That(Notified("Kitap güncellendi."), Is.False);
            Show(Current, Nadir("eski-kitap-kitap" + code), Product(code, "50,00", true));
            Ui.WaitFor(() => Notified("Kitap güncellendi."), "the update notice");
            Assert.That(Stored(code).Price, Is.EqualTo(50));

            // Two stored books share one code, and the page reports them in a dialog and in
            // BookWarnings.txt.
            Store(twice, "X");
            Store(twice, "Y");
            Show(Current, Nadir("eski-kitap-kitap" + twice), Product(twice, "45,00", true));
            Ui.WaitFor(() => Dialogs.Any(d => d.StartsWith("2 adet kitap bulunduğu")), "the report");
            Assert.That(System.IO.File.ReadAllText("BookWarnings.txt"), Does.Contain("Nadir Kodu: " + twice));
        }

        [Test]
        public void SoldPageSavesOrdersOnceTheirBooksAreCurrent()
        {
            string order = Code(), c1 = Code(), c2 = Code();
            // One sold line: the date and time, the order link, the book link starting with its
            // code, the buyer, the price and the quantity.
            string Row(string code, string price, int quantity) => $"<li><div><div><span>13.12.2026<br>10:30<br><a href=\"banaozel_siparis.php?sipno={order}\">{order}</a></span></div><div><a href=\"{Nadir("kitap-kitap" + code)}\">{code} - Kitap</a></div><div>Alıcı</div><div><font>{price} TL</font></div><div><font>{quantity}</font></div></div></li>";
            string Sold() => "<ul class=\"order-list mylist\"><li>Satışlar</li>" + Row(c1, "15,50", 2) + Row(c2, "30,00", 1) + "</ul>";
            Store(c1);
            Open();
            Show(Current, Nadir("banaozel_sattiklarim.php?filtre=kargobekleyen"), Sold());
            Ui.WaitFor(() => Tabs.TabCount == 2, "the missing book's page");
            var opened = (ChromeTab)Tabs.TabPages[1].Controls[0];
            WaitForAddress(opened, Nadir("kitap-kitap" + c2));
            // c2 is not stored, so its page opens in a new tab and the order is not saved yet.
            Assert.That(Ui.Await(SaleService.GetList(Enums.SalePlatform.Nadir, new List<string> { order })), Is.Empty);

            Show(opened, Nadir("kitap-kitap" + c2), Product(c2, "30,00", true));
            Ui.WaitFor(() => Tabs.TabCount == 1, "the imported book's tab to close");
            // With both books stored, the same list saves the order.
            Show(Current, Nadir("banaozel_sattiklarim.php?filtre=kargobekleyen"), Sold());
            Ui.WaitFor(() => Notified("Satışlar kaydedildi"), "the new order");
            var created = new DateTime(2026, 12, 13, 10, 30, 0);
            var sale = Ui.Await(SaleService.GetList(Enums.SalePlatform.Nadir, new List<string> { order })).Single();
            // PaidPrice 61 = 15.50 × 2 + 30.00 × 1. The status comes from filtre=kargobekleyen and
            // the creation time from the row.
            Assert.That((sale.PaidPrice, sale.Status, sale.CreatedAt, sale.Items.Count), Is.EqualTo((61d, Enums.SaleStatus.CargoWaiting, created, 2)));
            // The tamamlanan filter changes only the status; the paid price and the creation time
            // stay.
            Show(Current, Nadir("banaozel_sattiklarim.php?filtre=tamamlanan"), Sold());
            Ui.WaitFor(() => Notified("Satışlar güncellendi"), "the changed order");
            sale = Ui.Await(SaleService.GetList(Enums.SalePlatform.Nadir, new List<string> { order })).Single();
            Assert.That((sale.Status, sale.PaidPrice, sale.CreatedAt), Is.EqualTo((Enums.SaleStatus.Completed, 61d, created)));
            Show(Current, Nadir("banaozel_sattiklarim.php?filtre=bilinmez"), Sold());
            // An unknown filter is reported in a dialog.
            Ui.WaitFor(() => Dialogs.Contains("Filtre: bilinmez"), "the filter error");
        }

        /// <summary>
        /// A list of deleted listings, each a code followed by a title.
        /// </summary>
        private static string Deleted(params string[] codes) => "<ul class=\"order-list mylist clear\">" + string.Concat(codes.Select(c => $"<li><div class=\"col-md-2 text-left bold\">{c}<br>Kitap</div></li>")) + "</ul>";

        [Test]
        public void DeletedPageRemovesItsBooksAndGoesOn()
        {
            string c1 = Code(), c2 = Code();
            Store(c1);
            Store(c2);
            Open();
            // Two of the three codes are stored, and the third, unknown code is not counted.
            Show(Current, Nadir("banaozel_kitaplarim_silinenler.php"), Deleted(c1, c2, Code()));
            Ui.WaitFor(() => Notified("2 kitap silindi."), "the count");
            Assert.That((Stored(c1), Stored(c2)), Is.EqualTo(((Book)null, (Book)null)));
            // With the page-switch box ticked, a page with nothing to delete moves on to the next
            // page number.
            page.ChckBoxSwitchPage.Checked = true;
            Show(Current, Nadir("banaozel_kitaplarim_silinenler.php?page=3"), Deleted(Code()));
            Ui.WaitFor(() => Notified("Hiç kitap silinmedi"), "the empty count");
            WaitForAddress(Current, Nadir("banaozel_kitaplarim_silinenler.php?page=4"));
        }

        [Test]
        public void ScriptMessagesUpdateShelfAndPrice()
        {
            string code = Code(), unknown = Code(), deleted = Code();
            Store(code);
            Store(deleted);
            Open();
            Show(Current, Nadir("banaozel_kitaplarim.php?hizli=raf"), "");
            // Each message sets its value once, and the same value sent again gives the "same"
            // notice; 62,50 is read as 62.5.
            foreach (var (message, value, notice) in new[] { ("ButtonFastUpdateShelf_Clicked", "B", "Kitap rafı güncellendi"), ("ButtonFastUpdateShelf_Clicked", "B", "Aynı raf"), ("ButtonFastUpdatePrice_Clicked", "62,50", "Kitap fiyatı güncellendi"), ("ButtonFastUpdatePrice_Clicked", "62,50", "Aynı fiyat") })
            {
                // The message is a list of the button name, the Nadir code and the new value, and
                // it arrives off the UI thread as a message from the engine would.
                Current.Chrome.PostMessage(new List<object> { message, code, value });
                Ui.WaitFor(() => Notified(notice), notice);
            }
            Assert.That((Stored(code).Shelf, Stored(code).Price), Is.EqualTo(("B", 62.5)));
            // A code that is not stored opens a search by product code in a new tab.
            Current.Chrome.PostMessage(new List<object> { "ButtonFastUpdatePrice_Clicked", unknown, "5,00" });
            Ui.WaitFor(() => Tabs.TabCount == 2, "the unknown book's page");
            Assert.That(Ui.Find<TextBox>(Tabs.TabPages[1], "TxtBoxUrl").Text, Does.EndWith("urunkodu=" + unknown));
            // The delete button opens the deleted-listings page in a third tab. Once handed its
            // list, that tab deletes the book and closes itself, which is given up to 15 seconds.
            Current.Chrome.PostMessage(new List<object> { "ButtonMultipleDelete_Clicked" });
            Ui.WaitFor(() => Tabs.TabCount == 3, "the deleted page");
            var helper = (ChromeTab)Tabs.TabPages[2].Controls[0];
            WaitForAddress(helper, Nadir("banaozel_kitaplarim_silinenler.php"));
            Show(helper, Nadir("banaozel_kitaplarim_silinenler.php"), Deleted(deleted));
            Ui.WaitFor(() => Notified("1 kitap silindi."), "the deleted book");
            Assert.That(Stored(deleted), Is.Null);
            Ui.WaitFor(() => Tabs.TabCount == 2, "the deleted page to close", 15000);
        }

        [Test]
        public void KitantikProductsTableStoresTheCodes()
        {
            string shelf = "K" + Code(), code = Code();
            // A book with no Nadir code on a shelf of its own, so the shelf finds only this book.
            Store(null, shelf, name: "Kitantik Kitabı");
            Open();
            // The table shows the code as the first two digits, a dash and the rest, after a #.
            Show(Current, "https://www.kitantik.com/store/products/list", "<table id=\"productTable\"><thead><tr><th id=\"_name\">Ad</th><th id=\"_sellerShelfCode\">Raf</th><th id=\"_price\">Fiyat</th></tr></thead>"
                + $"<tbody><tr><td><a>Kitantik Kitabı</a><div><span>#{code.Substring(0, 2)}-{code.Substring(2)}</span></div></td><td>{shelf}</td><td>10,00</td></tr></tbody></table>");
            // The code is stored without the # and the dash, and the result dialog reports the
            // code with the count 1.
            Ui.WaitFor(() => Dialogs.Contains("{\"" + code + "\":1}"), "the result");
            Assert.That(Ui.Await(BookService.GetListByShelf(shelf)).Single().KitantikCode, Is.EqualTo(code));
        }

        [Test]
        public void GoToBookByNadirCodeLoadsTheFirstResult()
        {
            string code = Code(), missing = Code();
            Open();
            string Search(string c) => Nadir("kitapara.php?ara=aramayap&satici=0&tip=urunkodu&urunkodu=" + c);
            // Opens the product-code search in a new tab; a result page with a book heading link
            // goes on to that book.
            page.GoToBookByNadirCode(code);
            Ui.WaitFor(() => Tabs.TabCount == 2, "the search tab");
            var tab = (ChromeTab)Tabs.TabPages[1].Controls[0];
            Show(tab, Search(code), $"<h4 class=\"break-work\"><a href=\"{Nadir("kitap-kitap" + code)}\">K</a></h4>");
            WaitForAddress(tab, Nadir("kitap-kitap" + code));
            // The empty result is reported, and this tab stays open without being marked to close.
            page.GoToBookByNadirCode(missing, true, true);
            Ui.WaitFor(() => Tabs.TabCount == 3, "the second search tab");
            tab = (ChromeTab)Tabs.TabPages[2].Controls[0];
            Show(tab, Search(missing), "Sonuç yok");
            Ui.WaitFor(() => Dialogs.Contains("Nadir Ürün Kodu: " + missing), "the report");
            Assert.That((tab.CloseOnCompletion, Tabs.TabCount), Is.EqualTo((false, 3)));

            // Two searches in the current tab: each result page is read for its own search only.
            page.GoToBookByNadirCode(code, false);
            Show(Current, Search(code), "Sonuç yok");
            page.GoToBookByNadirCode(missing, false);
            Show(Current, Search(missing), "Sonuç yok");
            Ui.WaitFor(() => Dialogs.Count(d => d == "Nadir Ürün Kodu: " + missing) == 2, "the second report");
            Ui.Pump(300);
            // The code's search page also showed no result, so the code is reported once, from its
            // own page, and not again when the other search's page loads.
            Assert.That(Dialogs.Count(d => d == "Nadir Ürün Kodu: " + code), Is.EqualTo(1));
        }

        [Test]
        public void SignedOutNadirPageLoadsTheLoginLink()
        {
            Open();
            // A signed-out Nadir page, with a profile button and a login link, makes the tab go to
            // the login link.
            Show(Current, Nadir("index.php"), "<div><span class=\"btn-profile\">Profil</span> <div><a href=\"uye_giris.php\">Giriş Yap</a> <a href=\"uye_ol.php\">Kayıt Ol</a></div></div>");
            WaitForAddress(Current, Nadir("uye_giris.php"));
        }
    }
}
