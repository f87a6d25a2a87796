/*
 * A WinForms form that runs a tabbed CefSharp browser beside a vertical bookmark bar. Each tab
 * page holds a ChromeTab as its first control, and GoToUrl, GetChrome, the Chrome property and the
 * other tab helpers reach the browser through the selected page's Controls[0]. On Load, bookmarks
 * are read in stored order from BookmarkRepository and shown as BookmarkView controls; dragging
 * one to a new place in the bar writes the new order back. Tabs can be opened, closed from a
 * button or a context menu, and reordered by dragging their headers. GoToBookByNadirCode loads a
 * product-code search, parses the result page with HtmlAgilityPack and follows the first result
 * link.
 */
using BookstoreApp.Controls;
using BookstoreApp.Models;
using BookstoreApp.Properties;
using BookstoreApp.Repositories;
using BookstoreApp.Utils;
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Views.Browser
{
    public class ChromePage : Form
    {
        /// <summary>
        /// When url is null, HomeUrl stays null and ChromePage_Load gives null to the first
        /// ChromeTab, the same value the new-tab button passes to CreateNewTab.
        /// </summary>
        public ChromePage(string url = null)
        {
            InitializeComponent();
            if (url != null) HomeUrl = url;

            // FileUtil.CsvLine is static, so building any ChromePage resets it to 0 for all code
            // that reads it.
            FileUtil.CsvLine = 0;
        }

        /// <summary>
        /// Set only by the constructor and read once, when ChromePage_Load builds the first tab.
        /// </summary>
        string HomeUrl;
        /// <summary>
        /// Public list assigned to TabControlBrowser on Load; the "Loading" image is added under
        /// that key first.
        /// </summary>
        public ImageList TabPagesImageList = new ImageList();

        /// <summary>
        /// Set when the tab context menu opens, then read and cleared by RightMenuItemClose_Click.
        /// </summary>
        private TabPage RightClickedTabPage;
        private bool IsNavigatingBooks;
        private DateTime NavigatingBookStartingTime;
        private int NavigatingBookCount;
        /// <summary>
        /// Tab under the cursor at the last mouse-down on the headers; MouseUp clears it, and
        /// MouseMove starts a tab drag only while it is set.
        /// </summary>
        private TabPage ClickedTabPage;
        /// <summary>
        /// Bookmark pressed with the left button. PanelBookmarkBar_DragEnter uses it to accept only
        /// its own URL, and PanelBookmarkBar_DragDrop moves this view and then clears the field.
        /// </summary>
        private BookmarkView ClickedBookmarkView;
        /// <summary>
        /// Drop marker created on the first accepted bookmark drag and reused afterwards;
        /// ClearLines takes it out of the bar again.
        /// </summary>
        private Panel BookmarkLine;

        /// <summary>
        /// Evaluated on every access, so it returns the browser of whichever tab is selected at
        /// that moment. It depends on each tab page holding a ChromeTab at Controls[0].
        /// </summary>
        public ChromiumWebBrowser Chrome
        {
            get { return GetChrome(); }
        }

        #region Sekme Tarayıcı

        private void ChromePage_Load(object sender, EventArgs e)
        {
            TabPagesImageList.Images.Add("Loading", Resources.Giphy);

            TabControlBrowser.ImageList = TabPagesImageList;

            // The designer-made tabPage1 gets its browser here, not through CreateNewTab, so
            // BtnCloseTab stays hidden until a second tab is opened.
            ChromeTab chromeTab = new ChromeTab(HomeUrl);
            chromeTab.Dock = DockStyle.Fill;
            tabPage1.Controls.Add(chromeTab);

            // The order returned by GetAllByOrder becomes the child order of the flow panel, and
            // that child order is what PanelBookmarkBar_DragDrop later saves as each bookmark's
            // Order.
            using (BookmarkRepository repo = new BookmarkRepository())
            {
                List<Bookmark> bookmarkList = repo.GetAllByOrder();
                foreach (Bookmark bookmark in bookmarkList)
                {
                    BookmarkView bookmarkView = new BookmarkView(bookmark);
                    AddBookmark(bookmarkView);
                }
            }


            // AllowDrop on the bar is set in InitializeComponent; only the drag events are wired
            // here, after the stored bookmarks have been added.
            PanelBookmarkBar.DragEnter += new DragEventHandler(PanelBookmarkBar_DragEnter);
            PanelBookmarkBar.DragDrop += new DragEventHandler(PanelBookmarkBar_DragDrop);
            PanelBookmarkBar.DragLeave += new EventHandler(PanelBookmarkBar_DragLeave);
        }

        private void PanelBookmarkBar_DragLeave(object sender, EventArgs e)
        {
            ClearLines();
        }

        /// <summary>
        /// Navigates the currently selected tab in place; no new tab is opened.
        /// </summary>
        private void GoToUrl(string url)
        {
            ChromeTab chromeTab = (ChromeTab)TabControlBrowser.SelectedTab.Controls[0];

            chromeTab.LoadUrl(url);
        }

        private ChromiumWebBrowser GetChrome()
        {
            ChromeTab chromeTab = (ChromeTab)TabControlBrowser.SelectedTab.Controls[0];

            return chromeTab.Chrome;
        }

        private void BtnNewTab_Click(object sender, EventArgs e)
        {
            CreateNewTab(null, true);
        }

        /// <summary>
        /// Builds the browser and its page, then adds the page to TabControlBrowser through
        /// InvokeOnUiThreadIfRequired. closeOnCompletion is only stored on the new ChromeTab. With
        /// switchToNewTab false the page is added but the earlier selection is restored.
        /// </summary>
        public ChromeTab CreateNewTab(string url, bool switchToNewTab = true, bool closeOnCompletion = false)
        {
            ChromeTab newChromeTab = new ChromeTab(url);
            newChromeTab.Dock = DockStyle.Fill;
            newChromeTab.CloseOnCompletion = closeOnCompletion;


            TabPage newTabPage = new TabPage { Text = "Yeni Sekme" };
            newTabPage.Controls.Add(newChromeTab);

            this.InvokeOnUiThreadIfRequired(() =>
            {
                TabControlBrowser.Controls.Add(newTabPage);
                // A page's controls are created when it is first shown, so a background tab is shown
                // once to start its load, and the tab that was selected is selected again.
                var selectedTab = TabControlBrowser.SelectedTab;
                TabControlBrowser.SelectedTab = newTabPage;
                if (!switchToNewTab) TabControlBrowser.SelectedTab = selectedTab;
                // Adding a page means at least two tabs exist, so the close button is shown each
                // time.
                BtnCloseTab.Visible = true;
            });

            return newChromeTab;
        }

        /// <summary>
        /// Removing the page raises TabControlBrowser_ControlRemoved, which disposes it together
        /// with its browser. The close button is hidden again once one page is left.
        /// </summary>
        private void CloseTab(TabPage tabPage)
        {
            if (String.IsNullOrEmpty(((ChromeTab)tabPage.Controls[0]).Chrome.GetMainFrame().Url))
            {
                TabControlBrowser.Controls.Remove(tabPage);
            }
            else
            {
                TabControlBrowser.Controls.Remove(tabPage);
            }

            if (TabControlBrowser.TabPages.Count == 1) BtnCloseTab.Visible = false;
        }

        private void BtnCloseTab_Click(object sender, EventArgs e)
        {
            // The last remaining tab can never be closed with the button.
            if (TabControlBrowser.TabPages.Count == 1) return;

            CloseTab(TabControlBrowser.SelectedTab);
        }

        private void TabControlBrowser_MouseClick(object sender, MouseEventArgs e)
        {
            // Finds the right-clicked header by testing each tab rectangle against the click
            // point. The menu is offered only while more than one tab exists, so the last tab
            // cannot be closed from it either.
            if (e.Button == MouseButtons.Right)
            {
                if (TabControlBrowser.TabPages.Count > 1)
                {
                    for (int i = 0; i < TabControlBrowser.TabCount; ++i)
                    {
                        if (TabControlBrowser.GetTabRect(i).Contains(e.Location))
                        {
                            RightClickedTabPage = TabControlBrowser.TabPages[i];
                            RightMenuTabControl.Show(RightClickedTabPage, e.Location);
                            break;
                        }
                    }
                }
            }
        }

        private void RightMenuItemClose_Click(object sender, EventArgs e)
        {
            if (RightClickedTabPage == null) return;

            CloseTab(RightClickedTabPage);

            RightClickedTabPage = null;
        }

        /// <summary>
        /// With createNewTab the search opens in a background tab (switchToNewTab is false).
        /// Otherwise the selected tab is reused and its CloseOnCompletion is left unchanged.
        /// nadirCode is appended to the query string as given.
        /// </summary>
        public void GoToBookByNadirCode(string nadirCode, bool createNewTab = true, bool closeOnCompletion = false)
        {
            ChromeTab chromeTab;

            string url = "https://www.nadirkitap.com/kitapara.php?ara=aramayap&satici=0&tip=urunkodu&urunkodu=" + nadirCode;
            if (createNewTab)
            {
                chromeTab = CreateNewTab(url, false, closeOnCompletion);
            }
            else
            {
                chromeTab = (ChromeTab)TabControlBrowser.SelectedTab.Controls[0];
                chromeTab.SetUrl(url);
                chromeTab.Chrome.Load(url);
            }

            // The handler is attached after the load has been started; only a main-frame load that
            // returned 200 on the search path is parsed, so the product page opened from the
            // result does not trigger a second search. It detaches itself there, so a later search
            // on the same tab runs only its own handler.
            EventHandler<FrameLoadEndEventArgs> handler = null;
            handler = async (s, e) =>
            {
                if (!e.Frame.IsMain || e.HttpStatusCode != 200) return;

                Uri uri = new Uri(e.Frame.Url);

                if (uri.AbsolutePath != "/kitapara.php") return;

                chromeTab.Chrome.FrameLoadEnd -= handler;

                string source = await e.Frame.GetSourceAsync();

                HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(source);

                // The XPath @class='break-work' test matches only an h4 whose whole class
                // attribute is exactly that value; the first such element in document order is
                // taken as the book result.
                var bookAElement = doc.DocumentNode.SelectSingleNode("//h4[@class='break-work']");
                if (bookAElement == null)
                {
                    // Clearing CloseOnCompletion keeps the tab open on the empty result page. The
                    // failure is logged and reported, and no further navigation happens.
                    chromeTab.CloseOnCompletion = false;
                    FileUtil.AddLog("Nadir üzerinde Kitap bulunamadı. Nadir Ürün Kodu: " + nadirCode, true);
                    ControlUtil.DisplayErrorMessage("Kitap bulunamadı", $"Nadir Ürün Kodu: {nadirCode}");
                    return;
                }

                // Only the first anchor inside the matched h4 is followed.
                string href = bookAElement.SelectSingleNode(".//a").GetAttributeValue("href", "");

                chromeTab.Chrome.LoadUrl(href);
            };
            chromeTab.Chrome.FrameLoadEnd += handler;

        }
        #endregion

        #region Durum Etiketi

        /// <summary>
        /// Callable from any thread because the label update is marshalled. The label starts hidden
        /// in the designer and stays visible after the first call.
        /// </summary>
        public void SetLabelPageStatusText(string text)
        {
            this.InvokeOnUiThreadIfRequired(() =>
            {
                lblPageStatus.Text = text;
                if (lblPageStatus.Visible == false) lblPageStatus.Visible = true;
            });
        }


        private void BtnHistory_Click(object sender, EventArgs e)
        {
            HistoryPage historyPage = new HistoryPage();
            historyPage.Show();
        }
        #endregion

        #region Sekme Kaldırma
        /// <summary>
        /// Fires for each page removed from TabControlBrowser. Disposing the page also disposes its
        /// child ChromeTab.
        /// </summary>
        private void TabControlBrowser_ControlRemoved(object sender, ControlEventArgs e)
        {
            e.Control.Dispose();
        }

        #endregion

        #region Sekme Sürükleme
        /// <summary>
        /// Reads the live cursor position instead of event coordinates, so any mouse or drag
        /// handler can use it. Returns the index of the header under the cursor, or -1 when the
        /// cursor is not over a header.
        /// </summary>
        private int GetHoverTabIndex()
        {
            for (int i = 0; i < TabControlBrowser.TabPages.Count; ++i)
            {
                if (TabControlBrowser.GetTabRect(i).Contains(this.TabControlBrowser.PointToClient(Cursor.Position)))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Both indices are captured before either write, so the second assignment uses the
        /// source's old slot. Example: src at 0 and dst at 2 end with src at 2 and dst at 0.
        /// </summary>
        private void SwapTabPages(TabPage src, TabPage dst)
        {
            int index_src = TabControlBrowser.TabPages.IndexOf(src);
            int index_dst = TabControlBrowser.TabPages.IndexOf(dst);
            TabControlBrowser.TabPages[index_dst] = src;
            TabControlBrowser.TabPages[index_src] = dst;
            TabControlBrowser.Refresh();
        }
        /// <summary>
        /// Remembers the tab for a possible drag; pressing outside the headers leaves the previous
        /// value in place.
        /// </summary>
        private void TabControlBrowser_MouseDown(object sender, MouseEventArgs e)
        {
            int index = GetHoverTabIndex();
            if (index < 0) return;
            ClickedTabPage = TabControlBrowser.TabPages[index];
        }
        private void TabControlBrowser_MouseUp(object sender, MouseEventArgs e)
        {
            ClickedTabPage = null;
        }
        /// <summary>
        /// Starts the drag with the TabPage itself as data, which TabControlBrowser_DragOver reads
        /// back by type.
        /// </summary>
        private void TabControlBrowser_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ClickedTabPage == null) return;

            TabControlBrowser.DoDragDrop(ClickedTabPage, DragDropEffects.All);
        }
        /// <summary>
        /// Accepts only TabPage data and refuses the drop outside the headers. If the dragged
        /// header is at least as wide as the one under the cursor, the two swap at once. If it is
        /// narrower, the swap waits until the pointer offset passes a threshold. Example: dragging
        /// an 80-wide tab left onto a 120-wide tab at X 0 swaps only once the offset falls below
        /// 80.
        /// </summary>
        private void TabControlBrowser_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(typeof(TabPage)) == null) return;

            TabPage srcTabPage = (TabPage)e.Data.GetData(typeof(TabPage));

            int src_index = TabControlBrowser.TabPages.IndexOf(srcTabPage);

            int hover_index = GetHoverTabIndex();

            if (hover_index < 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            TabPage dstTabPage = TabControlBrowser.TabPages[hover_index];

            e.Effect = DragDropEffects.Move;

            if (srcTabPage == dstTabPage) return;

            Rectangle src_r = TabControlBrowser.GetTabRect(src_index);
            Rectangle dst_r = TabControlBrowser.GetTabRect(hover_index);
            if (src_r.Width < dst_r.Width)
            {
                Point tabControl_location = TabControlBrowser.PointToScreen(TabControlBrowser.Location);
                if (src_index < hover_index)
                {
                    if ((e.X - tabControl_location.X) > dst_r.X)
                    {
                        SwapTabPages(srcTabPage, dstTabPage);
                    }
                }
                else if (src_index > hover_index)
                {
                    if ((e.X - tabControl_location.X) < (dst_r.X + src_r.Width))
                    {
                        SwapTabPages(srcTabPage, dstTabPage);
                    }
                }
            }
            else
            {
                SwapTabPages(srcTabPage, dstTabPage);
            }
            // After any swap the dragged page is selected, so it stays on screen while it moves.
            TabControlBrowser.SelectedIndex = TabControlBrowser.TabPages.IndexOf(srcTabPage);
        }
        #endregion

        #region Üst Bar İşlemleri
        /// <summary>
        /// The handlers are attached to both the view and its lblTitle. In WinForms, mouse events
        /// over a child label go to the label and not to its parent. A left-button release on
        /// either one navigates the selected tab.
        /// </summary>
        public void AddBookmark(BookmarkView bookmarkView)
        {
            bookmarkView.AllowDrop = true;
            bookmarkView.Margin = new Padding(0, 3, 0, 3);
            PanelBookmarkBar.Controls.Add(bookmarkView);

            bookmarkView.OpenNewTab += BookmarkView_OpenNewTab;
            bookmarkView.Edit += BookmarkView_Edit;
            bookmarkView.Delete += BookmarkView_Delete;

            bookmarkView.MouseDown += BookmarkView_MouseDown;
            bookmarkView.lblTitle.MouseDown += BookmarkView_MouseDown;
            bookmarkView.MouseMove += BookmarkView_MouseMove;
            bookmarkView.lblTitle.MouseMove += BookmarkView_MouseMove;
            bookmarkView.MouseUp += BookmarkView_MouseUp;
            bookmarkView.lblTitle.MouseUp += BookmarkView_MouseUp;
            bookmarkView.DragEnter += BookmarkView_DragEnter;
        }

        /// <summary>
        /// Removes only the first view whose TargetUrl matches, and only from the bar; the
        /// repository is not touched. The loop breaks right after the removal because the
        /// collection being enumerated has just changed.
        /// </summary>
        public void RemoveBookmark(string targetUrl)
        {
            foreach (Control control in PanelBookmarkBar.Controls)
            {
                if ((control as BookmarkView).Content.TargetUrl == targetUrl)
                {
                    PanelBookmarkBar.Controls.Remove(control);
                    break;
                }
            }
        }

        #region Olaylar
        private void BookmarkView_Click(object sender, EventArgs e)
        {
            BookmarkView bookmarkView;

            if (sender is BookmarkView) bookmarkView = sender as BookmarkView;
            else bookmarkView = (BookmarkView)(sender as Control).Parent;

            GoToUrl(bookmarkView.Content.TargetUrl);
        }

        private void BookmarkView_OpenNewTab(object sender, EventArgs e)
        {
            BookmarkView bookmarkView = (BookmarkView)sender;
            CreateNewTab(bookmarkView.Content.TargetUrl, true);
        }

        /// <summary>
        /// A null or empty prompt result leaves the bookmark unchanged. Otherwise the title is
        /// changed on the view's own Content object, the view is redrawn, and the same object is
        /// saved.
        /// </summary>
        private void BookmarkView_Edit(object sender, EventArgs e)
        {
            BookmarkView bookmarkView = (BookmarkView)sender;
            string result = ControlUtil.ShowPromptDialog("Yer işareti başlığı: ", "Yer İşareti Düzenle", bookmarkView.Content.Title);
            if (String.IsNullOrEmpty(result)) return;
            using (BookmarkRepository repo = new BookmarkRepository())
            {
                Bookmark bookmark = bookmarkView.Content;
                bookmark.Title = result;
                bookmarkView.RefreshTitle();
                repo.Update(bookmark);
            }
        }

        /// <summary>
        /// The view is removed from the bar only when the repository reports at least one deleted
        /// row.
        /// </summary>
        private void BookmarkView_Delete(object sender, EventArgs e)
        {
            BookmarkView bookmarkView = (BookmarkView)sender;
            using (BookmarkRepository repo = new BookmarkRepository())
            {
                if (repo.Delete(bookmarkView.Content.Id) > 0)
                {
                    PanelBookmarkBar.Controls.Remove(bookmarkView);
                }
            }
        }

        /// <summary>
        /// Returns the insertion slot: the index of the first child whose Top lies below point.Y,
        /// or -1 when the point is below every child's top. Only Y is used. Example: tops 0, 30 and
        /// 60 with Y 45 give 2, meaning before the third child.
        /// </summary>
        private int GetHoverBookmarkIndex(Point point)
        {
            int count = PanelBookmarkBar.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                if (point.Y < PanelBookmarkBar.Controls[i].Top)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Same slot rule as the Point overload, given the y coordinate directly.
        /// </summary>
        private int GetHoverBookmarkIndex(int y)
        {
            int count = PanelBookmarkBar.Controls.Count;
            for (int i = 0; i < count; i++)
            {
                if (y < PanelBookmarkBar.Controls[i].Top)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A press on the title label is mapped to its parent BookmarkView, so both sources set the
        /// same field.
        /// </summary>
        private void BookmarkView_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            if (sender is BookmarkView) ClickedBookmarkView = sender as BookmarkView;
            else ClickedBookmarkView = (BookmarkView)(sender as Label).Parent;
        }

        /// <summary>
        /// Drags the TargetUrl string, which PanelBookmarkBar_DragEnter compares with
        /// ClickedBookmarkView to accept only drags that start in this bar.
        /// </summary>
        private void BookmarkView_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || ClickedBookmarkView == null) return;

            PanelBookmarkBar.DoDragDrop(ClickedBookmarkView.Content.TargetUrl, DragDropEffects.Move);
        }
        private void BookmarkView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            BookmarkView bookmarkView;
            if (sender is BookmarkView) bookmarkView = sender as BookmarkView;
            else bookmarkView = (BookmarkView)(sender as Control).Parent;

            GoToUrl(bookmarkView.Content.TargetUrl);
        }

        /// <summary>
        /// Entering a bookmark view removes the drop marker shown by the panel's DragEnter handler.
        /// </summary>
        private void BookmarkView_DragEnter(object sender, DragEventArgs e)
        {
            ClearLines();
        }
        /// <summary>
        /// Other data, or a string that differs from the pressed bookmark's URL, leaves Effect at
        /// None, so the drop is refused. The marker is positioned once, when the drag enters; no
        /// panel DragOver handler moves it afterwards.
        /// </summary>
        private void PanelBookmarkBar_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(String)))
            {
                string targetUrl = e.Data.GetData(typeof(String)) as String;

                ClearLines();
                if (ClickedBookmarkView != null && ClickedBookmarkView.Content.TargetUrl == targetUrl)
                {
                    e.Effect = DragDropEffects.Move;

                    if (BookmarkLine == null)
                    {
                        BookmarkLine = new Panel();
                        BookmarkLine.Height = 3;
                        // The width is taken from the bar when the marker is first created and is
                        // not updated later.
                        BookmarkLine.Width = PanelBookmarkBar.Width - 3;
                        BookmarkLine.BackColor = Color.Black;
                        BookmarkLine.Margin = new Padding(0);
                    }
                    PanelBookmarkBar.Controls.Add(BookmarkLine);

                    Point p = PanelBookmarkBar.PointToClient(new Point(e.X, e.Y));
                    int index = GetHoverBookmarkIndex(p);
                    // GetHoverBookmarkIndex returns -1 below all children, and SetChildIndex with
                    // -1 moves the marker to the end of the bar.
                    PanelBookmarkBar.Controls.SetChildIndex(BookmarkLine, index);
                }
            }
        }
        /// <summary>
        /// Removes every Panel child of the bar, which includes BookmarkLine.
        /// </summary>
        private void ClearLines()
        {
            for (int i = 0; i < PanelBookmarkBar.Controls.Count; i++)
            {
                if (PanelBookmarkBar.Controls[i] is Panel)
                {
                    PanelBookmarkBar.Controls.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// The marker is removed first, so that the slot search and the save loop count bookmark
        /// views only.
        /// </summary>
        private void PanelBookmarkBar_DragDrop(object sender, DragEventArgs e)
        {
            ClearLines();
            if (e.Data.GetDataPresent(typeof(String)))
            {
                Point p = PanelBookmarkBar.PointToClient(new Point(e.X, e.Y));
                int index = GetHoverBookmarkIndex(p);
                // The dragged view is moved to the slot found from the drop point; -1 from
                // GetHoverBookmarkIndex moves it to the end of the panel. The slot was counted with
                // the dragged view still in place, so a view dragged downward goes one slot back.
                if (index > PanelBookmarkBar.Controls.GetChildIndex(ClickedBookmarkView)) index--;
                // Example: A, B and C at 0, 1 and 2. Dropping A between B and C gives slot 2,
                // which is above A's index 0, so it becomes 1 and the order is B, A, C.
                PanelBookmarkBar.Controls.SetChildIndex(ClickedBookmarkView, index);

                using (BookmarkRepository repo = new BookmarkRepository())
                {
                    List<Bookmark> bookmarkList = new List<Bookmark>();
                    // Each child's position becomes its Order, 0 to count-1, and the whole list is
                    // saved in one UpdateAll call.
                    for (int i = 0, count = PanelBookmarkBar.Controls.Count; i < count; i++)
                    {
                        BookmarkView control = (BookmarkView)PanelBookmarkBar.Controls[i];
                        Bookmark bookmark = control.Content;
                        bookmark.Order = i;
                        bookmarkList.Add(bookmark);
                    }

                    repo.UpdateAll(bookmarkList);
                }

                ClickedBookmarkView = null;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Reads the main frame's URL and source from the selected tab and gives them to that tab's
        /// HandlePageSource.
        /// </summary>
        private async void BtnHandleSource_Click(object sender, EventArgs e)
        {
            ChromeTab chromeTab = (ChromeTab)TabControlBrowser.SelectedTab.Controls[0];
            Uri uri = new Uri(chromeTab.Chrome.GetMainFrame().Url);
            string source = chromeTab.Chrome.GetMainFrame().GetSourceAsync().Result;

            await chromeTab.HandlePageSource(uri, source);
        }

        #region Tasarım

        private System.ComponentModel.IContainer components;
        private Button BtnNewTab;
        private TabControl TabControlBrowser;
        private Button BtnCloseTab;
        private ContextMenuStrip RightMenuTabControl;
        private ToolStripMenuItem RightMenuItemClose;
        private Label lblPageStatus;
        private Button BtnHistory;
        public CheckBox ChckBoxSwitchPage;
        private FlowLayoutPanel PanelBookmarkBar;
        private TabPage tabPage1;
        private Button BtnHandleSource;

        /// <summary>
        /// components holds RightMenuTabControl, which was created with that container. Controls
        /// added to the form are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// TabControlBrowser.AllowDrop is needed for tab dragging. BtnCloseTab, lblPageStatus and
        /// ChckBoxSwitchPage start hidden. ChromePage_Load is wired here and runs when the form is
        /// first shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.BtnNewTab = new Button();
            this.TabControlBrowser = new TabControl();
            this.tabPage1 = new TabPage();
            this.BtnCloseTab = new Button();
            this.RightMenuTabControl = new ContextMenuStrip(this.components);
            this.RightMenuItemClose = new ToolStripMenuItem();
            this.lblPageStatus = new Label();
            this.BtnHistory = new Button();
            this.ChckBoxSwitchPage = new CheckBox();
            this.PanelBookmarkBar = new FlowLayoutPanel();
            this.BtnHandleSource = new Button();
            this.TabControlBrowser.SuspendLayout();
            this.RightMenuTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnNewTab
            // 
            this.BtnNewTab.Location = new Point(4, 5);
            this.BtnNewTab.Name = "BtnNewTab";
            this.BtnNewTab.Size = new Size(125, 25);
            this.BtnNewTab.TabIndex = 0;
            this.BtnNewTab.Text = "Yeni Sekme";
            this.BtnNewTab.UseVisualStyleBackColor = true;
            this.BtnNewTab.Click += new EventHandler(this.BtnNewTab_Click);
            // 
            // TabControlBrowser
            // 
            this.TabControlBrowser.AllowDrop = true;
            this.TabControlBrowser.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TabControlBrowser.Controls.Add(this.tabPage1);
            this.TabControlBrowser.ItemSize = new Size(100, 20);
            this.TabControlBrowser.Location = new Point(130, 0);
            this.TabControlBrowser.Name = "TabControlBrowser";
            this.TabControlBrowser.Padding = new Point(2, 3);
            this.TabControlBrowser.SelectedIndex = 0;
            this.TabControlBrowser.ShowToolTips = true;
            this.TabControlBrowser.Size = new Size(855, 660);
            this.TabControlBrowser.TabIndex = 7;
            this.TabControlBrowser.ControlRemoved += new ControlEventHandler(this.TabControlBrowser_ControlRemoved);
            this.TabControlBrowser.DragOver += new DragEventHandler(this.TabControlBrowser_DragOver);
            this.TabControlBrowser.MouseClick += new MouseEventHandler(this.TabControlBrowser_MouseClick);
            this.TabControlBrowser.MouseDown += new MouseEventHandler(this.TabControlBrowser_MouseDown);
            this.TabControlBrowser.MouseMove += new MouseEventHandler(this.TabControlBrowser_MouseMove);
            this.TabControlBrowser.MouseUp += new MouseEventHandler(this.TabControlBrowser_MouseUp);
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = SystemColors.Control;
            this.tabPage1.Location = new Point(4, 24);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new Size(847, 632);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Yeni Sekme";
            // 
            // BtnCloseTab
            // 
            this.BtnCloseTab.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.BtnCloseTab.BackColor = Color.FromArgb(192, 0, 0);
            this.BtnCloseTab.FlatAppearance.BorderSize = 0;
            this.BtnCloseTab.FlatStyle = FlatStyle.Flat;
            this.BtnCloseTab.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(162)));
            this.BtnCloseTab.ForeColor = Color.White;
            this.BtnCloseTab.Location = new Point(949, 0);
            this.BtnCloseTab.Name = "BtnCloseTab";
            this.BtnCloseTab.Size = new Size(28, 23);
            this.BtnCloseTab.TabIndex = 0;
            this.BtnCloseTab.Text = "X";
            this.BtnCloseTab.UseVisualStyleBackColor = false;
            this.BtnCloseTab.Visible = false;
            this.BtnCloseTab.Click += new EventHandler(this.BtnCloseTab_Click);
            // 
            // RightMenuTabControl
            // 
            this.RightMenuTabControl.Items.AddRange(new ToolStripItem[] {
            this.RightMenuItemClose});
            this.RightMenuTabControl.Name = "RightMenuTabControl";
            this.RightMenuTabControl.Size = new Size(105, 26);
            // 
            // RightMenuItemClose
            // 
            this.RightMenuItemClose.Name = "RightMenuItemClose";
            this.RightMenuItemClose.Size = new Size(104, 22);
            this.RightMenuItemClose.Text = "Kapat";
            this.RightMenuItemClose.Click += new EventHandler(this.RightMenuItemClose_Click);
            // 
            // lblPageStatus
            // 
            this.lblPageStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblPageStatus.Location = new Point(9, 559);
            this.lblPageStatus.Name = "lblPageStatus";
            this.lblPageStatus.Size = new Size(115, 48);
            this.lblPageStatus.TabIndex = 9;
            this.lblPageStatus.Text = "00:00:00\r\n0 kitap";
            this.lblPageStatus.TextAlign = ContentAlignment.TopCenter;
            this.lblPageStatus.Visible = false;
            // 
            // BtnHistory
            // 
            this.BtnHistory.Location = new Point(4, 36);
            this.BtnHistory.Name = "BtnHistory";
            this.BtnHistory.Size = new Size(125, 25);
            this.BtnHistory.TabIndex = 10;
            this.BtnHistory.Text = "Geçmiş";
            this.BtnHistory.UseVisualStyleBackColor = true;
            this.BtnHistory.Click += new EventHandler(this.BtnHistory_Click);
            // 
            // ChckBoxSwitchPage
            // 
            this.ChckBoxSwitchPage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.ChckBoxSwitchPage.AutoSize = true;
            this.ChckBoxSwitchPage.Location = new Point(24, 639);
            this.ChckBoxSwitchPage.Name = "ChckBoxSwitchPage";
            this.ChckBoxSwitchPage.Size = new Size(73, 17);
            this.ChckBoxSwitchPage.TabIndex = 11;
            this.ChckBoxSwitchPage.Text = "Devam Et";
            this.ChckBoxSwitchPage.UseVisualStyleBackColor = true;
            this.ChckBoxSwitchPage.Visible = false;
            // 
            // PanelBookmarkBar
            // 
            this.PanelBookmarkBar.AllowDrop = true;
            this.PanelBookmarkBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.PanelBookmarkBar.Location = new Point(4, 67);
            this.PanelBookmarkBar.Margin = new Padding(0);
            this.PanelBookmarkBar.Name = "PanelBookmarkBar";
            this.PanelBookmarkBar.Size = new Size(125, 483);
            this.PanelBookmarkBar.TabIndex = 12;
            // 
            // BtnHandleSource
            // 
            this.BtnHandleSource.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.BtnHandleSource.Location = new Point(4, 610);
            this.BtnHandleSource.Name = "BtnHandleSource";
            this.BtnHandleSource.Size = new Size(125, 23);
            this.BtnHandleSource.TabIndex = 13;
            this.BtnHandleSource.Text = "İçeriği İşle";
            this.BtnHandleSource.UseVisualStyleBackColor = true;
            this.BtnHandleSource.Click += new EventHandler(this.BtnHandleSource_Click);
            // 
            // ChromePage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(984, 661);
            this.Controls.Add(this.BtnHandleSource);
            this.Controls.Add(this.PanelBookmarkBar);
            this.Controls.Add(this.ChckBoxSwitchPage);
            this.Controls.Add(this.BtnHistory);
            this.Controls.Add(this.lblPageStatus);
            this.Controls.Add(this.BtnCloseTab);
            this.Controls.Add(this.BtnNewTab);
            this.Controls.Add(this.TabControlBrowser);
            this.Name = "ChromePage";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "İnternet Tarayıcı";
            this.Load += new EventHandler(this.ChromePage_Load);
            this.TabControlBrowser.ResumeLayout(false);
            this.RightMenuTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
