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
                var response = BookService.Insert(book).Result;
                book.Id = response.Id;
            }
            return books;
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
