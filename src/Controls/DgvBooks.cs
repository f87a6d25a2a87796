/*
 * Shows a list of books in a grid and offers per-book actions from a right-click menu. Each row is
 * a Book.DisplayObject in DataSourceList, and the full Book lives in Books at the same time. Rows
 * are matched back to their Book by StockCode whenever an action runs. The first
 * DataBindingComplete runs Load once, which sets styles, sizes the columns, builds the menu, adds
 * the hover preview of cover images and attaches the remaining event handlers. All web actions
 * share one browser window in chromePage, which is reopened after the user closes it.
 */
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using BookstoreApp.Views.Browser;
using BookstoreApp.Views.Stock;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BookstoreApp.Controls
{

    public class DgvBooks : DataGridView
    {
        /// <summary>
        /// Hidden child picture box that shows a half-size copy of the hovered cover image beside
        /// the pointer; its Tag holds the row index it last showed.
        /// </summary>
        private PictureBox PicBoxCursor;
        private ContextMenuStrip RightMenuBook;
        private ToolStripMenuItem RightMenuItemCreateBook;
        private ToolStripMenuItem RightMenuItemGetDetail;
        private ToolStripMenuItem RightMenuItemEditBook;
        private ToolStripMenuItem RightMenuItemGoToWebPage;
        private ToolStripMenuItem RightMenuItemGoToIsDeletedWebPage;
        private ToolStripMenuItem RightMenuItemUpdateNadirCode;
        private ToolStripMenuItem RightMenuItemDisplay;
        /// <summary>
        /// Guards Load so styles, menu and handlers are set up only on the first completed binding,
        /// not again on every later rebinding.
        /// </summary>
        private bool Loaded;
        private IContainer components;
        /// <summary>
        /// Full Book objects behind the rows, looked up with Single by StockCode, so each StockCode
        /// must occur exactly once here or the lookup throws.
        /// </summary>
        public List<Book> Books = new List<Book>();
        /// <summary>
        /// The grid's rows; AddBooks and ClearItems change it together with Books so the two stay
        /// paired.
        /// </summary>
        public BindingList<Book.DisplayObject> DataSourceList = new BindingList<Book.DisplayObject>();
        public DgvBooks()
        {
            this.InitializeComponent();
            // The handler is attached before DataSource is set, so the first completed binding,
            // whenever the grid raises it, reaches Load.
            this.DataBindingComplete += DgvBooks_DataBindingComplete;
            this.DataSource = this.DataSourceList;
        }
        /// <summary>
        /// Columns are generated from the bound type only by binding, which is why setup that looks
        /// up "CoverPhoto" and "Price" waits for this event.
        /// </summary>
        private void DgvBooks_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (this.Loaded)
            {
                return;
            }
            this.Load();
            Loaded = true;
        }
        /// <summary>
        /// Expects bound columns named "CoverPhoto", which must be an image column or the cast
        /// throws, and "Price".
        /// </summary>
        private void Load()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            // The styles start from the grid's own, whose font and colours Mono's grid does not fill
            // in for a new style.
            this.DefaultCellStyle = new DataGridViewCellStyle(this.DefaultCellStyle)
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter,
                WrapMode = DataGridViewTriState.True
            };
            this.RowHeadersDefaultCellStyle = new DataGridViewCellStyle(this.RowHeadersDefaultCellStyle)
            {
                Font = new Font("Microsoft Sans Serif", 8F)
            };
            // SetColumnSizes subtracts this width when it shares out the grid width.
            RowHeadersWidth = 50;
            this.ColumnHeadersDefaultCellStyle = new DataGridViewCellStyle(this.ColumnHeadersDefaultCellStyle)
            {
                Alignment = DataGridViewContentAlignment.MiddleCenter
            };
            this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Tall rows give the zoomed cover thumbnails room to be seen.
            this.RowTemplate.Height = 75;
            DataGridViewImageColumn imgCol = (DataGridViewImageColumn)this.Columns["CoverPhoto"];
            // With a null NullValue, rows without a cover stay blank instead of showing the grid's
            // default missing-image picture.
            imgCol.DefaultCellStyle.NullValue = null;
            imgCol.ImageLayout = DataGridViewImageCellLayout.Zoom;
            // "c" formats the price as currency in the current culture.
            this.Columns["Price"].DefaultCellStyle.Format = "c";
            this.SetColumnSizes();
            this.LoadRightMenu();
            // Parenting the box to the grid puts its Location in grid client coordinates, which
            // are the coordinates PointToClient returns in the hover handlers.
            this.PicBoxCursor = new PictureBox() { Visible = false, SizeMode = PictureBoxSizeMode.Zoom, ErrorImage = null, Parent = this };
            this.Controls.Add(PicBoxCursor);
            // These handlers are attached only now, after the columns exist, so a resize never
            // runs SetColumnSizes on an unbound grid.
            this.SizeChanged += new EventHandler(this.DgvBooks_SizeChanged);
            this.RowsAdded += new DataGridViewRowsAddedEventHandler(this.DgvBooks_RowsAdded);
            this.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.DgvBooks_ColumnHeaderMouseClick);
            this.CellMouseEnter += new DataGridViewCellEventHandler(this.DgvBooks_CellMouseEnter);
            this.CellMouseLeave += new DataGridViewCellEventHandler(this.DgvBooks_CellMouseLeave);
            this.CellMouseMove += new DataGridViewCellMouseEventHandler(this.DgvBooks_CellMouseMove);
            // Lets a right-click pick the row under the pointer before the context menu opens.
            this.MouseDown += new MouseEventHandler(this.Dgv_MouseDown);
        }
        private void LoadRightMenu()
        {
            RightMenuBook = new ContextMenuStrip();
            this.RightMenuItemCreateBook = new ToolStripMenuItem();
            this.RightMenuItemGetDetail = new ToolStripMenuItem();
            this.RightMenuItemDisplay = new ToolStripMenuItem();
            this.RightMenuItemEditBook = new ToolStripMenuItem();
            this.RightMenuItemGoToWebPage = new ToolStripMenuItem();
            this.RightMenuItemGoToIsDeletedWebPage = new ToolStripMenuItem();
            this.RightMenuItemUpdateNadirCode = new ToolStripMenuItem();
            // 
            // RightMenuBook
            // 
            this.RightMenuBook.Items.AddRange(new ToolStripItem[] {
            this.RightMenuItemCreateBook,
            this.RightMenuItemDisplay,
            this.RightMenuItemEditBook,
            new ToolStripSeparator(),
            this.RightMenuItemGetDetail,
            this.RightMenuItemGoToWebPage,
            this.RightMenuItemGoToIsDeletedWebPage,
            this.RightMenuItemUpdateNadirCode
            });
            this.RightMenuBook.Name = "RightMenuBook";
            this.RightMenuBook.Size = new Size(192, 92);
            // Opening shows or hides items to fit the selected book and cancels the menu when
            // nothing is selected.
            this.RightMenuBook.Opening += new System.ComponentModel.CancelEventHandler(RightMenuBook_Opening);
            // Attached to the grid itself, so the menu opens on a right-click anywhere in it.
            this.ContextMenuStrip = RightMenuBook;

            // RightMenuItemCreateBook
            // 
            this.RightMenuItemCreateBook.Name = "RightMenuItemCreateBook";
            this.RightMenuItemCreateBook.Size = new Size(191, 22);
            this.RightMenuItemCreateBook.Text = "Stoğa Kaydet";
            this.RightMenuItemCreateBook.Click += new EventHandler(this.RightMenuItemCreateBook_Click);
            // 
            // RightMenuItemGetDetail
            // 
            this.RightMenuItemGetDetail.Name = "RightMenuItemGetDetail";
            this.RightMenuItemGetDetail.Size = new Size(191, 22);
            this.RightMenuItemGetDetail.Text = "Tüm Detayları Al";
            this.RightMenuItemGetDetail.Click += new EventHandler(this.RightMenuItemGetDetail_Click);
            // 
            // RightMenuItemEditBook
            // 
            this.RightMenuItemEditBook.Name = "RightMenuItemEditBook";
            this.RightMenuItemEditBook.Size = new Size(191, 22);
            this.RightMenuItemEditBook.Text = "Düzenle";
            this.RightMenuItemEditBook.Click += new EventHandler(this.RightMenuItemEditBook_Click);
            // 
            // RightMenuItemGoToWebPage
            // 
            this.RightMenuItemGoToWebPage.Name = "RightMenuItemGoToWebPage";
            this.RightMenuItemGoToWebPage.Size = new Size(191, 22);
            this.RightMenuItemGoToWebPage.Text = "Web Sayfasına Git";
            this.RightMenuItemGoToWebPage.Click += new EventHandler(this.RightMenuItemGoToWebPage_Click);
            // 
            // RightMenuItemGoToIsDeletedWebPage
            // 
            this.RightMenuItemGoToIsDeletedWebPage.Name = "RightMenuItemGoToIsDeletedWebPage";
            this.RightMenuItemGoToIsDeletedWebPage.Size = new Size(191, 22);
            this.RightMenuItemGoToIsDeletedWebPage.Text = "Kitap Silinme Durumunu Kontrol Et";
            this.RightMenuItemGoToIsDeletedWebPage.Click += new EventHandler(this.RightMenuItemGoToIsDeletedWebPage_Click);
            // 
            // RightMenuItemUpdateFromNadir
            // 
            this.RightMenuItemUpdateNadirCode.Name = "RightMenuItemUpdateFromNadir";
            this.RightMenuItemUpdateNadirCode.Size = new Size(191, 22);
            this.RightMenuItemUpdateNadirCode.Text = "Nadir Kodunu Değiştir";
            this.RightMenuItemUpdateNadirCode.Click += new EventHandler(this.RightMenuItemUpdateNadirCode_Click);
            // 
            // RightMenuItemDisplay
            // 
            this.RightMenuItemDisplay.Name = "RightMenuItemDisplay";
            this.RightMenuItemDisplay.Size = new Size(191, 22);
            this.RightMenuItemDisplay.Text = "Kitabı Göster";
            this.RightMenuItemDisplay.Click += new EventHandler(this.RightMenuItemDisplay_Click);
        }
        /// <summary>
        /// Chooses between two layouts. In one, seven named columns get fixed widths and the rest
        /// share what is left. In the other, every column but the cover gets an even share. The
        /// even layout wins when the fixed one would leave the flexible columns narrower. For
        /// example, with 10 columns, a 17-pixel scroll bar and Width 1200, flexible =
        /// (1200-50-17-2-605)/3 = 175 and even = (1200-50-17-2-50)/9 = 120, so the fixed layout is
        /// used. At Width 800 they are 42 and 75, so every column but the cover gets 75.
        /// </summary>
        private void SetColumnSizes()
        {
            // 605 is the sum of the seven fixed widths below (50+90+75+50+120+100+120), so
            // flexibleColumnWidth splits what is left among the other columns. Needs more than
            // seven columns, or the division is by zero or a negative count.
            int fixedColumnsWidth = 605;
            int columnsCount = Columns.Count;
            int flexibleColumnWidth = (this.Width - RowHeadersWidth - SystemInformation.VerticalScrollBarWidth - 2 - fixedColumnsWidth) / (columnsCount - 7);
            // Splits the width left after the 50-pixel cover column among all other columns, so it
            // needs at least two columns.
            int evenColumnWidth = (this.Width - RowHeadersWidth - SystemInformation.VerticalScrollBarWidth - 2 - 50) / (columnsCount - 1);
            if (flexibleColumnWidth < evenColumnWidth)
            {
                foreach (DataGridViewColumn column in Columns)
                {
                    if (column.Name == "CoverPhoto")
                    {
                        column.Width = 50;
                    }
                    else
                    {
                        // Math.Max keeps each column at least as wide as its MinimumWidth, even
                        // when the columns together then exceed the grid.
                        column.Width = Math.Max(evenColumnWidth, column.MinimumWidth);
                    }

                }
            }
            else
            {
                foreach (DataGridViewColumn column in Columns)
                {
                    switch (column.Name)
                    {
                        case "CoverPhoto":
                            column.Width = 50;
                            break;
                        case "Barcode":
                            column.Width = 90;
                            break;
                        case "PublishYear":
                            column.Width = 75;
                            break;
                        case "Quantity":
                            column.Width = 50;
                            break;
                        case "UsingState":
                            column.Width = 120;
                            break;
                        case "Price":
                            column.Width = 100;
                            break;
                        case "Source":
                            column.Width = 120;
                            break;
                        default:
                            column.Width = Math.Max(flexibleColumnWidth, column.MinimumWidth);
                            break;
                    }

                }
            }
        }
        /// <summary>
        /// Clears both lists together so rows and Books stay matched; clearing DataSourceList
        /// removes the rows from the grid.
        /// </summary>
        public void ClearItems()
        {
            this.Books.Clear();
            this.DataSourceList.Clear();
        }
        /// <summary>
        /// Appends to what is already shown rather than replacing it. It also sets IsDetailed on
        /// the caller's Book objects, which later decides whether the get-detail menu item is
        /// shown. Each Add to the BindingList adds a grid row, and RowsAdded numbers it.
        /// </summary>
        public void AddBooks(List<Book> books, bool isDetailed)
        {
            this.Books.AddRange(books);
            books.ForEach(b =>
            {
                b.IsDetailed = isDetailed;
                this.DataSourceList.Add(new Book.DisplayObject(b));
            });
        }
        private void DgvBooks_SizeChanged(object? sender, EventArgs e)
        {
            this.SetColumnSizes();
        }
        private void Dgv_MouseDown(object? sender, MouseEventArgs e)
        {
            var dgv = (DataGridView)sender;
            if (e.Button == MouseButtons.Right)
            {
                // HitTest gives -1 for headers and empty space, so right-clicks there leave the
                // selection alone.
                var hti = dgv.HitTest(e.X, e.Y);
                if (hti.ColumnIndex < 0 || hti.RowIndex < 0)
                {
                    return;
                }
                DataGridViewCell cell = dgv[hti.ColumnIndex, hti.RowIndex];
                // A right-click inside an existing selection keeps it, so multi-row actions such
                // as the deleted-status check still see every selected row.
                if (!dgv.SelectedCells.Contains(cell))
                {
                    dgv.ClearSelection();
                    cell.Selected = true;
                }
            }
        }
        /// <summary>
        /// Numbers row headers from 1; for example, 2 rows added at index 3 are labelled "4" and
        /// "5".
        /// </summary>
        private void DgvBooks_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            for (int i = e.RowIndex; i < e.RowIndex + e.RowCount; i++)
                Rows[i].HeaderCell.Value = (i + 1).ToString();
        }
        private void DgvBooks_ColumnWidthChanged(object? sender, DataGridViewColumnEventArgs e)
        {
            this.Text = e.Column.Name + ": " + e.Column.Width;
        }
        /// <summary>
        /// Clicking any column header sorts by that column through ControlUtil.DgvSort, typed to
        /// the row objects.
        /// </summary>
        private void DgvBooks_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            ControlUtil.DgvSort<Book.DisplayObject>(this, e.ColumnIndex);
        }
        /// <summary>
        /// Shows the preview only for an image cell whose value is not null. The box is sized to
        /// half the image, so a 200x300 cover gives 100x150. It is placed 3 pixels right and down
        /// from the pointer.
        /// </summary>
        private void DgvBooks_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            if (this.Columns[e.ColumnIndex] is not DataGridViewImageColumn)
            {
                return;
            }
            Image? img = (Image?)((DataGridViewImageCell)this[e.ColumnIndex, e.RowIndex]).Value;
            if (img == null)
            {
                return;
            }
            // Convert.ToInt32 reads a null Tag as 0. Before the first preview, row 0 therefore
            // matches, but the box is still hidden, so the check passes. Re-entering the row
            // already shown is skipped only while its preview is visible.
            if (e.RowIndex == Convert.ToInt32(this.PicBoxCursor.Tag) && PicBoxCursor.Visible)
            {
                return;
            }
            PicBoxCursor.Size = new Size(img.Width / 2, img.Height / 2);
            this.PicBoxCursor.Image = img;
            Point pt = this.PointToClient(Cursor.Position);
            PicBoxCursor.Location = new Point(pt.X + 3, pt.Y + 3);
            PicBoxCursor.Visible = true;
            PicBoxCursor.Tag = e.RowIndex;
        }
        /// <summary>
        /// Keeps a visible preview following the pointer while the pointer stays over an image
        /// cell.
        /// </summary>
        private void DgvBooks_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            if (Columns[e.ColumnIndex] is not DataGridViewImageColumn)
            {
                return;
            }
            if (PicBoxCursor.Visible)
            {
                Point pt = this.PointToClient(Cursor.Position);
                this.PicBoxCursor.Location = new Point(pt.X + 3, pt.Y + 3);
            }
        }
        /// <summary>
        /// Hides the preview when the pointer leaves an image cell. Tag is kept, but because the
        /// box is now hidden, entering the same row again shows it anew.
        /// </summary>
        private void DgvBooks_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            if (this.Columns[e.ColumnIndex] is not DataGridViewImageColumn)
            {
                return;
            }
            this.PicBoxCursor.Visible = false;
        }
        /// <summary>
        /// Only the first entry of SelectedRows decides which items appear. Get-detail shows for
        /// books not yet detailed. Edit and code update show only for Stock books. Web page shows
        /// when there is a DetailUrl or a NadirCode. Create, display and deleted-status are always
        /// shown.
        /// </summary>
        private void RightMenuBook_Opening(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.SelectedRows.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            Book book = this.GetBookFromDgvSelectedRow();
            RightMenuItemGetDetail.Visible = !book.IsDetailed;
            RightMenuItemEditBook.Visible = book.Source == BookSource.Stock;
            RightMenuItemGoToWebPage.Visible = !string.IsNullOrEmpty(book.DetailUrl) || !string.IsNullOrEmpty(book.NadirCode);
            RightMenuItemUpdateNadirCode.Visible = book.Source == BookSource.Stock;
        }
        /// <summary>
        /// Opens the create form modally in Insert mode, prefilled with the selected book; the
        /// using disposes it once the dialog closes.
        /// </summary>
        private void RightMenuItemCreateBook_Click(object? sender, EventArgs e)
        {
            Book book = this.GetBookFromDgvSelectedRow();
            using BookCreatePage form = new BookCreatePage(TransactionMethod.Insert, book);
            form.ShowDialog();
        }
        /// <summary>
        /// Only Dr books do anything here. Their product page fills the Book, the values are copied
        /// into the row object and the grid is repainted. Row and Book are read before the await,
        /// so a selection change during the fetch does not redirect the update.
        /// </summary>
        private async void RightMenuItemGetDetail_Click(object? sender, EventArgs e)
        {
            Book.DisplayObject bookDO = (Book.DisplayObject)this.SelectedRows[0].DataBoundItem;
            Book book = this.Books.Single(b => b.StockCode == bookDO.StockCode);
            switch (book.Source)
            {
                case BookSource.Dr:
                    await SearchUtil.SetBookPropertiesFromDrProductPage(book);
                    bookDO.SetProperties(book);
                    this.Refresh();
                    break;
                case BookSource.Stock:
                    break;
                case BookSource.NadirTuba:
                    break;
                case BookSource.NadirOther:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Same form as create, opened in Update mode for the selected book.
        /// </summary>
        private void RightMenuItemEditBook_Click(object? sender, EventArgs e)
        {
            Book book = this.GetBookFromDgvSelectedRow();
            using BookCreatePage form = new BookCreatePage(TransactionMethod.Update, book);
            form.ShowDialog();
        }
        private void RightMenuItemGoToWebPage_Click(object? sender, EventArgs e)
        {
            Book book = this.GetBookFromDgvSelectedRow();
            this.GoToWebPage(book);
        }
        /// <summary>
        /// Prefers DetailUrl over NadirCode, and does nothing when both are empty. The first call
        /// opens and shows the shared window. Later calls open a tab for a URL, or pass the code to
        /// GoToBookByNadirCode.
        /// </summary>
        private void GoToWebPage(Book book)
        {
            if (!string.IsNullOrEmpty(book.DetailUrl))
            {
                if (this.chromePage == null)
                {
                    chromePage = new ChromePage(book.DetailUrl);
                    chromePage.FormClosed += ChromePage_FormClosed;
                    chromePage.Show();
                }
                else
                {
                    chromePage.CreateNewTab(book.DetailUrl);
                }
            }
            else if (!string.IsNullOrEmpty(book.NadirCode))
            {
                if (this.chromePage == null)
                {
                    chromePage = new ChromePage(null);
                    chromePage.FormClosed += ChromePage_FormClosed;
                    chromePage.Show();
                    chromePage.GoToBookByNadirCode(book.NadirCode, false);
                }
                else
                {
                    chromePage.GoToBookByNadirCode(book.NadirCode);
                }
            }
        }
        /// <summary>
        /// Builds one address per selected book from a fixed page address with the book's NadirCode
        /// as a query value. The first address opens the shared window if none is open, and each
        /// later one becomes a new tab.
        /// </summary>
        private void RightMenuItemGoToIsDeletedWebPage_Click(object? sender, EventArgs e)
        {
            List<Book> books = this.GetBooksFromDgvSelectedRows();
            foreach (Book book in books)
            {
                string url = @$"https://www.nadirkitap.com/banaozel_kitaplarim_silinenler.php?kitaplarimdaara=Ara&urunkodu={book.NadirCode}&rafkodu=&kitaplarimkelime=&kitaplarimyazar=&kitaplarimyayinevi=";
                if (this.chromePage == null)
                {
                    chromePage = new ChromePage(url);
                    chromePage.FormClosed += ChromePage_FormClosed;
                    chromePage.Show();
                }
                else
                {
                    chromePage.CreateNewTab(url);
                }
            }
        }
        /// <summary>
        /// Shared by every web action; null means no window is open, and the next action then
        /// creates one.
        /// </summary>
        private ChromePage chromePage;
        /// <summary>
        /// Clearing the field when the window closes makes the next action open a fresh window
        /// instead of using the closed one.
        /// </summary>
        private void ChromePage_FormClosed(object? sender, FormClosedEventArgs e)
        {
            chromePage = null;
        }
        private async void RightMenuItemUpdateNadirCode_Click(object? sender, EventArgs e)
        {
            Book book = this.GetBookFromDgvSelectedRow();
            // The prompt shows the current code, or a placeholder word when the book has none.
            string text = string.IsNullOrEmpty(book.NadirCode) ? "boş" : book.NadirCode;
            text = ControlUtil.ShowPromptDialog("Kitabın NadirKitap.com'daki ürün kodunu yazın.\nŞimdiki kodu: " + text, "Nadir Kodu Değiştir", "");
            // An empty answer stops here without calling the service.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // On success the in-memory Book takes the new NadirCode too.
            Response res = await BookService.UpdateNadirCode(book.Id, text);
            if (res.State == ResponseState.Success)
            {
                book.NadirCode = text;
                ControlUtil.SendNotification(ControlUtil.GetParentForm(this), "Kaydedildi");
            }
            else
            {
                ControlUtil.DisplayErrorMessage("Hata", "Nadir kodu güncellenemedi!");
            }
        }
        /// <summary>
        /// Opened with Show, so it is modeless and several detail windows can be open at once.
        /// </summary>
        private void RightMenuItemDisplay_Click(object? sender, EventArgs e)
        {
            BookDetailPage form = new BookDetailPage(this.GetBookFromDgvSelectedRow());
            form.Show();
        }
        /// <summary>
        /// Requires at least one selected row, or the index throws; the first entry of SelectedRows
        /// is mapped to its Book by StockCode.
        /// </summary>
        public Book GetBookFromDgvSelectedRow()
        {
            Book.DisplayObject bookDO = (Book.DisplayObject)this.SelectedRows[0].DataBoundItem;
            return this.Books.Single(b => b.StockCode == bookDO.StockCode);
        }
        /// <summary>
        /// Returns one Book per selected row, in the order of SelectedRows.
        /// </summary>
        private List<Book> GetBooksFromDgvSelectedRows()
        {
            List<Book> books = new List<Book>();
            foreach (DataGridViewRow row in this.SelectedRows)
            {
                Book.DisplayObject bookDO = (Book.DisplayObject)row.DataBoundItem;
                books.Add(this.Books.Single(b => b.StockCode == bookDO.StockCode));
            }
            return books;
        }
        /// <summary>
        /// Walks every row in display order, one second apart. Because the loop awaits, the UI
        /// stays responsive, and the first row opens the window so later rows become tabs or
        /// navigations. Rows with neither a URL nor a code open nothing but still take their
        /// second.
        /// </summary>
        public async void OpenAllRowsWebPage()
        {
            foreach (DataGridViewRow row in this.Rows)
            {
                Book.DisplayObject bookDO = (Book.DisplayObject)row.DataBoundItem;
                Book book = this.Books.Single(b => b.StockCode == bookDO.StockCode);
                this.GoToWebPage(book);
                await Task.Delay(1000);
            }
        }
        /// <summary>
        /// Disposes the components container, then the grid through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
