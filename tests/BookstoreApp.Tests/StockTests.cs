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
        private static string NewShelf() => "R" + Guid.NewGuid().ToString("N").Substring(0, 6);

        private static List<Book> Store(string shelf, int count)
        {
            var books = Enumerable.Range(1, count).Select(i => new Book { Name = $"Kitap {i:00}", Author = "Yazar", Shelf = shelf, Quantity = 1, Price = 10 + i }).ToList();
            foreach (var book in books)
            {
                // Stock codes count tenths of a second, so inserts are spaced to keep them apart.
                System.Threading.Thread.Sleep(110);
                var response = Ui.Await(BookService.Insert(book));
                book.Id = response.Id;
            }
            return books;
        }

        private static string ImageFile(int width)
        {
            var path = System.IO.Path.Combine(Setup.WorkFolder, Guid.NewGuid().ToString("N") + ".png");
            new System.Drawing.Bitmap(width, 10).Save(path, System.Drawing.Imaging.ImageFormat.Png);
            return path;
        }

        /// <summary>Answers a file dialog with the given files, as if they had been chosen in it.</summary>
        private static bool FileDialog(Form form, params string[] files)
        {
            if (form.GetType().Name != "DialogForm")
                return false;
            // The dialog reads its folder in the background first; closing it before that is done hangs Mono.
            Ui.Pump(1000);
            var dialog = form.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            typeof(FileDialog).GetField("fileNames", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, files);
            typeof(FileDialog).GetField("disable_form_closed_event", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dialog, true);
            form.DialogResult = DialogResult.OK;
            return true;
        }

        private static bool Notified(string message)
        {
            return Application.OpenForms.OfType<NotificationPage>().Any(n => Ui.Field<string>(n, "Message") == message);
        }

        private static void Click(Form form, string text) => Ui.All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

        private static void Type(Form form, string name, string text) => Ui.Find<TextBox>(form, name).Text = text;

        [Test]
        public void NewBookIsStoredWithItsPhotos()
        {
            var main = new MainPage();
            main.Show();
            Ui.Find<ToolStrip>(main).Items.Cast<ToolStripItem>().First(i => i.Text == "Yeni Kitap").PerformClick();
            var page = Application.OpenForms.OfType<BookCreatePage>().Single();
            var shelf = NewShelf();
            Type(page, "TxtBoxName", "Yeni Kitap");
            Type(page, "TxtBoxAuthor", "Bir Yazar");
            Type(page, "TxtBoxShelf", shelf);
            Type(page, "TxtBoxPrice", "12x");
            Assert.That(Ui.Field<ErrorProvider>(page, "errorProvider").GetError(Ui.Find<TextBox>(page, "TxtBoxPrice")), Is.Not.Empty);
            Type(page, "TxtBoxPrice", 12.5.ToString());
            Assert.That(Ui.Field<ErrorProvider>(page, "errorProvider").GetError(Ui.Find<TextBox>(page, "TxtBoxPrice")), Is.Empty);
            string first = ImageFile(20), second = ImageFile(30);
            Answer = form => FileDialog(form, first, second);
            Click(page, "Resim Ekle");
            var images = Ui.Find<Panel>(page, "PanelImages");
            Ui.WaitFor(() => images.Controls.OfType<ImageView>().Count(v => v.Image?.Tag != null) == 2, "the two photos");
            Click(page, "KAYDET");
            Ui.WaitFor(() => Notified("Kitap eklendi"), "the notice");

            var stored = Ui.Await(BookService.GetListByShelf(shelf)).Single();
            Assert.That((stored.Name, stored.Author, stored.Price, stored.StockCode.Length), Is.EqualTo(("Yeni Kitap", "Bir Yazar", 12.5, 12)));
            Assert.That(stored.Photos.Select(p => Ui.Await(p.GetContent()).Width), Is.EqualTo(new[] { 20, 30 }));

            Click(page, "Temizle");
            Assert.That(page.Controls.OfType<TextBox>().Select(t => t.Text), Is.All.Empty);
            Assert.That(images.Controls.Count, Is.EqualTo(0));
            page.GetType().GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(page, new object[] { Keys.Escape });
            Assert.That(page.IsDisposed || !page.Visible, Is.True);
        }

        [Test]
        public void MainWindowListsAShelfAPageAtATime()
        {
            var shelf = NewShelf();
            Store(shelf, 12);
            var main = new MainPage();
            main.Show();
            var shelfs = Ui.Find<ListBox>(main);
            Ui.WaitFor(() => shelfs.Items.Contains(shelf), "the shelf list");
            shelfs.SelectedItem = shelf;
            var grid = Ui.Find<DgvBooks>(main);
            Ui.WaitFor(() => grid.Rows.Count == 10, "the first page");
            var pager = Ui.Find<PaginationView>(main);
            Assert.That(Ui.Find<Label>(pager).Text, Is.EqualTo("1/2"));
            Ui.Find<Button>(pager, ">").PerformClick();
            Assert.That(grid.Rows.Count, Is.EqualTo(2));
            Assert.That(grid.Books.Select(b => b.Name), Is.EqualTo(new[] { "Kitap 11", "Kitap 12" }));

            grid.Rows[1].Selected = true;
            var card = Ui.All(main).OfType<BookView>().Single();
            Assert.That(card.ContentBook.Name, Is.EqualTo("Kitap 12"));
            card.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(card, new object[] { EventArgs.Empty });
            Ui.WaitFor(() => Application.OpenForms.OfType<BookDetailPage>().Any(), "the detail page");
        }
    }
}
