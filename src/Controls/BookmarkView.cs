using BookstoreApp.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Controls
{
    /// <summary>
    /// One bookmark in the browser's bookmark bar: its title, and a menu that opens it in a new
    /// tab, renames it or deletes it.
    /// </summary>
    public class BookmarkView : UserControl
    {
        public Bookmark Content;
        public Label lblTitle;
        public event EventHandler OpenNewTab;
        public event EventHandler Edit;
        public event EventHandler Delete;

        public BookmarkView(Bookmark bookmark)
        {
            Content = bookmark;
            Size = new Size(125, 25);
            Cursor = Cursors.Hand;
            lblTitle = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
            Controls.Add(lblTitle);
            ContextMenuStrip = new ContextMenuStrip();
            ContextMenuStrip.Items.Add("Yeni Sekmede Aç", null, (s, e) => OpenNewTab?.Invoke(this, e));
            ContextMenuStrip.Items.Add("Düzenle", null, (s, e) => Edit?.Invoke(this, e));
            ContextMenuStrip.Items.Add("Sil", null, (s, e) => Delete?.Invoke(this, e));
            lblTitle.ContextMenuStrip = ContextMenuStrip;
            RefreshTitle();
        }

        public void RefreshTitle()
        {
            lblTitle.Text = Content.Title;
        }
    }
}
