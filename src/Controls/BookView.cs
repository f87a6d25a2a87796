/*
 * Builds a card for one book: a text box listing the book's non-empty fields one per line, a
 * tooltip with page count and description, and a horizontal strip of photos. The constructor fills
 * the text and then starts AddPictureboxes, which awaits each photo in turn and appends a
 * PictureBox to the right of the last control in PanelImages. Clicks on the strip or on any
 * picture are raised again as a click on the whole control. Resizing recomputes the margins and
 * positions of the strip and the text box.
 */
using BookstoreApp.Models;
using BookstoreApp.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BookstoreApp.Controls
{
    public partial class BookView : UserControl
    {
        public Book ContentBook;
        /// <summary>
        /// Set to the total number of photos before the first picture is added, so AddPictureBox
        /// can choose size and centering from the final count.
        /// </summary>
        int photoCount;
        public BookView(Book book)
        {
            InitializeComponent();
            ContentBook = book;
            var lines = new List<string>();
            if (!String.IsNullOrEmpty(book.Barcode))
                lines.Add(book.Barcode);
            if (!String.IsNullOrEmpty(book.Name))
                lines.Add(book.Name);
            if (!String.IsNullOrEmpty(book.Author))
                lines.Add(book.Author);
            if (!String.IsNullOrEmpty(book.Publisher))
                lines.Add(book.Publisher + " - " + book.PublishYear.ToString());
            // A price of zero or less is left out; "c" formats it as currency in the current
            // culture.
            if (book.Price > 0)
                lines.Add(book.Price.ToString("c"));
            if (!String.IsNullOrEmpty(book.Shelf))
                lines.Add(book.Shelf);
            RchTextBoxDescription.Lines = lines.ToArray();

            // The tooltip is set when either value is non-empty, and PageCount is concatenated as
            // it stands.
            if (!String.IsNullOrEmpty(book.Description) || !String.IsNullOrEmpty(book.PageCount))
                toolTipBook.SetToolTip(RchTextBoxDescription, book.PageCount + " sayfa\n" + book.Description);
            AddPictureboxes(book);

        }

        /// <summary>
        /// Because this is async void, the constructor returns without waiting, and the photos
        /// appear one by one in list order as each GetContent completes.
        /// </summary>
        private async void AddPictureboxes(Book book)
        {
            photoCount = book.Photos.Count;
            foreach (var photo in book.Photos)
                AddPictureBox(await photo.GetContent());
        }

        private async void AddImageView(String filePath, bool fromWeb)   //aynı ekranda açmak için.
        {
            ImageView imageView = new ImageView();
            try
            {
                int spacing = 20;
                // Scrolling back to the origin keeps the Right of the last child in unscrolled
                // coordinates before the next position is derived from it.
                PanelImages.AutoScrollPosition = new Point(0);
                imageView.Size = new Size(PanelImages.Height - spacing, PanelImages.Height - spacing);
                int controlCount = PanelImages.Controls.Count;
                if (controlCount == 0)
                    imageView.Location = new Point(0, 0);
                else
                    imageView.Location = new Point(PanelImages.Controls[controlCount-1].Right + spacing, 0);
                imageView.UseWaitCursor = true;
                imageView.Image = Properties.Resources.Giphy;
                PanelImages.Controls.Add(imageView);

                if (fromWeb)
                    imageView.ImageLocation = filePath;
                else
                {
                    Image image = await Task.Run(() => FileUtil.ReadImageFile(filePath));
                    imageView.Image = image;
                    // The width follows the image's aspect ratio; with a panel height of 100 the
                    // view is 80 high, so a 400x200 image gives a width of 160.
                    double aspect = (double)image.Width / image.Height;
                    imageView.Width = (int)(imageView.Height * aspect);
                }
                imageView.UseWaitCursor = false;
                // Closing removes and disposes this view, then moves every control to its right
                // left by its width plus spacing to close the gap.
                imageView.OnClose += (s, e) => {
                    int left = imageView.Left, width = imageView.Width;
                    PanelImages.Controls.Remove(imageView);
                    imageView.Dispose();
                    foreach (Control control in PanelImages.Controls)
                    {
                        if (control.Left > left)
                            control.Left -= width + spacing;
                    }
                };
 
            }
            catch (Exception)
            {
                ControlUtil.SendNotification(ControlUtil.GetParentForm(this), "Resim Gösterilemedi!", false);
                PanelImages.Controls.Remove(imageView);
            }
        }


        private void AddPictureBox(Image image)
        {
            int spacing = 20;
            PictureBox pictureBox = new PictureBox();
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;

            PanelImages.AutoScrollPosition = new Point(0);
            // With more than two photos the squares are 20 smaller than the panel height;
            // otherwise they take the full height.
            int h = photoCount > 2 ? PanelImages.Height - spacing : PanelImages.Height;
            pictureBox.Size = new Size(h, h);
            int controlCount = PanelImages.Controls.Count;
            if (controlCount == 0)
            {
                // A single photo is centered: for a panel width of 280 and a size of 100, x = 90.
                if (photoCount == 1)
                    pictureBox.Location = new Point((PanelImages.Width - pictureBox.Width) / 2, 0);
                else
                    pictureBox.Location = new Point(0, 0);
            }
            else
                pictureBox.Location = new Point(PanelImages.Controls[controlCount - 1].Right + spacing, 0);
            pictureBox.Image = Properties.Resources.Giphy;
            PanelImages.Controls.Add(pictureBox);
            pictureBox.Image = image;
            pictureBox.Click += new EventHandler(PanelImages_Click);
        }

        private void PanelImages_Click(object sender, EventArgs e)
        {
            // InvokeOnClick raises this control's own Click, so code listening on BookView also
            // sees clicks on the images.
            this.InvokeOnClick(this, e);
        }

        private void BookView_SizeChanged(object sender, EventArgs e)
        {
            // The margin is a thirtieth of the width: at a width of 300, the left and top are 10,
            // the strip width is 280, and with a strip height of 100 the text box top is 115.
            PanelImages.Left = this.Width / 30;
            PanelImages.Width = this.Width - PanelImages.Left * 2;
            RchTextBoxDescription.Left = PanelImages.Left;
            RchTextBoxDescription.Width = PanelImages.Width;

            PanelImages.Top = PanelImages.Left;
            RchTextBoxDescription.Top = PanelImages.Bottom + 5;
        }
    }
}
