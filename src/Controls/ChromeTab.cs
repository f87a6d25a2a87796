/*
 * Hosts a Chromium browser inside a tab page, with its own address box, back, forward, refresh and
 * go buttons and a bookmark star, and scrapes pages from two bookstore sites to keep local book
 * and sale records in step. OnLoad wires the browser events. When a main frame finishes loading,
 * its source drives the tab title, then HandlePageSource, which sets the favicon and picks a
 * per-site handler from the host, path and query, and then a history entry. The site handlers
 * parse HTML with HtmlAgilityPack, call BookService or SaleService, and often open more tabs
 * through the parent ChromePage. Because of that, the control must sit in a TabPage on a
 * ChromePage form. The nested ContextMenuHandler relabels the right-click menu and adds link
 * items.
 */
using BookstoreApp.Models;
using BookstoreApp.Repositories;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using BookstoreApp.Views.Browser;
using CefSharp;
using CefSharp.WinForms;
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Cursors = System.Windows.Forms.Cursors;
using MessageBox = System.Windows.Forms.MessageBox;
using Timer = System.Windows.Forms.Timer;

namespace BookstoreApp.Controls
{
    public sealed partial class ChromeTab : UserControl
    {
        /// <summary>
        /// Created in the constructor and docked into MainPanel. Its events are attached only in
        /// OnLoad, which also starts the first navigation.
        /// </summary>
        public ChromiumWebBrowser Chrome;
        /// <summary>
        /// When true, UpdateBooksInNadirListPage still updates prices and quantities but does not
        /// open tabs for the books the service reports as missing.
        /// </summary>
        public bool IsNavigatingBooks = false;
        /// <summary>
        /// Read by Close(false): when true, the tab removes itself after
        /// DownloadBookInNadirDetailPage finishes. That method sets it back to false when inserting
        /// a book fails twice, so the tab stays open next to the error message.
        /// </summary>
        public bool CloseOnCompletion = false;
        /// <summary>
        /// The url is only written into the address box here. Nothing loads until OnLoad, which
        /// reads TxtBoxUrl.Text, so a null url leaves the box at its designer value.
        /// </summary>
        public ChromeTab(string url = null)
        {
            InitializeComponent();

            // The browser is built in code and not in the designer. Dock Fill makes it fill
            // MainPanel, which is anchored on all four sides, so the page resizes with the tab.
            Chrome = new ChromiumWebBrowser();
            Chrome.Dock = DockStyle.Fill;
            Chrome.JsDialogHandler = new JsDialogHandler();
            if (url != null)
                TxtBoxUrl.Text = url;

            MainPanel.Controls.Add(Chrome);
        }

        /// <summary>
        /// Runs once the control is shown in its form, so ParentForm is available here for the menu
        /// handler.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Handlers are attached before the first load below, so the events of the first page
            // are not missed.
            Chrome.AddressChanged += Chrome_AddressChanged;
            Chrome.LoadingStateChanged += Chrome_LoadingStateChanged;
            Chrome.FrameLoadEnd += Chrome_FrameLoadEnd;
            Chrome.JavascriptMessageReceived += Chrome_JavascriptMessageReceived;

            // This is the browser's own LoadUrl and not this class's LoadUrl, so the initial text
            // is loaded as it is, without the search fallback used for typed text.
            Chrome.LoadUrl(TxtBoxUrl.Text);
            // ParentForm must be a ChromePage; a form of another type makes this cast throw.
            Chrome.MenuHandler = new ContextMenuHandler((ChromePage)ParentForm);
        }

        /// <summary>
        /// Only changes the text shown in the address box and does not navigate. It may be called
        /// from browser threads, so the change is marshalled to the UI thread.
        /// </summary>
        public void SetUrl(string url)
        {
            this.InvokeOnUiThreadIfRequired(() => TxtBoxUrl.Text = url);
        }

        /// <summary>
        /// Fires for every frame. Only a main frame that ended with HTTP 200 gets a title, site
        /// handling and a history entry, so pages that end in errors leave the tab as it was.
        /// </summary>
        private async void Chrome_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.Frame.IsMain)
            {
                if (e.HttpStatusCode == 200)
                {
                    var currentUri = new Uri(e.Frame.Url);
                    // The source is read from the frame and not from the address, so the handlers
                    // parse exactly the DOM that was rendered.
                    string pageContent = await e.Frame.GetSourceAsync();

                    this.InvokeOnUiThreadIfRequired(() =>
                    {
                        // Parent is the TabPage hosting this control. Its caption is the page
                        // title cut to 40 characters at a word boundary (see RemoveFromString),
                        // padded with one space on each side.
                        Parent.Text = " " + GetTitleOfPage(pageContent, 40) + " ";
                        TxtBoxUrl.Cursor = Cursors.Default;
                    });

                    // The history entry below is written only after the favicon step and the
                    // synchronous part of the site handler have finished.
                    await HandlePageSource(currentUri, pageContent);

                    //add history
                    using (var repository = new HistoryRepository())
                        repository.Insert(currentUri.AbsoluteUri);
                }
            }
        }

        /// <summary>
        /// Sets the tab icon, then sends the page to the site-specific handler. An icon link found
        /// in the page is preferred; otherwise /favicon.ico on the same host is used. Only
        /// protocol-relative and root-relative links are made absolute.
        /// </summary>
        public async Task HandlePageSource(Uri uri, string source)
        {
            // The form's TabPagesImageList is shared by all of its tabs and keyed by icon URL, so
            // each icon URL is downloaded only once per form.
            var parentForm = ((ChromePage)ParentForm);

            //set tab's favicon
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(source);
            // The rel values must match exactly, so a "shortcut icon" link is preferred and an
            // "icon" link is used only when none exists.
            var faviconNode = doc.DocumentNode.SelectSingleNode("//link[@rel='shortcut icon']");
            if (faviconNode == null)
                faviconNode = doc.DocumentNode.SelectSingleNode("//link[@rel='icon']");

            string faviconUrl;
            if (faviconNode == null)
            {
                faviconUrl = uri.Scheme + "://" + uri.Host + "/favicon.ico";
            }
            else
            {
                faviconUrl = faviconNode.GetAttributeValue("href", "");
                if (faviconUrl.StartsWith("//"))
                    faviconUrl = uri.Scheme + ":" + faviconUrl;
                else if (faviconUrl.StartsWith("/"))
                    faviconUrl = uri.Scheme + "://" + uri.Host + faviconUrl;
            }

            // Only a URL missing from the shared image list is fetched. After a download that
            // failed with a WebException, the key stays missing and is tried again on the next
            // load.
            if (!parentForm.TabPagesImageList.Images.ContainsKey(faviconUrl))
            {
                using (var client = new WebClient())
                {
                    try
                    {
                        var data = await client.DownloadDataTaskAsync(faviconUrl);

                        // Responses of two bytes or fewer are not turned into an image, so the key
                        // is not added for them.
                        if (data.Length > 2)
                        {
                            var image = Image.FromStream(new MemoryStream(data));
                            parentForm.TabPagesImageList.Images.Add(faviconUrl, image);
                        }
                    }
                    catch (WebException) { }
                }
            }
            // The key is set even when no image was stored under it, in which case the tab shows
            // no icon. GetParentControl is used to reach the enclosing TabPage.
            this.InvokeOnUiThreadIfRequired(() => ControlUtil.GetParentControl<TabPage>(this).ImageKey = faviconUrl);


            // The host is compared exactly, so the same site reached through a different host name
            // gets no scraping.
            if (uri.Host == "www.nadirkitap.com")
            {
                HandleNadir(uri, source);
            }
            else if (uri.Host == "www.kitantik.com")
            {
                HandleKitantik(uri, source);
            }
        }

        /// <summary>
        /// Checks are tried in order, and the logged-out check comes first and returns, so no other
        /// handler runs on a logged-out page. Exceptions thrown while this method runs are shown in
        /// a message box titled "Hata" and do not reach FrameLoadEnd.
        /// </summary>
        private void HandleNadir(Uri uri, string source)
        {
            //handle login
            try
            {
                // A page counts as logged out when its source contains both the "Giriş Yap" and
                // "Kayıt Ol" link texts. The order list page is left out of this check and goes on
                // to the path dispatch below.
                if (uri.LocalPath != "/banaozel_siparislerim.php" && source.Contains("Giriş Yap") && source.Contains("Kayıt Ol"))
                {
                    HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                    doc.LoadHtml(source);
                    var node1 = doc.DocumentNode.SelectSingleNode("//span[contains(@class, 'btn-profile')]");
                    if (node1 == null)
                    {
                        // Shown when the profile span this logic relies on is missing from the
                        // page.
                        ControlUtil.DisplayWarningMessage("", "Nadir kaynak kodu değişmiş. Lütfen geliştiriciye bildirin.");
                        return;
                    }

                    // Takes the node two siblings after the profile span. HtmlAgilityPack keeps
                    // whitespace text nodes as siblings, so one step would usually land on
                    // whitespace.
                    var node2 = node1.NextSibling.NextSibling;

                    if (node2.InnerText.Contains("Giriş Yap"))
                    {
                        var link = node2.Descendants("a").Single(n => n.InnerText == "Giriş Yap").GetAttributeValue("href", "");
                        if (!link.Contains("http") && !link.Contains("www"))
                            link = uri.Scheme + "://" + uri.Host + "/" + link;
                        // Goes through this class's LoadUrl, which loads an absolute http or https
                        // link directly.
                        LoadUrl(link);
                    }
                    else
                    {
                        // The block is there but has no login link, so the user is only asked to
                        // log in.
                        ControlUtil.DisplayWarningMessage("", "Nadir'e giriş yapınız.");
                    }
                    return;
                }
                // Missing keys read as null, so comparisons like query["hizli"] == "raf" are
                // simply false when the key is absent.
                var query = HttpUtility.ParseQueryString(uri.Query);
                // The search results page is synced only when it is filtered to this shop's seller
                // id, so other sellers' listings are never written to local records.
                if (uri.LocalPath == "/kitapara.php" && query["ara"] == "aramayap")
                {
                    if (query["satici"] == Program.NadirShopId)
                    {
                        UpdateBooksInNadirListPage(source);
                    }
                }
                else if (uri.LocalPath == "/banaozel_kitapekle.php")
                {
                    // After a book is added, the page URL carries "islem=kitapekleme" and the new
                    // code in "sonkitap", and the app then jumps to that book.
                    if (query.Count > 0)
                    {
                        var nadirCode = query["sonkitap"];
                        if (query["islem"] == "kitapekleme" && nadirCode != null)
                        {
                            ((ChromePage)ParentForm).GoToBookByNadirCode(nadirCode, false, false);
                        }
                    }
                }
                else if (uri.LocalPath == "/banaozel_kitaplarim.php")
                {
                    // "hizli" is checked before "envanter". Each mode injects a script file read
                    // by name, and only the plain listing, matching none of them, also syncs the
                    // books on that page.
                    if (query["hizli"] == "raf")
                    {
                        var script = FileUtil.GetScriptFileContent("FastUpdateShelfScript.js");
                        Chrome.ExecuteScriptAsync(script);
                    }
                    else if (query["hizli"] == "fiyat")
                    {
                        var script = FileUtil.GetScriptFileContent("FastUpdatePriceScript.js");
                        Chrome.ExecuteScriptAsync(script);
                    }
                    else if (query["envanter"] == "liste")
                    {
                        var script = FileUtil.GetScriptFileContent("FastUpdatePriceAndShelfScript.js");
                        Chrome.ExecuteScriptAsync(script);
                    }
                    else
                    {
                        var script = FileUtil.GetScriptFileContent("MultipleDeleteScript.js");
                        Chrome.ExecuteScriptAsync(script);
                        // Defaults to "1" so UpdateBooksInNadirMyBooksPage can open the search
                        // page with the same page number when books are missing.
                        string pageNumber = query["page"] ?? "1";
                        UpdateBooksInNadirMyBooksPage(source, pageNumber);
                    }
                }
                else if (uri.LocalPath == "/banaozel_sattiklarim.php")
                {
                    // A missing "filtre" reads as null, which SaveSolds maps to the cargo-waiting
                    // status.
                    var filterStr = query["filtre"];

                    SaveSolds(source, filterStr);
                }
                else if (uri.LocalPath == "/banaozel_kitaplarim_silinenler.php")
                {
                    RemoveDeletedBooks(source, uri, query["page"]);
                }
                else if (uri.Query == "" && uri.Segments.Length == 2)
                {
                    // A product page has no query and a single path segment after "/". The text
                    // after the last '-' picks the form: "eski-roman-kitap123.html" gives
                    // "kitap123.html", which starts with "kitap" and is saved as a Book.
                    var path = uri.Segments[1];
                    // Returning early matters: "ara.html" would otherwise match no prefix and show
                    // the "not found" message box.
                    if (path == "kitap-ara.html")
                        return;

                    var index = path.LastIndexOf('-');
                    // index > 0 requires a '-' after the first character. Segments without one are
                    // ignored silently.
                    if (index > 0)
                    {
                        var id = path.Substring(index + 1);
                        if (id.StartsWith("kitap"))
                        {
                            DownloadBookInNadirDetailPage(source, ProductForm.Book);
                        }
                        else if (id.StartsWith("dergi"))
                        {
                            DownloadBookInNadirDetailPage(source, ProductForm.Magazine);
                        }
                        else if (id.StartsWith("efemera"))
                        {
                            DownloadBookInNadirDetailPage(source, ProductForm.Ephemera);
                        }
                        else if (!id.StartsWith("sahaf"))
                        {
                            MessageBox.Show("Ürün türü bulunamadı!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Hata");
            }
        }

        /// <summary>
        /// Reads the shop's product list, updates prices and quantities in one service call, then
        /// opens a tab for each book the service reports as missing.
        /// </summary>
        private async void UpdateBooksInNadirListPage(string pageContent)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var node1 = doc.DocumentNode.SelectSingleNode("//ul[@class='product-list']");
            if (node1 == null)
                return;

            var links = new List<string>();
            var books = new List<Book>();

            // Items are read bottom-up, so books are sent, and missing ones opened, in the reverse
            // of their page order.
            foreach (var node2 in node1.SelectNodes(".//li").Reverse())
            {
                Book book = new Book();
                var aNode = node2.SelectSingleNode(".//a[@href]");
                if (aNode != null)
                {
                    var href = aNode.GetAttributeValue("href", "");
                    int lastIndex = href.LastIndexOf('-');
                    if (lastIndex >= 0)
                    {
                        // The code is the first run of digits after the last '-': a link ending in
                        // "roman-kitap12345.html" gives "12345".
                        string idStr = Regex.Match(href.Substring(lastIndex + 1), @"\d+").Value;
                        book.NadirCode = idStr;

                        //price
                        var node3 = node2.SelectSingleNode(".//div[@class='col-md-6 col-xs-12 no-padding text-right product-list-price']");
                        if (node3 != null)
                        {
                            // "TL" is stripped before conversion, so only the number is passed to
                            // ConvertUtil.CurrencyToDouble.
                            var priceStr = node3.InnerText.Replace("TL", "").Trim();
                            book.Price = ConvertUtil.CurrencyToDouble(priceStr);

                            // Defaults to 1 and is replaced only when a "Stok adedi" row exists.
                            // An unparsable count also falls back to 1.
                            book.Quantity = 1;
                            var node4List = node2.SelectNodes(".//div[@class='col-md-12 no-padding text-right hidden-xs']");
                            if (node4List != null)
                            {
                                // At most one row may mention "Stok adedi"; two such rows make
                                // SingleOrDefault throw.
                                var stockNode = node4List.SingleOrDefault(n => n.InnerText.Contains("Stok adedi"));
                                if (stockNode != null)
                                {
                                    var quantityStr = Regex.Match(stockNode.InnerText, @"\d+").Value;
                                    book.Quantity = ConvertUtil.ToIntOrDefault(quantityStr, 1);
                                }
                            }


                            // Items without a price div are skipped entirely. links and books are
                            // filled together, so books[i] belongs to links[i], which the
                            // missing-book loop relies on.
                            links.Add(href);
                            books.Add(book);
                        }
                    }
                }
            }

            // Content maps each NadirCode to a state. 1 counts as updated, -1 marks the book as
            // absent locally, and any other value is ignored.
            var response = await BookService.UpdateAllPriceAndQuantity2(books);
            if (response.State == ResponseState.Success)
            {
                int updatedCount = 0;
                List<int> indices = new List<int>();
                for (int i = 0, size = books.Count; i < size; i++)
                {
                    var nadirCode = books[i].NadirCode;
                    var state = response.Content[nadirCode];
                    if (state == 1)
                        updatedCount++;
                    else if (state == -1)
                        indices.Add(i);
                }

                if (updatedCount > 0)
                {
                    this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, updatedCount + " kitap güncellendi", false));
                }

                var missingCount = indices.Count;
                // Opening a tab for each missing book loads its detail page, where
                // DownloadBookInNadirDetailPage saves it into the database.
                if (missingCount > 0 && !IsNavigatingBooks)
                {
                    var startingTime = DateTime.Now;
                    var page = (ChromePage)ParentForm;
                    // The form's status label shows the start time and progress. With 3 missing
                    // books it reads 0/3, then 1/3, 2/3 and 3/3, and the last one also shows the
                    // finish time.
                    SetBookListPageStatusCount(page, startingTime, 0, missingCount);
                    int counter = 1;
                    foreach (var index in indices)
                    {
                        page.CreateNewTab(links[index], false, true);

                        SetBookListPageStatusCount(page, startingTime, counter, missingCount);

                        counter++;
                        // Waits one second between opening tabs.
                        Thread.Sleep(1000);
                    }
                }
            }
            else
            {
                // Any state other than Success shows one error, and no tabs are opened.
                ControlUtil.DisplayErrorMessage("Hata", "Kitapların bir veya birkaçı güncellenemedi!");
            }
        }

        private void OpenBooksIfUncreatedInNadirListPage(string pageContent)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var node1 = doc.DocumentNode.SelectSingleNode("//ul[@class='product-list']");
            if (node1 == null)
            {
                ControlUtil.DisplayErrorMessage("Kitaplarda Gezinme Hatası", "ul Product List bulunamadı!");
                return;
            }

            var page = (ChromePage)ParentForm;

            var random = new Random();
            foreach (var node2 in node1.SelectNodes("li").Reverse())
            {
                var href = node2.SelectSingleNode(".//a[@href]").GetAttributeValue("href", "");
                var index = href.LastIndexOf('-');
                if (index >= 0)
                {
                    string nadirCode = Regex.Match(href.Substring(index + 1), @"\d+").Value;
                    var chromeTab = page.CreateNewTab(href, false, false);

                    Thread.Sleep((30 + random.Next(10)) * 1000);
                    this.InvokeOnUiThreadIfRequired(() =>
                    {
                        var tabPage = ControlUtil.GetParentControl<TabPage>(chromeTab);
                        var tabControl = ControlUtil.GetParentControl<TabControl>(tabPage);
                        tabControl.Controls.Remove(tabPage);
                    });
                }
            }
        }

        /// <summary>
        /// Syncs price, quantity and shelf from the user's own book list. If any book is unknown
        /// locally, it opens the matching page of the shop search, whose handler then opens each
        /// missing book.
        /// </summary>
        private async void UpdateBooksInNadirMyBooksPage(string pageContent, string pageNumber)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            HtmlAgilityPack.HtmlNode node1 = doc.DocumentNode.SelectSingleNode("//ul[@class='order-list mylist clear']");
            if (node1 == null)
                return;

            var books = new List<Book>();
            // The first li of the list is skipped and not read as a book.
            foreach (var node2 in node1.SelectNodes(".//li").Skip(1))
            {
                Book book = new Book() { Quantity = 1 };
                var bNode = node2.SelectSingleNode(".//div[@class='col-md-2 text-left']");
                if (bNode != null)
                {
                    // The code column holds up to three text nodes, and the first is always the
                    // code. With two, the second is a quantity if it contains "adet", otherwise a
                    // shelf. With three, they are code, quantity and shelf, so "123", "2 adet",
                    // "A5" gives quantity 2 and shelf "A5".
                    var descendants = bNode.Descendants("#text");
                    book.NadirCode = descendants.ElementAt(0).InnerText;
                    var descendantsCount = descendants.Count();
                    if (descendantsCount == 2)
                    {
                        if (descendants.ElementAt(1).InnerText.Contains("adet"))
                        {
                            var quantityStr = Regex.Match(descendants.ElementAt(1).InnerText, @"\d+").Value;
                            book.Quantity = ConvertUtil.ToIntOrDefault(quantityStr, 1);
                        }
                        else
                        {
                            book.Shelf = descendants.ElementAt(1).InnerText;
                        }
                    }
                    else if (descendantsCount == 3)
                    {
                        var quantityStr = Regex.Match(descendants.ElementAt(1).InnerText, @"\d+").Value;
                        book.Quantity = ConvertUtil.ToIntOrDefault(quantityStr, 1);
                        book.Shelf = descendants.ElementAt(2).InnerText;
                    }

                    var priceDescendants = node2.SelectSingleNode(".//div[@class='col-md-3 clr-36 mbl-left mbl-margin-top20']").Descendants("#text");
                    // The price is the second text node of the price column, with letters removed
                    // before conversion.
                    book.Price = ConvertUtil.CurrencyToDouble(priceDescendants.ElementAt(1).InnerText.RemoveLetters());

                    books.Add(book);
                }
            }

            // Uses the same state convention as the list page: 1 counts as updated and -1 counts
            // as missing.
            var response = await BookService.UpdateAllPriceAndQuantityAndShelf2(books);
            if (response.State == ResponseState.Success)
            {
                int updatedCount = 0;
                List<int> indices = new List<int>();
                for (int i = 0, size = books.Count; i < size; i++)
                {
                    var nadirCode = books[i].NadirCode;
                    var state = response.Content[nadirCode];
                    if (state == 1)
                        updatedCount++;
                    else if (state == -1)
                        indices.Add(i);
                }

                if (updatedCount > 0)
                {
                    this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, updatedCount + " kitap güncellendi", false));
                }

                var missingCount = indices.Count;
                // A single tab is opened for the whole page and not one tab per book: with
                // pageNumber "3", the shop search page 3 is opened, and its handler opens the
                // missing detail pages.
                if (missingCount > 0)
                {
                    //add missing books
                    var url = $"https://www.nadirkitap.com/kitapara.php?ara=aramayap&satici={Program.NadirShopId}&page={pageNumber}";
                    ((ChromePage)ParentForm).CreateNewTab(url, false, true);
                }
            }
            else
            {
                ControlUtil.DisplayErrorMessage("Hata", "Kitapların bir veya birkaçı güncellenemedi!");
            }
        }

        /// <summary>
        /// Builds a Book from a product page, looks it up remotely by code, then inserts, updates
        /// or reports it. The tab closes only on paths that reach the final Close(false), so the
        /// early returns leave it open.
        /// </summary>
        private async void DownloadBookInNadirDetailPage(string pageContent, ProductForm productForm)
        {
            Book book = new Book() { ProductForm = productForm };
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            //book info
            HtmlAgilityPack.HtmlNode node1 = doc.DocumentNode.SelectSingleNode("//div[@class='section margin-top-20px']");
            if (node1 == null)
                return;
            HtmlAgilityPack.HtmlNode node2 = node1.SelectSingleNode(".//div[@class='row']");
            if (node2 == null)
                return;
            //book photos
            var bookPhotosNode = node2.SelectSingleNode(".//div[@id='resimalan']");
            // Every photo anchor's href is used as both the source URL and the URL, with the web
            // as source.
            var bookPhotos = bookPhotosNode.SelectNodes(".//a");
            if (bookPhotos != null)
            {
                foreach (var bookPhoto in bookPhotos)
                {
                    var href = bookPhoto.GetAttributeValue("href", "");
                    book.Photos.Add(new Photo()
                    {
                        SourceUrl = href,
                        Url = href,
                        Source = MediaSource.Web,
                    });
                }
            }
            //form
            HtmlAgilityPack.HtmlNode node3 = node2.SelectSingleNode(".//div[@class='col-md-6 no-padding mbl-padding col-xs-12']");
            //title
            book.Name = HttpUtility.HtmlDecode(node3.SelectSingleNode(".//h1[@class='a18']").InnerText.Trim());
            // The author link is optional, so Author stays unset when the paragraph has no anchor.
            HtmlAgilityPack.HtmlNode node3a = node3.SelectSingleNode(".//p[@class='a14']").SelectSingleNode(".//a");
            if (node3a != null)
            {
                book.Author = HttpUtility.HtmlDecode(node3a.InnerText.Trim());
            }
            //price
            var priceStr = node3.SelectNodes(".//div[@class='col-md-12 no-padding']")[0].SelectSingleNode(".//p[@class='col-md-9 col-xs-6 no-padding product-price']").InnerText.Replace("TL", "").Trim();
            book.Price = ConvertUtil.CurrencyToDouble(priceStr);

            //get products
            bool isFormLoaded = false;
            // Detail rows come as li pairs, a label and then a value, so the loop moves two at a
            // time and reads l[i + 1] as the value.
            var l = node3.SelectSingleNode(".//div[@class='col-md-12  no-padding']").SelectNodes(".//ul[@class='msj-list col-md-6 col-xs-12 no-padding']").Descendants("li").ToList();
            int length = l.Count;
            for (int i = 0; i < length; i += 2)
            {
                var key = l[i].InnerText.Trim();
                // Colons and spaces are trimmed from both ends of the value. The stock value ": 3
                // adet var" becomes "3 adet var", then "3 " after the replace, then 3.
                var val = l[i + 1].InnerText.Trim(new char[] { ':', ' ' });
                val = HttpUtility.HtmlDecode(val);
                switch (key)
                {
                    case "Stokta":
                        book.Quantity = ConvertUtil.ToIntOrDefault(val.Replace("adet var", "").TrimEnd());
                        break;
                    case "Ürün Kodu":
                        book.NadirCode = HttpUtility.HtmlDecode(val).TrimEnd();
                        break;
                    case "ISBN NO":
                        book.Barcode = val;
                        break;
                    case "Yayınevi":
                        // For the publisher row, one anchor is the year when the value starts with
                        // a comma (", 1985" gives 1985), and otherwise it is the publisher. Two
                        // anchors are publisher then year. More than two shows an error and stops
                        // without saving or closing the tab.
                        var nodes = l[i + 1].SelectNodes("a");
                        if (nodes != null && nodes.Count > 0)
                        {
                            if (nodes.Count == 1)
                            {
                                if (val.StartsWith(","))
                                {
                                    book.PublishYear = ConvertUtil.ToIntOrDefault(nodes[0].InnerText.Trim());
                                }
                                else
                                {
                                    book.Publisher = HttpUtility.HtmlDecode(nodes[0].InnerText);
                                }
                            }
                            else if (nodes.Count == 2)
                            {
                                book.Publisher = HttpUtility.HtmlDecode(nodes[0].InnerText);
                                book.PublishYear = ConvertUtil.ToIntOrDefault(nodes[1].InnerText.Trim());
                            }
                            else
                            {
                                ControlUtil.DisplayErrorMessage("Yayınevi Hatası", "Node sayısı: " + nodes.Count);
                                return;
                            }
                        }
                        break;
                    case "Dili":
                        book.Language = val.Replace(" - ", " ");
                        break;
                    case "Kondisyon":
                        book.Condition = val;
                        break;
                    case "Durum":
                        // Used is true only for the exact value "İkinci El"; any other condition
                        // text gives false.
                        book.Used = val == "İkinci El";
                        break;
                    // This label is matched with its trailing colon, because the key is trimmed
                    // only of whitespace.
                    case "Raf Kodu:":
                        book.Shelf = val;
                        break;
                    case "Hazırlayan":
                        book.Editor = val;
                        break;
                    case "Cildi":
                        book.Binding = val;
                        break;
                    case "Özellik":
                        // Tags are appended in a fixed order, so a book with all three features
                        // reads "[Güzel Ciltli][Birinci Baskı][İmzalı]".
                        if (val.Contains("Güzel Ciltli"))
                            book.Feature += "[Güzel Ciltli]";
                        if (val.Contains("Birinci Baskı"))
                            book.Feature += "[Birinci Baskı]";
                        if (val.Contains("İmzalı"))
                            book.Feature += "[İmzalı]";
                        break;
                    case "Çeviren":
                        book.Translator = val;
                        break;
                    case "Yayın Yeri":
                        book.PublishPlace = val;
                        break;
                    // isFormLoaded turns true only when an unmatched row's value is exactly
                    // "Bilgileri Düzenle". Without it the method returns before any lookup or
                    // save, and the tab stays open.
                    default:
                        if (val == "Bilgileri Düzenle")
                            isFormLoaded = true;
                        break;
                }
            }
            if (!isFormLoaded)
                return;

            var node3b = doc.DocumentNode.SelectSingleNode("//ul[@class='nav navbar-nav navbar-clra4']");
            // Category is the decoded text of the whole navigation bar.
            book.Category = HttpUtility.HtmlDecode(node3b.InnerText);
            // The first description part holds the page count and size. "320 sayfa. 13x19 cm" has
            // " sayfa." at index 3, so PageCount is "320" and Size is the text from index 10 with
            // "cm" removed and trimmed, which is "13x19".
            var descriptionParts = doc.DocumentNode.SelectSingleNode("//div[@id='aciklama']").InnerHtml.Split(new string[] { "<br>" }, StringSplitOptions.None);
            var pageIndx = descriptionParts[0].IndexOf(" sayfa.");
            if (pageIndx > 0)
            {
                book.PageCount = descriptionParts[0].Remove(pageIndx);
                book.Size = descriptionParts[0].Substring(pageIndx + 7).Replace("cm", "").Trim();
            }
            // The remaining parts are joined without separators. A part with bare "\n" and no CRLF
            // has its line breaks converted to Environment.NewLine.
            for (int i = 1; i < descriptionParts.Length; i++)
            {
                if (descriptionParts[i].Contains("\n") && !descriptionParts[i].Contains(Environment.NewLine))
                {
                    book.Description += descriptionParts[i].Replace("\n", Environment.NewLine);
                }
                else
                {
                    book.Description += descriptionParts[i];
                }
            }

            //search for book
            Console.WriteLine("Kitap: " + ConvertUtil.ToJson(book));
            // Looks the book up remotely by its code. The result count picks the branch below:
            // none, one, or several.
            List<Book> response = await SearchUtil.GetByNadirCodeFromRemoteDb(book);

            // NadirCode must be numeric here, because Convert.ToInt64 throws on other text.
            long bookNadirCode = Convert.ToInt64(book.NadirCode);
            // Only used, in-stock items whose ProductForm has numeric value 0 and whose code is
            // below the fixed threshold qualify. When such a book is missing from the database, it
            // is reported instead of inserted.
            var canBeUnique = bookNadirCode < 31245629 && book.Used && book.ProductForm == 0 && book.Quantity > 0;
            if (response.Count == 0)
            {
                if (canBeUnique)
                {
                    var errorMessage = "Veritabanında olması gerekiyor ama bulunamadı!\nNadir Kodu: " + book.NadirCode;
                    // Appends the warning with the current address to BookWarnings.txt, then shows
                    // the same text.
                    this.ReportToTxt(Chrome.Address, errorMessage);
                    ControlUtil.DisplayErrorMessage("Sorun Var", errorMessage);
                }
                else
                {
                    // Each photo gets a new GUID name that keeps the extension of its source URL,
                    // so "x.jpg" becomes "<guid>.jpg".
                    foreach (var photo in book.Photos)
                        photo.Name = Guid.NewGuid() + Path.GetExtension(photo.SourceUrl);

                    // The display label is looked up in ProductFormStr by the enum's integer
                    // value.
                    var productFormStr = ProductFormStr[(int)book.ProductForm];
                    var createResponse = await BookService.Insert(book);
                    if (createResponse.State == ResponseState.Success)
                    {
                        this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, productFormStr + " kaydedildi."));
                        book.Id = createResponse.Id;
                    }
                    else
                    {
                        // One retry after three seconds. If both attempts fail, CloseOnCompletion
                        // is cleared, so the Close(false) at the end leaves the tab open with the
                        // error.
                        await Task.Delay(3000);
                        var recreateResponse = await BookService.Insert(book);
                        if (recreateResponse.State == ResponseState.Success)
                        {
                            this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, productFormStr + " kaydedildi."));
                            book.Id = recreateResponse.Id;
                        }
                        else
                        {
                            CloseOnCompletion = false;
                            ControlUtil.DisplayErrorMessage("Hata", productFormStr + " kaydedilemedi!");
                        }
                    }
                }
            }
            else if (response.Count == 1)
            {
                var bookInDb = response[0];
                //Eğer güncelleme gerekiyorsa (stok adedi, fiyat, başlık, kategori vs.)
                await SaveUpdatedBook(book, bookInDb);
            }
            else
            {
                // With several matches, the only candidates are records on the same shelf that
                // have no NadirCode yet. Exactly one such record is updated; any other count is
                // written to the warnings file and shown.
                var updatableBooks = response.Where(b => b.Shelf == book.Shelf && string.IsNullOrEmpty(b.NadirCode)).ToList();
                if (updatableBooks.Count == 1)
                {
                    await SaveUpdatedBook(book, updatableBooks[0]);
                }
                else
                {
                    var message = $"{response.Count} adet kitap bulunduğu için hangisi olduğu tespit edilip sistemimizde stok kodu güncellenerek Nadir sayfası yenilenmeli\nNadir Kodu: " + bookNadirCode;
                    ReportToTxt(Chrome.Address, message);
                    MessageBox.Show(message, "Birden Fazla Kitap Bulundu");
                }
            }

            // Closes the tab only when CloseOnCompletion is set, so a tab opened just for syncing
            // can close itself after this pass.
            Close(false);
        }

        /// <summary>
        /// Writes the scraped book over the stored one when Book.Equals says they differ.
        /// UpdatedTime is stamped before the comparison. Any exception is shown in full in a
        /// message box.
        /// </summary>
        private async Task SaveUpdatedBook(Book book, Book bookInDb)
        {
            try
            {
                Console.WriteLine("Db Kitap: " + ConvertUtil.ToJson(bookInDb));
                book.UpdatedTime = DateTime.Now;
                if (book.Equals(bookInDb))
                    return;

                // Takes the stored Id so the update targets the existing record and no new one is
                // created.
                book.Id = bookInDb.Id;
                foreach (var photo in book.Photos)
                {
                    photo.Name = Guid.NewGuid() + Path.GetExtension(photo.SourceUrl);
                }
                var response = await BookService.Update(book, false);
                if (response.State == ResponseState.Success)
                    this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Kitap güncellendi."));
                else
                    ControlUtil.DisplayErrorMessage("Kitap Güncelleme Hatası", "Kitap güncellenirken bir sorun oluştu.");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void OpenBookDetailPageInNadirBookAddPage(string pageContent)
        {
            FileUtil.AddLog("OpenBookDetailPageInNadirBookAddPage 1", true);
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var documentNode = doc.DocumentNode;
            FileUtil.AddLog("OpenBookDetailPageInNadirBookAddPage 2", true);
            var node1 = documentNode.SelectSingleNode("//div[@class='col-md-9 margin-top5 no-padding']");
            if (node1 == null)
                return;
            FileUtil.AddLog("OpenBookDetailPageInNadirBookAddPage 3", true);
            var node2 = node1.Descendants("div").FirstOrDefault();
            if (node2 == null)
                return;
            FileUtil.AddLog("OpenBookDetailPageInNadirBookAddPage 4", true);
            var value = node2.InnerText;
            if (value.StartsWith("Kitap Kodu:"))
            {
                FileUtil.AddLog("OpenBookDetailPageInNadirBookAddPage 5 " + value, true);
                var nadirCode = new string(value.Where(char.IsDigit).ToArray());
                FileUtil.AddLog("Nadir Code: " + nadirCode, true);
                ((ChromePage)ParentForm).GoToBookByNadirCode(nadirCode, true, true);
            }
            else
            {
                FileUtil.AddLog("Text: " + value, true);
            }
            FileUtil.AddLog("OpenBookDetailPageInNadirBookAddPage 6", true);
        }

        /// <summary>
        /// The book code is read from the edit form's input named "kid". An empty value stops the
        /// method before any navigation.
        /// </summary>
        public void OpenBookDetailPageFromNadirBookEditPage(string pageContent)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var n = doc.DocumentNode;
            // Local helper that returns the input's value attribute, or an empty string when the
            // attribute is absent.
            string getInputValue(string name) => n.SelectSingleNode($".//input[@name='{name}']").GetAttributeValue("value", "");
            var nadirCode = getInputValue("kid");
            if (string.IsNullOrEmpty(nadirCode))
                return;

            ((ChromePage)ParentForm).GoToBookByNadirCode(nadirCode, true, true);
        }

        /// <summary>
        /// Deletes the local record for the book shown on the edit page, using the digits of the
        /// first div under the code block.
        /// </summary>
        public async void DeleteBookFromNadirBookEditPageAsync(string pageContent)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var node1 = doc.DocumentNode.SelectSingleNode("//div[@class='col-md-9 margin-top5 no-padding']");
            if (node1 == null)
                return;
            var node2 = node1.Descendants("div").FirstOrDefault();
            if (node2 == null)
                return;
            var value = node2.InnerText;
            if (value.StartsWith("Kitap Kodu:"))
            {
                // Keeps only the digits, so "Kitap Kodu: 12345" becomes "12345".
                var nadirCode = new string(value.Where(char.IsDigit).ToArray());
                var list = new List<string> { nadirCode };
                var deleteResponse = await BookService.DeleteAllByNadirCodes(list);
                if (deleteResponse.State == ResponseState.Success)
                {
                    // The notification appears only when the service reports exactly one deleted
                    // record. Zero deletions pass silently.
                    if (deleteResponse.Content.Count == 1)
                    {
                        this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Kitap silindi."));
                    }
                }
                else
                {
                    ControlUtil.DisplayErrorMessage("Hata", "Kitap silinemedi!");
                }
            }
        }

        /// <summary>
        /// Maps the page filter to a sale status. It then makes sure every sold book is current
        /// locally before writing any sales, grouping the rows by order number.
        /// </summary>
        private async void SaveSolds(string pageContent, string statusStr)
        {
            SaleStatus status;
            switch (statusStr)
            {
                case null:
                case "kargobekleyen":
                    status = SaleStatus.CargoWaiting;
                    break;
                case "odemebekleyen":
                    status = SaleStatus.PaymentWaiting;
                    break;
                case "onaybekleyen":
                    status = SaleStatus.CargoApprovalWaiting;
                    break;
                case "transfer":
                    status = SaleStatus.TransferWaiting;
                    break;
                case "tamamlanan":
                    status = SaleStatus.Completed;
                    break;
                case "iptal":
                    status = SaleStatus.Cancelled;
                    break;
                default:
                    ControlUtil.DisplayErrorMessage("Satış Filtre Hatası", "Filtre: " + statusStr);
                    return;
            }

            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var node1 = doc.DocumentNode.SelectSingleNode("//ul[@class='order-list mylist']");
            if (node1 == null)
                return;
            // The first li is skipped and the rest are read in reverse page order, which the
            // First() calls further down depend on.
            var nodes = node1.SelectNodes(".//li").Skip(1).Reverse();
            if (nodes == null || nodes.Count() == 0)
                return;

            var orderNumbers = new List<string>();
            var tuples = new List<(DateTime date, string orderNumber, string url, string code, double price, int quantity)>();// date, orderNumber, url, code, price, quantity
            foreach (var node2 in nodes)
            {
                (DateTime date, string orderNumber, string url, string code, double price, int quantity) tuple = default;

                var divNodes = node2.SelectSingleNode(".//div").SelectNodes(".//div");
                var dNode = divNodes[0].SelectSingleNode(".//span");
                // The date comes from the first child text and the time from the third. Their sum
                // is the sale moment compared with each book's UpdatedTime below.
                var dStr = dNode.ChildNodes[0].InnerText;
                var tStr = dNode.ChildNodes[2].InnerText;
                tuple.date = Convert.ToDateTime(dStr).Add(Convert.ToDateTime(tStr).TimeOfDay);
                var orderNumberHref = dNode.ChildNodes[4].GetAttributeValue("href", "");
                // The order number is everything after "sipno=": 6 is the length of that key, so
                // "...?sipno=A1" gives "A1".
                var orderNumber = orderNumberHref.Substring(orderNumberHref.IndexOf("sipno=") + 6);
                tuple.orderNumber = orderNumber;
                var bNode = divNodes[1].SelectSingleNode(".//a");
                tuple.url = bNode.GetAttributeValue("href", "");
                // The code is the anchor text before " -", so "12345 - Title" gives "12345". Text
                // without " -" makes IndexOf return -1 and Remove throw.
                tuple.code = bNode.InnerText.Remove(bNode.InnerText.IndexOf(" -"));
                var priceStr = divNodes[3].SelectSingleNode(".//font").InnerText.RemoveLetters();
                tuple.price = ConvertUtil.CurrencyToDouble(priceStr);
                var quantityStr = divNodes[4].SelectSingleNode(".//font").InnerText;
                // The quantity must be a plain integer, because Convert.ToInt32 throws on anything
                // else.
                tuple.quantity = Convert.ToInt32(quantityStr);
                orderNumbers.AddIfNotExist(orderNumber);
                tuples.Add(tuple);
            }

            var updatingBookUrls = new List<string>();

            // Each code is fetched once. A null result stops the method without opening tabs or
            // saving sales.
            var books = await BookService.GetByNadirCodes(tuples.Select(t => t.code).Distinct());
            if (books == null)
                return;

            foreach (var tuple in tuples)
            {
                // Two local books with the same code make SingleOrDefault throw.
                var book = books.SingleOrDefault(b => b.NadirCode == tuple.code);
                // A sold book that is unknown locally, or whose stored update time is older than
                // the sale, has its page opened instead of saving sales. Opening that page
                // refreshes the book through the detail-page path. The sales page is reloaded once
                // those tabs have closed, so sales are only written on a pass where every book is
                // already current.
                if (book == null || book.UpdatedTime < tuple.date)
                {
                    updatingBookUrls.AddIfNotExist(tuple.url);
                }
            }
            // Opens one tab per stale book, one second apart, polls every second until all of them
            // are disposed, and then reloads this page. The reload runs the sales pass again.
            if (updatingBookUrls.Count > 0)
            {
                var page = (ChromePage)ParentForm;
                var updatingTabs = new List<ChromeTab>();
                foreach (var url in updatingBookUrls)
                {
                    updatingTabs.Add(page.CreateNewTab(url, false, true));
                    Thread.Sleep(1000);
                }
                while (updatingTabs.Any(t => !t.IsDisposed))
                    await Task.Delay(1000);

                try
                {
                    Chrome.Reload();
                }
                catch { }
            }
            else
            {
                // Loads the stored sales for these orders, so each order group is either created
                // or compared with its stored version.
                var sales = await SaleService.GetList(SalePlatform.Nadir, orderNumbers);
                var salesCreating = new List<Sale>();
                var salesUpdating = new List<Sale>();
                foreach (var orderGroup in tuples.GroupBy(t => t.orderNumber))
                {
                    var sale = sales.SingleOrDefault(s => s.OrderNumber == orderGroup.Key);
                    // LastUpdate and CreatedAt come from the first row of the group, which after
                    // the reversal is the oldest row of that order. CreatedAt is set only for the
                    // CargoWaiting status, the state a new order is first seen in.
                    var temp = new Sale() { Status = status, Platform = SalePlatform.Nadir, LastUpdate = orderGroup.First().date, OrderNumber = orderGroup.Key };
                    if (status == SaleStatus.CargoWaiting)
                        temp.CreatedAt = orderGroup.First().date;

                    foreach (var t in orderGroup)
                    {
                        var saleItem = new SaleItem() { Price = t.price, Quantity = t.quantity, PlatformProductId = t.code };
                        temp.Items.Add(saleItem);
                    }

                    // A new sale's PaidPrice is the sum of price times quantity: items of 50 x 1
                    // and 20 x 2 give 90.
                    if (sale == null)
                    {
                        salesCreating.Add(temp);
                        temp.PaidPrice = temp.Items.Sum(si => si.Price * si.Quantity);
                    }
                    else
                    {
                        temp.Id = sale.Id;
                        // An existing sale is resent when its status changed, or when the page
                        // lists an item code the stored sale lacks. The break makes sure the sale
                        // is queued once.
                        if (sale.Status != status)
                        {
                            salesUpdating.Add(temp);
                        }
                        else
                        {
                            foreach (var saleItem in temp.Items)
                            {
                                if (!sale.Items.Exists(si => si.PlatformProductId == saleItem.PlatformProductId))
                                {
                                    salesUpdating.Add(temp);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Creates and updates are sent as two batches, each with its own notification or
                // error.
                var chromePage = (ChromePage)ParentForm;
                if (salesCreating.Count > 0)
                {
                    var createResponse = await SaleService.InsertAll(salesCreating);
                    if (createResponse.State == ResponseState.Success)
                        ControlUtil.SendNotificationOnUIThread(chromePage, "Satışlar kaydedildi");
                    else
                        ControlUtil.DisplayErrorMessage("Satışlar Kaydedilemedi", createResponse.Message);
                }
                if (salesUpdating.Count > 0)
                {
                    var updateResponse = await SaleService.UpdateAll(salesUpdating);
                    if (updateResponse.State == ResponseState.Success)
                        ControlUtil.SendNotificationOnUIThread(chromePage, "Satışlar güncellendi");
                    else
                        ControlUtil.DisplayErrorMessage("Satışlar Güncellenemedi", updateResponse.Message);
                }
            }
        }

        /// <summary>
        /// Deletes local records for the books on the site's deleted list. When the form's
        /// page-switch box is checked, it then moves this tab to the next page of that list.
        /// </summary>
        private async void RemoveDeletedBooks(string pageContent, Uri uri, string pageStr)
        {
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(pageContent);
            var node1 = doc.DocumentNode.SelectSingleNode("//ul[@class='order-list mylist clear']");
            if (node1 == null)
                return;
            var nodes = node1.SelectNodes(".//div[@class='col-md-2 text-left bold']");
            if (nodes == null)
                return;

            var nadirCodes = new List<string>();
            foreach (var node2 in nodes)
            {
                // The code is the text before the first <br> in the bold code column. One empty
                // code shows an error and aborts the whole page before any deletion.
                var nadirCode = node2.InnerHtml.Split(new string[] { "<br>" }, StringSplitOptions.None)[0];
                if (string.IsNullOrEmpty(nadirCode))
                {
                    ControlUtil.DisplayErrorMessage("Nadir Ürün Kodu Hatası", "Çözülemedi: " + node2.InnerHtml);
                    return;
                }
                nadirCodes.Add(nadirCode);
            }

            //delete books
            var response = await BookService.DeleteAllByNadirCodes(nadirCodes);
            if (response.State == ResponseState.Success)
            {
                // The notification reports how many records the service actually deleted, which
                // can be fewer than the codes sent.
                var count = response.Content.Count;
                if (count > 0)
                {
                    this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, count + " kitap silindi."));
                }
                else
                {
                    this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Hiç kitap silinmedi"));
                }
            }
            else
            {
                ControlUtil.DisplayErrorMessage("Hata", "Kitaplar silinemedi!");
            }

            //increate page number
            //navigate
            if (((ChromePage)ParentForm).ChckBoxSwitchPage.Checked)
            {
                // Page number examples: no query gives page=2; page=1 or no page value gives 2;
                // "page=4" gives 5. A missing or invalid value counts as 1.
                var pageNumber = ConvertUtil.ToIntOrDefault(pageStr, 1);
                var query = HttpUtility.ParseQueryString(uri.Query);
                string url = "";
                if (uri.Query == "")
                {
                    query.Set("page", "2");
                    url = uri.AbsoluteUri + "?" + query.ToString();
                }
                else
                {
                    if (pageNumber == 1)
                        query.Set("page", "2");
                    else
                        query.Set("page", (pageNumber + 1).ToString());
                    // The old query is cut out of the absolute URL and the rebuilt query is
                    // appended, so the other parameters are kept.
                    url = uri.AbsoluteUri.Replace(uri.Query, "") + "?" + query.ToString();
                }

                Thread.Sleep(1000);
                // Updates the address box and loads the next page directly, bypassing the search
                // fallback in LoadUrl.
                SetUrl(url);
                Chrome.Load(url);
            }
        }

        /// <summary>
        /// On store product pages, reads the product table and sends each row's name, site code,
        /// shelf and price to BookService.UpdateAllKitantikCode. It then shows the returned content
        /// as JSON.
        /// </summary>
        private async void HandleKitantik(Uri uri, string source)
        {
            if (uri.LocalPath.Contains("/store/products/"))
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(source);
                var node = doc.DocumentNode.SelectSingleNode("//*[@id='productTable']");
                if (node == null)
                    return;
                var headerNodes = node.SelectNodes(".//th");
                if (headerNodes == null)
                    return;
                // Columns are found by the id of their header cell, so a reordered table still
                // works. A missing header id makes First throw.
                var nameIndex = headerNodes.IndexOf(headerNodes.First(h => h.Id == "_name"));
                var sellerShelfCodeIndex = headerNodes.IndexOf(headerNodes.First(h => h.Id == "_sellerShelfCode"));
                var priceIndex = headerNodes.IndexOf(headerNodes.First(h => h.Id == "_price"));

                var books = new List<Book>();
                var nodes = node.SelectSingleNode(".//tbody").SelectNodes(".//tr");
                if (nodes == null)
                    return;
                foreach (var subNode in nodes)
                {
                    var tdNodes = subNode.SelectNodes(".//td");
                    if (tdNodes == null)
                        continue;
                    var book = new Book();
                    book.Name = tdNodes[nameIndex].SelectSingleNode(".//a").InnerText.Trim();
                    // The site code is the first child text starting with '#' in the name cell's
                    // last child, with dashes, spaces and '#' removed: "# 12-34" gives "1234".
                    var kitantikCode = tdNodes[nameIndex].LastChild.ChildNodes.FirstOrDefault(n => n.InnerText.StartsWith("#")).InnerText;
                    book.KitantikCode = kitantikCode.Replace("-", "").Replace(" ", "").Replace("#", "");
                    book.Shelf = tdNodes[sellerShelfCodeIndex].InnerText.Trim();
                    book.Price = ConvertUtil.CurrencyToDouble(tdNodes[priceIndex].InnerText.Trim());
                    books.Add(book);
                }
                var response = await BookService.UpdateAllKitantikCode(books);
                if (response.State == ResponseState.Success)
                {
                    MessageBox.Show(ConvertUtil.ToJson(response.Content));
                }
                else
                {
                    ControlUtil.DisplayErrorMessage("Hata", "Kitantik kodları güncellenemedi!");
                }
            }
        }

        /// <summary>
        /// Removes this tab's page from its TabControl on the UI thread, either when forced or when
        /// CloseOnCompletion is set.
        /// </summary>
        public void Close(bool force)
        {
            if (CloseOnCompletion || force)
            {
                this.InvokeOnUiThreadIfRequired(() =>
                {
                    var tabPage = ControlUtil.GetParentControl<TabPage>(this);
                    var tabControl = ControlUtil.GetParentControl<TabControl>(tabPage);
                    tabControl.Controls.Remove(tabPage);
                });
            }
        }

        private async void Chrome_JavascriptMessageReceived(object sender, JavascriptMessageReceivedEventArgs e)
        {
            // Messages are accepted only from frames whose absolute URL has the Nadir host. Each
            // message is a list whose first item names the action and whose later items are its
            // arguments.
            if (e.Frame == null || !Uri.TryCreate(e.Frame.Url, UriKind.Absolute, out Uri frameUri) || frameUri.Host != "www.nadirkitap.com")
                return;

            var list = (List<object>)e.Message;
            switch (list[0].ToString())
            {
                case "ButtonAdd_Clicked":
                    break;
                case "ButtonEdit_Clicked":
                    {
                        // The edit and delete actions read the main frame's current source instead
                        // of data from the message.
                        string source = await e.Browser.MainFrame.GetSourceAsync();
                        OpenBookDetailPageFromNadirBookEditPage(source);
                        break;
                    }
                case "ButtonDelete_Clicked":
                    {
                        var source = await e.Browser.MainFrame.GetSourceAsync();
                        DeleteBookFromNadirBookEditPageAsync(source);
                        break;
                    }
                case "ButtonFastUpdateShelf_Clicked":
                    {
                        // list[1] is the code and list[2] the new shelf. A success with Id > 0
                        // means a record was updated. A success without an Id opens the book by
                        // code. Exist means the shelf was unchanged, and any other state is
                        // ignored.
                        var nadirCode = list[1].ToString();
                        var shelf = list[2].ToString();
                        var response = await BookService.UpdateShelf(nadirCode, shelf);
                        if (response.State == ResponseState.Success)
                        {
                            if (response.Id > 0)
                                this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Kitap rafı güncellendi"));
                            else
                                ((ChromePage)ParentForm).GoToBookByNadirCode(nadirCode, true, false);
                        }
                        else if (response.State == ResponseState.Exist)
                        {
                            this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Aynı raf"));
                        }
                        else if (response.State == ResponseState.Failed)
                        {
                            ControlUtil.DisplayErrorMessage("Hata", "Kitaplar rafı güncellenemedi!");
                        }
                        break;
                    }
                case "ButtonFastUpdatePrice_Clicked":
                    {
                        var nadirCode = list[1].ToString();
                        // Same flow as the shelf update, with the price text converted by
                        // ConvertUtil.CurrencyToDouble before it is sent.
                        var price = ConvertUtil.CurrencyToDouble(list[2].ToString());
                        var response = await BookService.UpdatePrice(nadirCode, price);
                        if (response.State == ResponseState.Success)
                        {
                            if (response.Id > 0)
                                this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Kitap fiyatı güncellendi"));
                            else
                                ((ChromePage)ParentForm).GoToBookByNadirCode(nadirCode, true, false);
                        }
                        else if (response.State == ResponseState.Exist)
                        {
                            this.InvokeOnUiThreadIfRequired(() => ControlUtil.SendNotification(ParentForm, "Aynı fiyat"));
                        }
                        else if (response.State == ResponseState.Failed)
                        {
                            ControlUtil.DisplayErrorMessage("Hata", "Kitap fiyatı güncellenemedi!");
                        }
                        break;
                    }
                case "ButtonMultipleDelete_Clicked":
                    {
                        // Opens the deleted-books page in a new tab, whose load runs
                        // RemoveDeletedBooks there. It then waits five seconds and force-closes
                        // that tab.
                        var url = "https://www.nadirkitap.com/banaozel_kitaplarim_silinenler.php";
                        var chromeTab = ((ChromePage)ParentForm).CreateNewTab(url, false, false);
                        Thread.Sleep(5000);
                        chromeTab.Close(true);
                        break;
                    }
            }
        }

        /// <summary>
        /// This event arrives off the UI thread, so each control update is marshalled. Loading is
        /// taken as !CanReload.
        /// </summary>
        private void Chrome_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            this.InvokeOnUiThreadIfRequired(() => Chrome.Cursor = e.IsLoading ? Cursors.WaitCursor : Cursors.Default);
            this.InvokeOnUiThreadIfRequired(() => BtnBack.Enabled = e.CanGoBack);
            this.InvokeOnUiThreadIfRequired(() => BtnForward.Enabled = e.CanGoForward);
            this.InvokeOnUiThreadIfRequired(() => SetIsLoading(!e.CanReload));
        }

        private void SetIsLoading(bool isLoading)
        {
            // BtnGo_Click decides between load and stop by comparing this text, so both literals
            // must stay in step with it.
            BtnGo.Text = isLoading ? "Dur" : "Git";
            if (isLoading)
                SetCursor(Cursors.WaitCursor);
            else
                SetCursor(Cursors.Default);

            // The star is disabled while loading, so a bookmark cannot be toggled while TxtBoxUrl
            // and the star state are still changing.
            PicBoxBookmarkStar.Enabled = !isLoading;
        }

        private void Chrome_AddressChanged(object sender, AddressChangedEventArgs e)
        {
            this.InvokeOnUiThreadIfRequired(() =>
            {
                // The decoded address fills the address box. Bookmarks are stored from that box
                // and compared here against the same decoded form.
                var address = HttpUtility.UrlDecode(e.Address);
                TxtBoxUrl.Text = address;
                // The tab caption shows the address cut to 40 characters until FrameLoadEnd
                // replaces it with the page title.
                Parent.Text = RemoveFromString(address, 40);
                this.InvokeOnUiThreadIfRequired(() =>
                {
                    using (var repository = new BookmarkRepository())
                    {
                        var bookmarks = repository.GetAll();
                        // At most one bookmark per URL is expected, since duplicates make
                        // SingleOrDefault throw. The bool Tag set here is what
                        // PicBoxBookmarkStar_Click reads; the designer's string "false" converts
                        // the same way.
                        var bookmark = bookmarks.SingleOrDefault(b => b.TargetUrl == address);
                        if (bookmark == null)
                        {
                            PicBoxBookmarkStar.Tag = false;
                            PicBoxBookmarkStar.Image = Properties.Resources.StarOff;
                        }
                        else
                        {
                            PicBoxBookmarkStar.Tag = true;
                            PicBoxBookmarkStar.Image = Properties.Resources.StarOn;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Enter navigates like the Go button. SuppressKeyPress stops the key from reaching the
        /// text box.
        /// </summary>
        private void TxtBoxUrl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                LoadUrl(TxtBoxUrl.Text);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Only absolute http or https text is loaded as a URL. Anything else, such as a bare host
        /// without a scheme or plain words, becomes a search: "eski kitap" is sent as q=eski+kitap.
        /// </summary>
        public void LoadUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri result) && (result.Scheme == Uri.UriSchemeHttp || result.Scheme == Uri.UriSchemeHttps))
            {
                Chrome.Load(url);
                return;
            }

            Chrome.Load("https://www.google.com/search?q=" + HttpUtility.UrlEncode(url));
        }

        /// <summary>
        /// Applies one cursor to the form, this control and the browser together, through the
        /// form's UI thread.
        /// </summary>
        private void SetCursor(Cursor cursor)
        {
            ParentForm.InvokeOnUiThreadIfRequired(() =>
            {
                ParentForm.Cursor = cursor;
                this.Cursor = cursor;
                Chrome.Cursor = cursor;
            });
        }

        /// <summary>
        /// The button's text reflects the loading state set in SetIsLoading. Any other text is
        /// treated as an error.
        /// </summary>
        private void BtnGo_Click(object sender, EventArgs e)
        {
            if (BtnGo.Text == "Git")
            {
                LoadUrl(TxtBoxUrl.Text);
            }
            else if (BtnGo.Text == "Dur")
            {
                Chrome.Stop();
            }
            else
            {
                ControlUtil.DisplayErrorMessage("BtnGo Hatası", "BtnGo text: " + BtnGo.Text);
            }
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            Chrome.Reload();
        }

        private void BtnForward_Click(object sender, EventArgs e)
        {
            // Back is enabled right away. LoadingStateChanged later sets both buttons from the
            // browser's real history.
            if (Chrome.CanGoForward)
            {
                Chrome.Forward();
                BtnBack.Enabled = true;
            }
        }

        private void BtnBack_Click(object sender, EventArgs e)
        {
            if (Chrome.CanGoBack)
            {
                Chrome.Back();
                BtnForward.Enabled = true;
            }
        }

        /// <summary>
        /// Returns an empty string for empty source or a missing title. Only "&amp;amp;" is decoded
        /// before the title is trimmed to the given length.
        /// </summary>
        private string GetTitleOfPage(string source, int length)
        {
            if (string.IsNullOrEmpty(source))
                return "";

            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(source);
            var titleNode = doc.DocumentNode.SelectSingleNode(".//title");
            if (titleNode == null)
                return "";
            return RemoveFromString(titleNode.InnerText.Replace("&amp;", "&"), length);
        }

        /// <summary>
        /// Text longer than length is cut at length, then back to its last space when that space is
        /// past index 0. "The quick brown fox" with 10 becomes "The quick ", then "The quick".
        /// </summary>
        private string RemoveFromString(string text, int length)
        {
            if (text.Length > length)
            {
                text = text.Remove(length);
                var lastIndex = text.LastIndexOf(" ");
                if (lastIndex > 0)
                {
                    text = text.Remove(lastIndex);
                }
            }
            return text;
        }

        /// <summary>
        /// Appends one line per warning to BookWarnings.txt in the working directory, stamped in
        /// the local short "g" date-time format, with newlines in the message flattened to spaces.
        /// </summary>
        private void ReportToTxt(string url, string message)
        {
            using (StreamWriter sw = new StreamWriter("BookWarnings.txt", true))
            {
                var dateTime = DateTime.Now.ToString("g");
                sw.WriteLine(dateTime + " -> " + message.Replace("\n", " ") + ". Url: " + url);
            }
        }

        /// <summary>
        /// The Tag records whether the current address is bookmarked. It is flipped only on paths
        /// that reach the end, so a cancelled prompt or a duplicate title leaves it unchanged.
        /// </summary>
        private void PicBoxBookmarkStar_Click(object sender, EventArgs e)
        {
            var page = (ChromePage)ParentForm;
            var isAdded = Convert.ToBoolean(PicBoxBookmarkStar.Tag);
            if (isAdded)
            {
                using (var repository = new BookmarkRepository())
                {
                    var bookmarks = repository.GetAll();
                    var targetUrl = TxtBoxUrl.Text;
                    var bookmark = bookmarks.SingleOrDefault(b => b.TargetUrl == targetUrl);
                    // The bookmark view is removed from the page only when the repository reports
                    // a deleted row. The star turns off either way.
                    if (bookmark != null && repository.Delete(bookmark.Id) > 0)
                    {
                        page.RemoveBookmark(targetUrl);
                    }
                }
                PicBoxBookmarkStar.Image = Properties.Resources.StarOff;
            }
            else
            {
                var parent = ControlUtil.GetParentControl<TabPage>(this);
                var iconUrl = parent.ImageKey;
                // The default title is the tab caption without its padding spaces. Cancelling or
                // entering an empty title stops before anything is saved.
                var title = ControlUtil.ShowPromptDialog("Yer işareti başlığı: ", "Yer İşareti Ekle", parent.Text.Trim());
                if (string.IsNullOrEmpty(title))
                    return;

                using (var repository = new BookmarkRepository())
                {
                    // Titles must be unique across bookmarks, so an existing title is rejected
                    // before insert.
                    var titleExist = repository.GetAll().SingleOrDefault(b => b.Title == title);
                    if (titleExist != null)
                    {
                        ControlUtil.DisplayWarningMessage("Aynı Başlık", $"{title} başlığı zaten kullanılıyor.");
                        return;
                    }
                    var targetUrl = TxtBoxUrl.Text;
                    var bookmark = new Bookmark(title, targetUrl, iconUrl);
                    repository.Insert(bookmark);

                    var bookmarkView = new BookmarkView(bookmark);
                    page.AddBookmark(bookmarkView);
                }
                PicBoxBookmarkStar.Image = Properties.Resources.StarOn;
            }
            PicBoxBookmarkStar.Tag = !isAdded;
        }

        /// <summary>
        /// Builds the three-line status text, adding the finish time only on the final count.
        /// </summary>
        private void SetBookListPageStatusCount(ChromePage chromePage, DateTime startingTime, int count, int totalCount)
        {
            var text = startingTime.ToLongTimeString() + "\n" + count + "/" + totalCount + " kitap";
            if (count == totalCount)
                text += "\n" + DateTime.Now.ToLongTimeString();

            chromePage.SetLabelPageStatusText(text);
        }

        /// <summary>
        /// Relabels the browser's right-click menu in Turkish, adds link actions, and carries them
        /// out through SenderPage.
        /// </summary>
        public class ContextMenuHandler : IContextMenuHandler
        {
            /// <summary>
            /// Custom command ids, cast to CefMenuCommand when the items are added and when they
            /// are matched in OnContextMenuCommand.
            /// </summary>
            private const int OpenLinkInNewTab = 26501;
            private const int CopyLinkAddress = 26502;
            private const int DownloadUncreatedBooks = 26511;
            /// <summary>
            /// The form that receives tabs opened from the menu.
            /// </summary>
            private readonly ChromePage SenderPage;

            public ContextMenuHandler(ChromePage chromePage)
            {
                SenderPage = chromePage;
            }

            public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
            {
                model.Remove(CefMenuCommand.Print);
                model.Remove(CefMenuCommand.ViewSource);
                model.SetLabel(CefMenuCommand.Cut, "Kes");
                model.SetLabel(CefMenuCommand.Copy, "Kopyala");
                model.SetLabel(CefMenuCommand.Paste, "Yapıştır");
                model.SetLabel(CefMenuCommand.Back, "Geri");
                model.SetLabel(CefMenuCommand.Forward, "İleri");
                model.SetLabel(CefMenuCommand.Undo, "Geri al");
                model.SetLabel(CefMenuCommand.Redo, "İleri al");
                model.SetLabel(CefMenuCommand.Reload, "Yenile");
                model.SetLabel(CefMenuCommand.SelectAll, "Tümünü seç");

                // Entries whose command id is -1 are dropped from the start and end of the menu.
                if ((int)model.GetCommandIdAt(0) == -1)
                    model.RemoveAt(0);

                if ((int)model.GetCommandIdAt(model.Count - 1) == -1)
                    model.RemoveAt(model.Count - 1);

                // On a link, Back and Forward are removed, "open in new tab" goes first and "copy
                // address" goes after the existing items.
                if (!string.IsNullOrEmpty(parameters.LinkUrl))
                {
                    model.Remove(CefMenuCommand.Back);
                    model.Remove(CefMenuCommand.Forward);
                    model.InsertItemAt(0, (CefMenuCommand)OpenLinkInNewTab, "Bağlantıyı yeni sekmede aç");
                    model.AddItem((CefMenuCommand)CopyLinkAddress, "Bağlantı adresini kopyala");
                }
                // Print, removed above, is added back last with a Turkish label, so it ends up
                // after any link items.
                model.AddItem(CefMenuCommand.Print, "Yazdır");
            }

            /// <summary>
            /// Returning true marks the command as handled here. False lets the browser run its
            /// default action.
            /// </summary>
            public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
            {
                var commandInt = (int)commandId;
                if (commandInt == OpenLinkInNewTab)
                {
                    SenderPage.CreateNewTab(parameters.LinkUrl, false, false);
                    return true;
                }

                switch (commandId)
                {
                    case (CefMenuCommand)OpenLinkInNewTab:
                        SenderPage.CreateNewTab(parameters.LinkUrl, false, false);
                        return true;
                    case (CefMenuCommand)CopyLinkAddress:
                        // The clipboard is written through the form's UI thread, since this
                        // callback runs on a browser thread.
                        SenderPage.InvokeOnUiThreadIfRequired(() => Clipboard.SetText(parameters.LinkUrl));
                        return true;
                    case (CefMenuCommand)DownloadUncreatedBooks:
                        return true;
                    default:
                        return false;
                }
            }

            public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
            {
            }

            /// <summary>
            /// Returning false lets the browser show its own menu, built from the model edited in
            /// OnBeforeContextMenu.
            /// </summary>
            public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
            {
                return false;
            }
        }
    }
}
