using BookstoreApp.Controls;
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Views;
using BookstoreApp.Views.Stock;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BookstoreApp.Tests
{
    public class StockTests : UiTest
    {
        /// <summary>
        /// "R" followed by six hex digits of a new GUID, so each test's books are on a shelf no
        /// other test uses.
        /// </summary>
        private static string NewShelf() => "R" + Guid.NewGuid().ToString("N").Substring(0, 6);

        private static List<Book> Store(string shelf, int count)
        {
            // Book i is named "Kitap 01", "Kitap 02", … and priced 10 + i, so three books cost 11,
            // 12 and 13, which the sorting and Excel tests rely on.
            var books = Enumerable.Range(1, count).Select(i => new Book { Name = $"Kitap {i:00}", Author = "Yazar", Shelf = shelf, Quantity = 1, Price = 10 + i }).ToList();
            foreach (var book in books)
            {
                // Stock codes count tenths of a second, so inserts are spaced to keep them apart.
                System.Threading.Thread.Sleep(110);
                var response = Ui.Await(BookService.Insert(book));
                // The id the service returns is kept on the book so Reload and the update calls
                // can address it later.
                book.Id = response.Id;
            }
            return books;
        }

        /// <summary>
        /// A blank PNG of the given width and height 10, saved in the work folder; the width tells
        /// the photos apart after they have been stored and read back.
        /// </summary>
        private static string ImageFile(int width)
        {
            var path = System.IO.Path.Combine(Setup.WorkFolder, Guid.NewGuid().ToString("N") + ".png");
            new System.Drawing.Bitmap(width, 10).Save(path, System.Drawing.Imaging.ImageFormat.Png);
            return path;
        }

        /// <summary>Answers a file dialog with the given files, as if they had been chosen in it.</summary>
        private static bool FileDialog(Form form, params string[] files)
        {
            // Any other form returns false, so the timer closes it and records its text in
            // Dialogs.
            if (form.GetType().Name != "DialogForm")
                return false;
            // The dialog reads its folder in the background first; closing it before that is done hangs Mono.
            Ui.Pump(1000);
            // Mono's dialog form keeps its FileDialog in the owner field; writing fileNames there
            // makes FileName and FileNames return the given files, and DialogResult OK then closes
            // the form as if they had been picked.
            var dialog = form.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            typeof(FileDialog).GetField("fileNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, files);
            typeof(FileDialog).GetField("disable_form_closed_event", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, true);
            form.DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>
        /// Takes the first button with this text anywhere in the form, including nested panels.
        /// </summary>
        private static void Click(Form form, string text) => Ui.All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

        private static void Type(Form form, string name, string text) => Ui.Find<TextBox>(form, name).Text = text;

        /// <summary>
        /// A book with every publication field set; each width gives one blank photo 10 pixels
        /// high, and no widths gives a book without photos.
        /// </summary>
        private static Book StoreWithPhotos(string shelf, params int[] widths)
        {
            var book = new Book { Name = "Resimli", Author = "Yazar", Publisher = "Yayın", PublishYear = 1990, PublishPlace = "İstanbul", Shelf = shelf, Quantity = 2, Price = 20 };
            foreach (var width in widths)
            {
                var photo = new Photo { Name = Guid.NewGuid().ToString("N") + ".png" };
                photo.SetContent(new System.Drawing.Bitmap(width, 10));
                book.Photos.Add(photo);
            }
            // Same spacing as in Store, so this book's stock code differs from one stored just
            // before it.
            System.Threading.Thread.Sleep(110);
            book.Id = Ui.Await(BookService.InsertWithPhotos(book)).Id;
            return book;
        }

        /// <summary>
        /// Each call opens a new MainPage. The count is the number of rows expected on the first
        /// page, not the number of books: twelve books show ten.
        /// </summary>
        private static DgvBooks OpenShelf(string shelf, int count)
        {
            var main = new MainPage();
            main.Show();
            var shelfs = Ui.Find<ListBox>(main);
            Ui.WaitFor(() => shelfs.Items.Contains(shelf), "the shelf list");
            shelfs.SelectedItem = shelf;
            var grid = Ui.Find<DgvBooks>(main);
            Ui.WaitFor(() => grid.Rows.Count == count, "the shelf's books");
            return grid;
        }

        private static void Choose(DgvBooks grid, int row, string menuItem)
        {
            // The menu opens on a right-click, which selects the clicked row.
            var cell = grid.GetCellDisplayRectangle(grid.FirstDisplayedScrollingColumnIndex, row, true);
            // OnMouseDown is protected, so it is invoked by reflection with a right-button press
            // two pixels inside the row's first displayed cell.
            typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, cell.X + 2, cell.Y + 2, 0) });
            grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == menuItem).PerformClick();
        }

        /// <summary>
        /// Opens a new MainPage and clicks the toolbar item with this text; the window is returned
        /// so tests can check its title and cursor afterwards.
        /// </summary>
        private static MainPage Command(string text)
        {
            var main = new MainPage();
            main.Show();
            Ui.Find<ToolStrip>(main).Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
            return main;
        }

        /// <summary>
        /// Reads the book again from the service by id; Single fails unless exactly one book comes
        /// back.
        /// </summary>
        private static Book Reload(Book book) => Ui.Await(BookService.GetListByIds(new[] { book.Id })).Single();

        [Test]
        public void EditChangesThePriceAndRemovesAPhoto()
        {
            var shelf = NewShelf();
            var book = StoreWithPhotos(shelf, 20, 30);
            var grid = OpenShelf(shelf, 1);
            // The edit form is answered from the message loop, so the answer can wait for the
            // stored photos to load before it changes anything.
            Answer = form =>
            {
                if (!(form is BookCreatePage page))
                    return false;
                var images = Ui.Find<Panel>(page, "PanelImages");
                Ui.WaitFor(() => images.Controls.Count == 2, "the stored photos");
                Assert.That(Ui.Find<TextBox>(page, "TxtBoxName").Text, Is.EqualTo("Resimli"));
                // Typed with a comma as the decimal mark; 25,50 has to be saved as 25.5.
                Type(page, "TxtBoxPrice", "25,50");
                // Removes the first photo, the one 20 pixels wide, so the one left must be 30
                // wide.
                Ui.Find<Button>(images.Controls[0], "X").PerformClick();
                Click(page, "KAYDET");
                Ui.WaitFor(() => Notified("Kitap güncellendi"), "the notice");
                page.Close();
                return true;
            };
            Choose(grid, 0, "Düzenle");
            var stored = Reload(book);
            Assert.That((stored.Price, stored.Photos.Count, Ui.Await(stored.Photos[0].GetContent()).Width), Is.EqualTo((25.5, 1, 30)));

            // Starts as true, so the assertion also fails if the second edit form is never
            // answered.
            bool saved = true;
            Answer = form =>
            {
                if (!(form is BookCreatePage page))
                    return false;
                Ui.WaitFor(() => Ui.Find<Panel>(page, "PanelImages").Controls.Count == 1, "the stored photo");
                int notices = Application.OpenForms.OfType<NotificationPage>().Count();
                Click(page, "KAYDET");
                Ui.Pump(1000);
                // Saving without changes must show no new notification within a second, and below
                // the book's UpdatedTime must be unchanged, so nothing was sent.
                saved = Application.OpenForms.OfType<NotificationPage>().Count() > notices;
                page.Close();
                return true;
            };
            Choose(grid, 0, "Düzenle");
            Assert.That(saved, Is.False);
            Assert.That(Reload(book).UpdatedTime, Is.EqualTo(stored.UpdatedTime));
        }

        [Test]
        public void DetailsShowEveryFieldAndMoveBetweenPhotos()
        {
            var shelf = NewShelf();
            StoreWithPhotos(shelf, 20, 30);
            StoreWithPhotos(shelf);
            // The book with photos was stored first and is expected in row 0; the book without
            // photos is in row 1.
            var grid = OpenShelf(shelf, 2);
            Choose(grid, 0, "Kitabı Göster");
            var page = Application.OpenForms.OfType<BookDetailPage>().Single();
            var fields = Ui.Find<DataGridView>(page, "DgvFields");
            var picture = Ui.Find<PictureBox>(page, "PicBoxPhoto");
            Ui.WaitFor(() => picture.Tag != null, "the first photo");
            Assert.That(fields.Rows.Count, Is.EqualTo(18));
            // Finds a field row by the label in its first cell and returns the text of its second
            // cell.
            string Field(string name) => (string)fields.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name).Cells[1].Value;
            // Publisher, year and place are joined with commas, and the price is shown with two
            // decimals, a comma decimal mark and the lira sign.
            Assert.That((Field("Yayınevi"), Field("Fiyatı")), Is.EqualTo(("Yayın, 1990, İstanbul", "20,00 ₺")));
            Assert.That(picture.Image.Width, Is.EqualTo(20));
            Click(page, ">");
            // The picture's Tag holds the 1-based number of the photo shown; on the last of two
            // photos ">" is disabled and "<" enabled.
            Ui.WaitFor(() => (int)picture.Tag == 2, "the second photo");
            Assert.That((picture.Image.Width, Ui.Find<Button>(page, ">").Enabled, Ui.Find<Button>(page, "<").Enabled), Is.EqualTo((30, false, true)));
            Ui.Find<TextBox>(page, "TxtBoxPhotoNumber").Text = "1";
            Ui.WaitFor(() => (int)picture.Tag == 1, "the first photo again");
            page.Close();

            Choose(grid, 1, "Kitabı Göster");
            page = Application.OpenForms.OfType<BookDetailPage>().Single();
            Ui.WaitFor(() => Ui.Find<DataGridView>(page, "DgvFields").Rows.Count == 18, "the fields");
            // With no photos, the photo half of the split is collapsed.
            Assert.That(Ui.Find<SplitContainer>(page).Panel2Collapsed, Is.True);
        }

        [Test]
        public void GridSortsAndItsMenuActsOnTheSelectedBook()
        {
            var shelf = NewShelf();
            var books = Store(shelf, 3);
            var grid = OpenShelf(shelf, 3);
            // OnColumnHeaderMouseClick is protected; it is invoked with row -1 for a click on the
            // Price header.
            var sort = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var price = grid.Columns["Price"].Index;
            sort.Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(price, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
            Assert.That(((IEnumerable<Book.DisplayObject>)grid.DataSource).Select(b => b.Price), Is.EqualTo(new[] { 11d, 12, 13 }));
            sort.Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(price, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
            // A second click on the same header reverses the order, so row 0 now holds books[2],
            // priced 13.
            Assert.That(((IEnumerable<Book.DisplayObject>)grid.DataSource).Select(b => b.Price), Is.EqualTo(new[] { 13d, 12, 11 }));

            string typed = "";
            Answer = form =>
            {
                if (form.Text != "Nadir Kodu Değiştir")
                    return false;
                Ui.Find<TextBox>(form).Text = typed;
                Ui.Find<Button>(form).PerformClick();
                return true;
            };
            // First with an empty code: after the pause the book must still have no Nadir code.
            Choose(grid, 0, "Nadir Kodunu Değiştir");
            Ui.Pump(300);
            Assert.That(Reload(books[2]).NadirCode, Is.Null);
            typed = "123456";
            Choose(grid, 0, "Nadir Kodunu Değiştir");
            Ui.WaitFor(() => Notified("Kaydedildi"), "the notice");
            Assert.That(Reload(books[2]).NadirCode, Is.EqualTo("123456"));

            string filledName = null;
            Answer = form =>
            {
                if (!(form is BookCreatePage page))
                    return false;
                filledName = Ui.Find<TextBox>(page, "TxtBoxName").Text;
                page.Close();
                return true;
            };
            // Row 1 is Kitap 02 (price 12); the form this opens has to be filled in with that
            // book's name.
            Choose(grid, 1, "Stoğa Kaydet");
            Assert.That(filledName, Is.EqualTo("Kitap 02"));

            // Rows show display objects, so the grid's Book for a row is matched by its StockCode.
            Book BookAt(int row) => grid.Books.Single(b => b.StockCode == ((Book.DisplayObject)grid.Rows[row].DataBoundItem).StockCode);
            BookAt(0).DetailUrl = BookstoreApp.Utils.WebUtil.ServiceUrl + "photos/none";
            Choose(grid, 0, "Web Sayfasına Git");
            Choose(grid, 1, "Kitap Silinme Durumunu Kontrol Et");
            // Both menu items open their pages as tabs of a single browser window; a tab's Address
            // is set once its page has started to load.
            var browser = Application.OpenForms.OfType<BookstoreApp.Views.Browser.ChromePage>().Single();
            var tabs = Ui.All(browser).OfType<ChromeTab>().ToList();
            Ui.WaitFor(() => tabs.All(t => t.Chrome.Address != null), "the pages to load");
            var addresses = tabs.Select(t => t.Chrome.Address).ToList();
            Assert.That(addresses, Has.Count.EqualTo(2).And.Contains(BookAt(0).DetailUrl));
            // The deletion check opens the site's deleted-books page with the row's Nadir code in
            // its urunkodu parameter.
            Assert.That(addresses, Has.One.StartsWith("https://www.nadirkitap.com/banaozel_kitaplarim_silinenler.php?").And.Contains("urunkodu=" + BookAt(1).NadirCode + "&"));

            grid.ContextMenuStrip.Show(grid, System.Drawing.Point.Empty);
            // Shown at the grid's corner rather than through a right-click on a row, the menu must
            // not offer "Tüm Detayları Al".
            Assert.That(grid.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Tüm Detayları Al").Available, Is.False);
            grid.ContextMenuStrip.Close();
        }

        [Test]
        public void CategoriesAreMappedAndOnlyNewOnesSent()
        {
            var shelf = NewShelf();
            var book = Store(shelf, 1)[0];
            book.Category = "Kategori " + shelf;
            // The book is saved with a category named after the shelf, so the categories page must
            // list it in its Nadir column.
            Ui.Await(BookService.Update(book, true));
            Command("Kategoriler");
            Ui.WaitFor(() => Application.OpenForms.OfType<CategoriesPage>().Any(), "the categories page");
            var page = Application.OpenForms.OfType<CategoriesPage>().Single();
            var grid = Ui.Find<DataGridView>(page, "DgvCategories");
            Ui.WaitFor(() => grid.Rows.Cast<DataGridViewRow>().Any(r => (string)r.Cells["Nadir"].Value == book.Category), "the book's category");
            Click(page, "Kaydet");
            Ui.Pump(300);
            // With no Kitantik value set, saving sends nothing: the page stays open and no
            // notification shows.
            Assert.That(page.Visible && !Application.OpenForms.OfType<NotificationPage>().Any(), Is.True);

            // Once the Kitantik cell is filled, saving must notify and the service must return the
            // mapping.
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Nadir"].Value == book.Category).Cells["Kitantik"].Value = "Kitantik " + shelf;
            Click(page, "Kaydet");
            Ui.WaitFor(() => Notified("Kategoriler güncellendi"), "the notice");
            Assert.That(Ui.Await(BookCategoryService.GetAll()).Single(c => c.Nadir == book.Category).Kitantik, Is.EqualTo("Kitantik " + shelf));
        }

        [Test]
        public void ExportWritesTheShelvesBooksToExcel()
        {
            var shelf = NewShelf();
            Store(shelf, 2);
            var page = new ExportPage();
            page.Show();
            Click(page, "Dışarı Aktar");
            // Exporting with no shelf in the list shows this warning, which the timer records.
            Ui.WaitFor(() => Dialogs.Contains("Raf eklemeniz gerekiyor!"), "the no-shelf warning");

            var box = Ui.Find<TextBox>(page, "TxtBoxShelf");
            var shelfs = Ui.Find<ListBox>(page, "LstBoxShelf");
            var enter = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Enter adds the typed shelf; the blank entry and the repeat are not added, so the
            // list ends with one shelf.
            foreach (var text in new[] { "Boş" + shelf, " ", "Boş" + shelf })
            {
                box.Text = text;
                enter.Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
            }
            Assert.That(shelfs.Items.Cast<string>(), Is.EqualTo(new[] { "Boş" + shelf }));
            Click(page, "Dışarı Aktar");
            // That shelf has no books, so the export stops with this notice.
            Ui.WaitFor(() => Dialogs.Contains("Hiç kitap yok!"), "the no-book notice");
            shelfs.SelectedIndex = 0;
            // Sil removes the selected shelf from the list.
            shelfs.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Sil").PerformClick();
            Assert.That(shelfs.Items.Count, Is.EqualTo(0));

            box.Text = shelf;
            Click(page, "Raf Ekle");
            // Saved under the offered name in the working folder, the file is not read by the next export.
            Answer = form => FileDialog(form, System.IO.Path.Combine(Setup.WorkFolder, "Kitaplar.xlsx"));
            Click(page, "Dışarı Aktar");
            // The relative name resolves in the work folder, which Setup made the current
            // directory.
            Ui.WaitFor(() => System.IO.File.Exists("Kitaplar.xlsx"), "the first Excel file");
            var path = System.IO.Path.Combine(Setup.WorkFolder, shelf + ".xlsx");
            Answer = form => FileDialog(form, path);
            Click(page, "Dışarı Aktar");
            Ui.WaitFor(() => System.IO.File.Exists(path), "the Excel file");
            using var package = new OfficeOpenXml.ExcelPackage(new System.IO.FileInfo(path));
            var sheet = package.Workbook.Worksheets["Kitaplar"];
            // Row 1 holds the headers, with KİTAP ADI in column 1 and AÇIKLAMA in column 23; the
            // last row is 3, the header plus two books.
            Assert.That((sheet.Cells[1, 1].Text, sheet.Cells[1, 23].Text, sheet.Dimension.End.Row), Is.EqualTo(("KİTAP ADI", "AÇIKLAMA", 3)));
            // Row 3 is Kitap 02, so column 2 holds its price 12 and column 6 the shelf name.
            Assert.That((sheet.Cells[2, 1].Text, sheet.Cells[3, 2].GetValue<double>(), sheet.Cells[3, 6].Text), Is.EqualTo(("Kitap 01", 12d, shelf)));
            // Temizle empties the whole shelf list.
            shelfs.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "Temizle").PerformClick();
            Assert.That(shelfs.Items.Count, Is.EqualTo(0));
        }

        [Test]
        public void NadirCodesFileDeletesItsBooksInBatches()
        {
            var shelf = NewShelf();
            // 250 codes, the shelf name followed by 0 to 249, so none can match another test's
            // books.
            var codes = Enumerable.Range(0, 250).Select(i => shelf + i).ToList();
            var books = Store(shelf, 3);
            // Three books get the codes at 5, 150 and 249, spread from the start to the end of the
            // list.
            foreach (var (book, index) in books.Zip(new[] { 5, 150, 249 }, (b, i) => (b, i)))
                Ui.Await(BookService.UpdateNadirCode(book.Id, codes[index]));
            // One quoted code per line, written to the current directory, which Setup set to the
            // work folder.
            System.IO.File.WriteAllText("Book_NadirCodes.csv", string.Join("\r\n", codes.Select(c => "\"" + c + "\"")));
            var main = Command("Nadir Kodlarıyla Sil");
            // The program reports the number of books it deleted in a dialog; all three had codes
            // in the file.
            Ui.WaitFor(() => Dialogs.Contains("3"), "the count");
            Assert.That(Ui.Await(BookService.GetListByShelf(shelf)), Is.Empty);
            // Once it is done, the main window's title is back to "Kitabevi" and its cursor is the
            // default.
            Assert.That((main.Text, main.Cursor), Is.EqualTo(("Kitabevi", Cursors.Default)));

            System.IO.File.Delete("Book_NadirCodes.csv");
            main = Command("Nadir Kodlarıyla Sil");
            // With the file deleted, the dialog names the missing file and the cursor is still put
            // back.
            Ui.WaitFor(() => Dialogs.Any(d => d.Contains("Book_NadirCodes.csv")), "the missing file");
            Assert.That(main.Cursor, Is.EqualTo(Cursors.Default));
        }

        [Test]
        public void NewBookIsStoredWithItsPhotos()
        {
            Command("Yeni Kitap");
            var page = Application.OpenForms.OfType<BookCreatePage>().Single();
            var shelf = NewShelf();
            Type(page, "TxtBoxName", "Yeni Kitap");
            Type(page, "TxtBoxAuthor", "Bir Yazar");
            Type(page, "TxtBoxShelf", shelf);
            Type(page, "TxtBoxPrice", "12x");
            // A price that is not a number sets an error on its box; 12,5 clears it.
            Assert.That(Ui.Field<ErrorProvider>(page, "errorProvider").GetError(Ui.Find<TextBox>(page, "TxtBoxPrice")), Is.Not.Empty);
            Type(page, "TxtBoxPrice", "12,5");
            Assert.That(Ui.Field<ErrorProvider>(page, "errorProvider").GetError(Ui.Find<TextBox>(page, "TxtBoxPrice")), Is.Empty);
            string first = ImageFile(20), second = ImageFile(30), broken = System.IO.Path.Combine(Setup.WorkFolder, "bozuk.png");
            System.IO.File.WriteAllText(broken, "resim değil");
            // The first file is not an image; it must bring up the "Resim Gösterilemedi!" notice
            // while the two real images load.
            Answer = form => FileDialog(form, broken, first, second);
            Click(page, "Resim Ekle");
            var images = Ui.Find<Panel>(page, "PanelImages");
            // An image view counts as loaded once its Image has a Tag.
            Ui.WaitFor(() => images.Controls.OfType<ImageView>().Count(v => v.Image?.Tag != null) == 2 && Notified("Resim Gösterilemedi!"), "the two photos");
            Click(page, "KAYDET");
            Ui.WaitFor(() => Notified("Kitap eklendi"), "the notice");

            var stored = Ui.Await(BookService.GetListByShelf(shelf)).Single();
            // Price 12,5 is stored as 12.5, and the stock code generated for the new book is 12
            // characters long.
            Assert.That((stored.Name, stored.Author, stored.Price, stored.StockCode.Length), Is.EqualTo(("Yeni Kitap", "Bir Yazar", 12.5, 12)));
            // Photos come back in the order they were chosen, widths 20 then 30.
            Assert.That(stored.Photos.Select(p => Ui.Await(p.GetContent()).Width), Is.EqualTo(new[] { 20, 30 }));

            // Temizle empties every text box and removes the photos.
            Click(page, "Temizle");
            Assert.That(page.Controls.OfType<TextBox>().Select(t => t.Text), Is.All.Empty);
            Assert.That(images.Controls.Count, Is.EqualTo(0));
            // Escape is passed through ProcessDialogKey; afterwards the form must be closed or
            // hidden.
            page.GetType().GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, new object[] { Keys.Escape });
            Assert.That(page.IsDisposed || !page.Visible, Is.True);
        }

        [Test]
        public void MainWindowListsAShelfAPageAtATime()
        {
            var shelf = NewShelf();
            // Twelve books fill one page of ten and a second page of two.
            Store(shelf, 12);
            var grid = OpenShelf(shelf, 10);
            var main = grid.FindForm();
            // Narrower than its fixed columns, the grid still sizes them.
            grid.Width = 100;
            var pager = Ui.Find<PaginationView>(main);
            // The pager's label reads page/pages.
            Assert.That(Ui.Find<Label>(pager).Text, Is.EqualTo("1/2"));
            Ui.Find<Button>(pager, ">").PerformClick();
            Assert.That(grid.Rows.Count, Is.EqualTo(2));
            Assert.That(grid.Books.Select(b => b.Name), Is.EqualTo(new[] { "Kitap 11", "Kitap 12" }));

            // Selecting a row shows that book in the BookView card; clicking the card, through its
            // protected OnClick, opens its detail page.
            grid.Rows[1].Selected = true;
            var card = Ui.All(main).OfType<BookView>().Single();
            Assert.That(card.ContentBook.Name, Is.EqualTo("Kitap 12"));
            card.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(card, new object[] { EventArgs.Empty });
            Ui.WaitFor(() => Application.OpenForms.OfType<BookDetailPage>().Any(), "the detail page");
        }
    }
}
