/*
 * ShelfBooks holds the whole chosen shelf, fetched once per selection, and every page is cut from
 * it in memory, so paging makes no service call. Choosing a shelf resets the pager to page 1, and
 * PageChanged redraws from the same list. Selecting a row replaces the card in the right panel,
 * and a click on the card opens that book's detail page.
 */
using BookstoreApp.Controls;
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using BookstoreApp.Views.Browser;
using BookstoreApp.Views.Stock;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Views
{
    /// <summary>
    /// The main window: the shelves, the chosen shelf's books a page at a time, the selected book's
    /// card, and the commands that open the other screens.
    /// </summary>
    public class MainPage : Form
    {
        private ToolStrip ToolStripMain;
        private ListBox LstBoxShelfs;
        private DgvBooks DgvBooks;
        private PaginationView PaginationView;
        private Panel PanelBookView;
        private List<Book> ShelfBooks = new List<Book>();

        public MainPage()
        {
            InitializeComponent();
        }

        private async void MainPage_Load(object sender, EventArgs e)
        {
            List<string> shelfs = await BookService.GetShelfs();
            LstBoxShelfs.Items.AddRange(shelfs.ToArray());
        }

        private async void LstBoxShelfs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LstBoxShelfs.SelectedItem == null)
                return;
            ShelfBooks = await BookService.GetListByShelf(LstBoxShelfs.SelectedItem.ToString());
            // The page count is the ceiling of count / PageSize, and at least 1. With PageSize 20,
            // 45 books give (45 + 19) / 20 = 3 pages, and an empty shelf still gives 1.
            PaginationView.TotalPage = Math.Max(1, (ShelfBooks.Count + PaginationView.PageSize - 1) / PaginationView.PageSize);
            PaginationView.CurrentPage = 1;
            ShowPage();
        }

        private void ShowPage()
        {
            // A header click binds the grid to a sorted copy; a new page goes back to the grid's own list.
            DgvBooks.DataSource = DgvBooks.DataSourceList;
            DgvBooks.ClearItems();
            var size = PaginationView.PageSize;
            // Page 3 with PageSize 20 skips 40 books and takes up to 20, so the last page may be
            // short.
            DgvBooks.AddBooks(ShelfBooks.Skip((PaginationView.CurrentPage - 1) * size).Take(size).ToList(), true);
        }

        private void DgvBooks_SelectionChanged(object sender, EventArgs e)
        {
            if (DgvBooks.SelectedRows.Count == 0)
                return;
            var book = DgvBooks.GetBookFromDgvSelectedRow();
            foreach (Control control in PanelBookView.Controls)
                control.Dispose();
            var bookView = new BookView(book) { Dock = DockStyle.Fill };
            bookView.Click += (s, a) => new BookDetailPage(book).Show();
            PanelBookView.Controls.Add(bookView);
        }

        /// <summary>
        /// Fill is added first because WinForms docks from the last-added control backward. The
        /// toolbar, shelf list, card panel and pager therefore claim their edges, and DgvBooks gets
        /// whatever space is left.
        /// </summary>
        private void InitializeComponent()
        {
            ToolStripMain = new ToolStrip();
            LstBoxShelfs = new ListBox { Dock = DockStyle.Left, Width = 150 };
            DgvBooks = new DgvBooks { Dock = DockStyle.Fill, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = true, ReadOnly = true };
            PaginationView = new PaginationView { Dock = DockStyle.Bottom };
            PanelBookView = new Panel { Dock = DockStyle.Right, Width = 300 };
            ToolStripMain.Items.Add("Yeni Kitap", null, (s, e) => new BookCreatePage(TransactionMethod.Insert).Show());
            ToolStripMain.Items.Add("Dışarı Aktar", null, (s, e) => new ExportPage().Show());
            ToolStripMain.Items.Add("Kategoriler", null, async (s, e) => new CategoriesPage(await BookCategoryService.GetAll(), null).Show());
            ToolStripMain.Items.Add("Tarayıcı", null, (s, e) => new ChromePage().Show());
            ToolStripMain.Items.Add("Nadir Kodlarıyla Sil", null, (s, e) => FileUtil.DeleteBooksByNadirCodes(this));
            LstBoxShelfs.SelectedIndexChanged += LstBoxShelfs_SelectedIndexChanged;
            DgvBooks.SelectionChanged += DgvBooks_SelectionChanged;
            PaginationView.PageChanged += (s, e) => ShowPage();
            Controls.Add(DgvBooks);
            Controls.Add(PaginationView);
            Controls.Add(PanelBookView);
            Controls.Add(LstBoxShelfs);
            Controls.Add(ToolStripMain);
            ClientSize = new System.Drawing.Size(1200, 700);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Kitabevi";
            Load += MainPage_Load;
        }
    }
}
