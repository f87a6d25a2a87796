/*
 * Lists one book's fields as title and detail rows in a grid and, when the book has photos, shows
 * a photo browser beside it that counts from 1. Load fills the grid through AddField and shows the
 * first photo. It attaches the button and text box handlers only at the end, so setting up the
 * controls fires none of them. Both buttons only rewrite the photo number text.
 * TxtBoxPhotoNumber_TextChanged loads the image and stores the shown number in PicBoxPhoto.Tag,
 * and the buttons step from that value.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BookstoreApp.Models;
using BookstoreApp.Utils;

namespace BookstoreApp.Views.Stock
{
    public partial class BookDetailPage : Form
    {
        public BookDetailPage(Book book)
        {
            InitializeComponent();

            DisplayedBook = book;
        }

        private Book DisplayedBook;
        /// <summary>
        /// Index of the next grid row; rows are only ever added through AddField.
        /// </summary>
        private int currentRow;

        private async void BookDetailPage_Load(object sender, EventArgs e)
        {
            AddField("Barkod", DisplayedBook.Barcode);
            // Height factor 2 gives this row 60 pixels, for long names.
            AddField("Adı", DisplayedBook.Name, 2);
            AddField("Yazar", DisplayedBook.Author);
            AddField("Editör", DisplayedBook.Editor);
            AddField("Çeviren", DisplayedBook.Translator);

            // A publisher "P" with year 1990 and place "X" gives "P, 1990, X". A year of 0 or
            // less, or an empty place, is left out.
            string publisher = DisplayedBook.Publisher;

            if (DisplayedBook.PublishYear > 0)
                publisher += ", " + DisplayedBook.PublishYear;

            if (!string.IsNullOrEmpty(DisplayedBook.PublishPlace))
                publisher += ", " + DisplayedBook.PublishPlace;

            AddField("Yayınevi", publisher);
            AddField("Sayfa Sayısı", DisplayedBook.PageCount);
            AddField("Dil", DisplayedBook.Language);
            AddField("Ebat", DisplayedBook.Size);
            AddField("Kategori", DisplayedBook.Category);
            AddField("Kondisyon", DisplayedBook.Condition);
            AddField("Raf", DisplayedBook.Shelf);
            AddField("Miktar", DisplayedBook.Quantity.ToString());
            // Format "c" prints the price as currency in the current culture.
            AddField("Fiyatı", DisplayedBook.Price.ToString("c"));

            AddField("Cilt", DisplayedBook.Binding);
            AddField("Özellikleri", DisplayedBook.Feature);
            AddField("Nadir Kodu", DisplayedBook.NadirCode);

            AddField("Açıklama", DisplayedBook.Description, 4);

            if (DisplayedBook.Photos.Any())
            {
                Image image = await DisplayedBook.Photos[0].GetContent();
                // As in TxtBoxPhotoNumber_TextChanged, a photo without content loads from its Url.
                if (image is null)
                    PicBoxPhoto.ImageLocation = DisplayedBook.Photos[0].Url;
                else
                    PicBoxPhoto.Image = image;
                // Stored as a boxed int because the button handlers unbox it with (int).
                PicBoxPhoto.Tag = 1;

                // The first photo is shown, so there is no previous one.
                BtnPreview.Enabled = false;

                if (DisplayedBook.Photos.Count == 1)
                {
                    TxtBoxPhotoNumber.Enabled = false;
                    BtnNext.Enabled = false;
                }
            }
            else
            {
                // With no photos the picture panel is hidden and the form narrows by the picture
                // box width.
                MainSplitContainer.Panel2Collapsed = true;
                Width -= PicBoxPhoto.Width;
            }

            BtnPreview.Click += BtnPreview_Click;
            BtnNext.Click += BtnNext_Click;

            TxtBoxPhotoNumber.TextChanged += TxtBoxPhotoNumber_TextChanged;
        }

        private void AddField(string title, string detail, int height = 1)
        {
            // Each height unit is 30 pixels, so the description row with factor 4 is 120 pixels
            // tall.
            var row = new DataGridViewRow
            {
                Height = 30 * height
            };

            DgvFields.Rows.Add(row);
            // Cells are addressed by currentRow, which matches the row just added because rows are
            // added only here.
            DgvFields[0, currentRow].Value = title;
            DgvFields[1, currentRow].Value = detail;

            currentRow++;
        }

        private void BookDetailPage_SizeChanged(object sender, EventArgs e)
        {
        }

        private void BtnPreview_Click(object sender, EventArgs e)
        {
            int number = (int)PicBoxPhoto.Tag;
            // Setting the text raises TextChanged, which loads the photo and updates Tag and both
            // buttons.
            TxtBoxPhotoNumber.Text = (number - 1).ToString();
        }

        private void BtnNext_Click(object sender, EventArgs e) 
        {
            int number = (int)PicBoxPhoto.Tag;
            TxtBoxPhotoNumber.Text = (number + 1).ToString();
        }

        private async void TxtBoxPhotoNumber_TextChanged(object sender, EventArgs e)
        {
            // Text that does not parse, or a number out of range, leaves the image, Tag and
            // buttons unchanged.
            if (int.TryParse(TxtBoxPhotoNumber.Text.Trim(), out int number))
            {
                int count = DisplayedBook.Photos.Count;
                int index = number - 1;

                // With 3 photos, typing "3" gives index 2: the third photo shows, Next is disabled
                // and Preview is enabled.
                if (index > -1 && index < count)
                {
                    Image image = await DisplayedBook.Photos[index].GetContent();

                    if (image is null)
                        PicBoxPhoto.ImageLocation = DisplayedBook.Photos[index].Url;
                    else
                        PicBoxPhoto.Image = image;

                    PicBoxPhoto.Tag = number;

                    BtnNext.Enabled = index < count - 1;
                    BtnPreview.Enabled = index > 0;
                }
            }
        }
    }
}
