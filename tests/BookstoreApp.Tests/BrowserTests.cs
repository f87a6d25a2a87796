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
        private static string Local(string query) => WebUtil.ServiceUrl + "?request=GetVersion&" + query;

        private static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });

        private static MouseEventArgs Left => new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);

        private void Open()
        {
            page = new ChromePage();
            page.Show();
            Ui.WaitFor(() => Current.Chrome.MenuHandler != null, "the first tab");
        }

        private static void Show(ChromeTab tab, string url, string body, string title = "Sayfa")
        {
            tab.Chrome.LoadHtml($"<html><head><title>{title}</title></head><body>{body}</body></html>", url);
        }

        private void WaitForAddress(ChromeTab tab, string address) => Ui.WaitFor(() => tab.Chrome.Address == address, address);

        private static bool Notified(string message) =>
            Application.OpenForms.OfType<NotificationPage>().Any(n => Ui.Field<string>(n, "Message") == message);

        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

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
            using (var history = new HistoryRepository()) history.DeleteAll();
            Open();
            page.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "Yeni Sekme").PerformClick();
            Assert.That((Tabs.TabCount, Tabs.SelectedIndex), Is.EqualTo((2, 1)));
            Ui.Find<Button>(page, "X").PerformClick();
            Assert.That(Tabs.TabCount, Is.EqualTo(1));
            Ui.Find<Button>(page, "X").PerformClick();
            Assert.That(Tabs.TabCount, Is.EqualTo(1));
            page.CreateNewTab(null, false);
            var second = Tabs.GetTabRect(1);
            Raise(Tabs, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, second.X + 2, second.Y + 2, 0));
            Ui.Field<ContextMenuStrip>(page, "RightMenuTabControl").Items[0].PerformClick();
            Assert.That(Tabs.TabCount, Is.EqualTo(1));

            var tab = Current;
            var box = Ui.Find<TextBox>(tab, "TxtBoxUrl");
            box.Text = Local("a=1");
            Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
            WaitForAddress(tab, Local("a=1"));
            box.Text = "kitap ara";
            Ui.Find<Button>(tab, "Git").PerformClick();
            WaitForAddress(tab, "https://www.google.com/search?q=kitap+ara");
            Ui.Find<Button>(tab, "<").PerformClick();
            WaitForAddress(tab, Local("a=1"));
            Ui.Find<Button>(tab, ">").PerformClick();
            WaitForAddress(tab, "https://www.google.com/search?q=kitap+ara");

            Show(tab, "http://127.0.0.1/sahaf", "", "Sahaf Kitapları");
            Ui.WaitFor(() => Tabs.SelectedTab.Text == " Sahaf Kitapları ", "the caption");
            Ui.WaitFor(() => HistoryRepository.GetOnlyListFromDate(DateTime.Today).Count == 3, "the history");
            Assert.That(HistoryRepository.GetOnlyListFromDate(DateTime.Today).Select(h => h.Url), Is.EqualTo(new[] { Local("a=1"), Local("a=1"), "http://127.0.0.1/sahaf" }));

            var handler = tab.Chrome.MenuHandler;
            handler.OnContextMenuCommand(tab.Chrome, null, null, new LinkParams(), (CefSharp.CefMenuCommand)26502, CefSharp.CefEventFlags.None);
            Assert.That(Clipboard.GetText(), Is.EqualTo("http://127.0.0.1/link"));
        }

        private class LinkParams : CefSharp.IContextMenuParams
        {
            public string LinkUrl => "http://127.0.0.1/link";
        }

        [Test]
        public void BookmarksAreAddedOpenedRenamedMovedAndDeleted()
        {
            using (var repo = new BookmarkRepository()) repo.DeleteAll();
            Open();
            var tab = Current;
            var star = Ui.Find<PictureBox>(tab, "PicBoxBookmarkStar");
            var bar = Ui.Find<FlowLayoutPanel>(page, "PanelBookmarkBar");
            Show(tab, Local("b=1"), "", "Birinci");
            Ui.WaitFor(() => star.Enabled, "the star");
            Answer = form => Prompt(form, "Yer İşareti Ekle", "");
            Raise(star, "OnClick", EventArgs.Empty);
            Assert.That(bar.Controls.Count, Is.EqualTo(0));
            Answer = form => Prompt(form, "Yer İşareti Ekle", "Birinci");
            Raise(star, "OnClick", EventArgs.Empty);
            Show(tab, Local("b=2"), "", "İkinci");
            Raise(star, "OnClick", EventArgs.Empty);
            Assert.That(Dialogs, Has.One.Contains("Birinci başlığı zaten kullanılıyor"));
            Answer = form => Prompt(form, "Yer İşareti Ekle", "İkinci");
            Raise(star, "OnClick", EventArgs.Empty);
            var views = bar.Controls.Cast<BookmarkView>().ToList();
            Assert.That(views.Select(v => v.lblTitle.Text), Is.EqualTo(new[] { "Birinci", "İkinci" }));

            Raise(views[0].lblTitle, "OnMouseUp", Left);
            WaitForAddress(tab, Local("b=1"));
            views[1].ContextMenuStrip.Items[0].PerformClick();
            Ui.WaitFor(() => Tabs.TabCount == 2 && Current.Chrome.Address == Local("b=2"), "the bookmark in a new tab");
            Answer = form => Prompt(form, "Yer İşareti Düzenle", "Yeni Ad");
            views[0].ContextMenuStrip.Items[1].PerformClick();

            Raise(views[1], "OnMouseDown", Left);
            var top = bar.PointToScreen(new Point(5, 1));
            typeof(ChromePage).GetMethod("PanelBookmarkBar_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(page, new object[] { bar, new DragEventArgs(new DataObject(views[1].Content.TargetUrl), 0, top.X, top.Y, DragDropEffects.Move, DragDropEffects.Move) });
            using (var repo = new BookmarkRepository())
                Assert.That(repo.GetAllByOrder().Select(b => b.Title), Is.EqualTo(new[] { "İkinci", "Yeni Ad" }));

            views[0].ContextMenuStrip.Items[2].PerformClick();
            Assert.That(bar.Controls.Cast<BookmarkView>().Select(v => v.lblTitle.Text), Is.EqualTo(new[] { "İkinci" }));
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
                repo.DeleteAll();
                ((BaseRepository<BrowserHistory>)repo).Insert(new BrowserHistory { Url = "http://127.0.0.1/eski", VisitTime = DateTime.Today.AddDays(-2).AddHours(10) });
                repo.Insert("http://127.0.0.1/kitapara.php?ara=aramayap");
                System.Threading.Thread.Sleep(20);
                repo.Insert("http://127.0.0.1/son");
            }
            Open();
            page.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "Geçmiş").PerformClick();
            var history = Application.OpenForms.OfType<HistoryPage>().Single();
            var list = Ui.Find<ListView>(history, "LstViewHistory");
            Assert.That(list.Items.Cast<ListViewItem>().Select(i => i.Text), Is.EqualTo(new[] { "http://127.0.0.1/son", "http://127.0.0.1/kitapara.php?ara=aramayap" }));
            Assert.That(list.Items[1].BackColor, Is.EqualTo(Color.YellowGreen));
            list.Items[0].Selected = true;
            Ui.Field<ToolStripMenuItem>(history, "RightMenuItemCopy").PerformClick();
            Assert.That(Clipboard.GetText(), Is.EqualTo("http://127.0.0.1/son"));
            Ui.Find<DateTimePicker>(history).Value = DateTime.Today.AddDays(-2);
            Assert.That(list.Items.Cast<ListViewItem>().Select(i => i.Text), Is.EqualTo(new[] { "http://127.0.0.1/eski" }));
        }
    }
}
