/*
 * Shows a form for entering a new book or editing an existing one, and sends the result to
 * BookService. The constructor picks the mode and, when given a book, fills the controls and adds
 * one thumbnail per stored photo to PanelImages. Photos added through the file dialog are also
 * laid out there, left to right. On save, a new Book is built from the trimmed control values,
 * with one Photo for each thumbnail, and is then either inserted or sent as an update.
 * MediaUpdated is shared between the image handlers and the save handler so that photo-only edits
 * still reach the update call.
 */
using BookstoreApp.Controls;
using BookstoreApp.Models;
using BookstoreApp.Properties;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BookstoreApp.Views.Stock
{
    public class BookCreatePage : Form
    {
        /// <summary>
        /// Set once in the constructor. It decides the window title and which service call
        /// BtnSave_Click makes.
        /// </summary>
        private readonly TransactionMethod Method;
        /// <summary>
        /// Assigned only in Update mode. Its Id is copied onto the rebuilt book, and its Equals
        /// result lets an unchanged form skip the update call.
        /// </summary>
        private readonly Book BookInDb;
        /// <summary>
        /// Becomes true after files are added through the dialog, or after a thumbnail from a
        /// loaded photo is closed. It forces an update even when Equals reports no field change.
        /// </summary>
        private bool MediaUpdated;
        /// <summary>
        /// PriceTextBox_TextChanged sets and clears this provider. BtnSave_Click reads its error on
        /// TxtBoxPrice to refuse saving.
        /// </summary>
        private readonly ErrorProvider errorProvider = new ErrorProvider();
        private IContainer components;
        private TextBox TxtBoxBarcode;
        private TextBox TxtBoxName;
        private TextBox TxtBoxAuthor;
        private TextBox TxtBoxPublisher;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label6;
        private Button BtnSave;
        private TextBox TxtBoxPrice;
        private Label label7;
        private Label label8;
        private TextBox TxtBoxShelf;
        private Button BtnSearch;
        private Button BtnClear;
        private Label label9;
        private TextBox TxtBoxLanguage;
        private Label label10;
        private Label label11;
        private Label label12;
        private RadioButton RdBtnZero;
        private RadioButton RdBtnSecondHand;
        private Label label13;
        private TextBox TxtBoxDescription;
        private Panel PanelImages;
        private Button BtnAddImage;
        private TextBox TxtBoxEditor;
        private TextBox TxtBoxTranslator;
        private Label label5;
        private Label label14;
        private Label label15;
        private NumericUpDown NumBoxPublishYear;
        private TextBox TxtBoxPublishPlace;
        private NumericUpDown NumBoxQuantity;
        private TextBox TxtBoxSize;
        private Label label16;
        private TextBox TxtBoxFeature;
        private Label label17;
        private TextBox TxtBoxBinding;
        private Label label18;
        private TextBox TxtBoxCondition;
        private TextBox TxtBoxCategory;
        private Label label19;
        private Label label20;
        private Label label21;
        private TextBox TxtBoxPageCount;
        /// <summary>
        /// InitializeComponent has to run first because LoadBook writes into the controls. Update
        /// mode with a null book or an Id of 0 closes the form and returns before anything is
        /// loaded. Insert mode with a book fills the fields as a starting point, but BookInDb stays
        /// null, so saving inserts a new record.
        /// </summary>
        public BookCreatePage(TransactionMethod transactionMethod, Book book = null)
        {
            InitializeComponent();
            Method = transactionMethod;
            switch (Method)
            {
                case TransactionMethod.Insert:
                    Text = "Yeni Kitap Ekle";
                    break;
                case TransactionMethod.Update:
                    if (book == null || book.Id == 0)
                    {
                        Close();
                        return;
                    }
                    Text = "Kitap Kaydını Düzenle";
                    BookInDb = book;
                    break;
                default:
                    Close();
                    return;
            }
            if (book != null)
            {
                LoadBook(book);
            }
        }
        private void BookCreatePage_Load(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The fields are set synchronously inside the constructor. Photos are then awaited one by
        /// one, with a 100 ms pause after each, so thumbnails can keep arriving after the form is
        /// shown. Assigning a NumericUpDown value outside its range throws
        /// ArgumentOutOfRangeException: 0–2100 for the year, 0–1000 for the quantity. A price of
        /// 12.5 is shown as "12.50", using the current culture's separator.
        /// </summary>
        private async void LoadBook(Book book)
        {
            TxtBoxBarcode.Text = book.Barcode;
            TxtBoxName.Text = book.Name;
            TxtBoxAuthor.Text = book.Author;
            TxtBoxEditor.Text = book.Editor;
            TxtBoxTranslator.Text = book.Translator;
            TxtBoxPublisher.Text = book.Publisher;
            NumBoxPublishYear.Value = book.PublishYear;
            TxtBoxPublishPlace.Text = book.PublishPlace;
            TxtBoxPageCount.Text = book.PageCount;
            TxtBoxCondition.Text = book.Condition;
            NumBoxQuantity.Value = book.Quantity;
            TxtBoxPrice.Text = string.Format("{0:#0.00}", book.Price);
            TxtBoxLanguage.Text = book.Language;
            TxtBoxFeature.Text = book.Feature;
            TxtBoxSize.Text = book.Size;
            TxtBoxBinding.Text = book.Binding;
            TxtBoxCategory.Text = book.Category;
            TxtBoxShelf.Text = book.Shelf;
            if (book.Used)
            {
                RdBtnSecondHand.Checked = true;
            }
            else
            {
                RdBtnZero.Checked = true;
            }
            TxtBoxDescription.Text = book.Description;
            // Thumbnails are appended in list order, and each one is placed to the right of the
            // previous one.
            foreach (var photo in book.Photos)
            {
                AddImageView(await photo.GetContent());
                await Task.Delay(100);
            }
        }
        /// <summary>
        /// Only TextBoxes that sit directly on the form are cleared. Clearing TxtBoxPrice raises
        /// TextChanged with an empty string, which fails to parse and shows the price error until a
        /// price is typed. The radio buttons and MediaUpdated are left as they are.
        /// </summary>
        private void ClearControls()
        {
            foreach (Control control in Controls)
            {
                if (control is TextBox)
                {
                    (control as TextBox).Clear();
                }
            }
            // Zero and one are the same starting values the designer gives these boxes.
            NumBoxPublishYear.Value = 0;
            NumBoxQuantity.Value = 1;
            // Each thumbnail is disposed before the collection is cleared, because Clear only
            // detaches controls and does not free their images. Disposing removes a control from
            // the panel, so a copy of the list is walked.
            foreach (var item in PanelImages.Controls.Cast<Control>().ToList())
            {
                item.Dispose();
            }
            PanelImages.Controls.Clear();
        }
        /// <summary>
        /// Used by the barcode and page-count boxes. A typed character is rejected unless it is a
        /// digit or a control key such as Backspace.
        /// </summary>
        private void NumberTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = !(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar));
        }
        /// <summary>
        /// Parsing uses the current culture. Success calls Clear, which removes every error on this
        /// provider, not just the price error.
        /// </summary>
        private void PriceTextBox_TextChanged(object sender, System.EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            if (double.TryParse(textBox.Text, out double result))
            {
                errorProvider.Clear();
            }
            else
            {
                ControlUtil.DisplayErrorProvider(errorProvider, textBox, "Fiyatı doğru bir şekilde girilmedi", ErrorIconAlignment.MiddleRight);
            }
        }
        /// <summary>
        /// Only digits, control keys and the first character of the culture's currency decimal
        /// separator get through. A second separator is refused: with "12.5" already typed, another
        /// '.' is marked handled.
        /// </summary>
        private void DecimalTextbox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            var decimalSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            var digitSep = decimalSep[0];
            if (!char.IsControl(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                && e.KeyChar != digitSep)
            {
                e.Handled = true;
                return;
            }
            if (textBox.Text.Contains(decimalSep) && e.KeyChar == digitSep)
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Escape closes the form, and the key is still passed to the base class.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessDialogKey(keyData);
        }
        private void BtnSearch_Click(object sender, EventArgs e)
        {

        }
        private void BtnClear_Click(object sender, EventArgs e)
        {
            ClearControls();
        }
        /// <summary>
        /// The file-path overload is async void and is not awaited. Each call adds its placeholder
        /// before reading the file, and the 100 ms delay is the only gap between calls.
        /// MediaUpdated is set once all files have been started, whether or not each one loaded.
        /// </summary>
        private async void BtnAddImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                FileName = "",
                Filter = "Resim Dosyaları | *.jpg; *.png",
                Title = "Kitap Resmi Seçiniz",
                Multiselect = true,
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Cursor = Cursors.AppStarting;
                foreach (var item in openFileDialog.FileNames)
                {
                    AddImageView(item, false);
                    await Task.Delay(100);
                }
                MediaUpdated = true;
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// The scroll position is reset so that Location and Right are measured from the panel's
        /// origin. With a panel height of 100, a new view is 80×80 and sits 20 px after the last
        /// child's Right. For a local file, the width follows the image's aspect ratio: a 600×900
        /// image gives 0.667, so the width becomes 53. Tag keeps the file path, which the save step
        /// uses for the photo's extension and SourceUrl. With fromWeb, the path goes to
        /// ImageLocation and the view stays square.
        /// </summary>
        private async void AddImageView(string filePath, bool fromWeb)
        {
            ImageView imageView = null;
            var spacing = 20;
            try
            {
                imageView = new ImageView();
                PanelImages.AutoScrollPosition = new Point(0);
                imageView.Size = new Size(PanelImages.Height - spacing, PanelImages.Height - spacing);
                int controlCount = PanelImages.Controls.Count;
                if (controlCount == 0)
                {
                    imageView.Location = new Point(0, 0);
                }
                else
                {
                    imageView.Location = new Point(PanelImages.Controls[controlCount - 1].Right + spacing, 0);
                }
                imageView.UseWaitCursor = true;
                imageView.Image = Resources.Giphy;
                PanelImages.Controls.Add(imageView);
                if (fromWeb)
                {
                    imageView.ImageLocation = filePath;
                }
                else
                {
                    var image = await FileUtil.ReadImageFileAsync(filePath);
                    image.Tag = filePath;
                    imageView.Image = image;
                    var aspect = (double)image.Width / image.Height;
                    imageView.Width = (int)(imageView.Height * aspect);
                }
                imageView.UseWaitCursor = false;
                // The closed view is removed and disposed. Every child to its right then moves
                // left by its width plus spacing: removing a 53-wide view at Left 0 moves the next
                // view from 73 to 0.
                imageView.OnClose += (s, e) =>
                {
                    var left = imageView.Left;
                    var width = imageView.Width;
                    PanelImages.Controls.Remove(imageView);
                    imageView.Dispose();
                    foreach (Control control in PanelImages.Controls)
                    {
                        if (control.Left > left)
                        {
                            control.Left -= (width + spacing);
                        }
                    }
                };
            }
            catch (Exception)
            {
                // The view that was already added to the panel is taken out again, so no empty
                // placeholder is left behind.
                ControlUtil.SendNotification(this, "Resim Gösterilemedi!", false);
                PanelImages.Controls.Remove(imageView);
            }
        }
        /// <summary>
        /// Same layout as the file-path overload, but it runs synchronously because the image is
        /// already in memory. Its close handler also sets MediaUpdated, since removing a loaded
        /// photo changes the stored set.
        /// </summary>
        private void AddImageView(System.Drawing.Image image)
        {
            ImageView imageView = new ImageView();
            try
            {
                var spacing = 20;
                PanelImages.AutoScrollPosition = new Point(0);
                imageView.Size = new Size(PanelImages.Height - spacing, PanelImages.Height - spacing);
                int controlCount = PanelImages.Controls.Count;
                if (controlCount == 0)
                {
                    imageView.Location = new Point(0, 0);
                }
                else
                {
                    imageView.Location = new Point(PanelImages.Controls[controlCount - 1].Right + spacing, 0);
                }
                imageView.UseWaitCursor = true;
                imageView.Image = Resources.Giphy;
                PanelImages.Controls.Add(imageView);
                imageView.Image = image;
                var aspect = (double)image.Width / image.Height;
                imageView.Width = (int)(imageView.Height * aspect);
                imageView.UseWaitCursor = false;
                imageView.OnClose += (s, e) =>
                {
                    var left = imageView.Left;
                    var width = imageView.Width;
                    PanelImages.Controls.Remove(imageView);
                    imageView.Dispose();
                    foreach (Control control in PanelImages.Controls)
                    {
                        if (control.Left > left)
                        {
                            control.Left -= (width + spacing);
                        }
                    }
                    MediaUpdated = true;
                };
            }
            catch (Exception)
            {
                ControlUtil.SendNotification(this, "Resim Gösterilemedi!", false);
                PanelImages.Controls.Remove(imageView);
            }
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            // A price the box marks as wrong is not saved as zero.
            if (!string.IsNullOrEmpty(errorProvider.GetError(TxtBoxPrice)))
                return;
            // A fresh Book is built on every save. The decimal values from the numeric boxes are
            // cast to int, and an unparsable price falls back to 0.
            var book = new Book
            {
                Barcode = TxtBoxBarcode.Text.Trim(),
                Name = TxtBoxName.Text.Trim(),
                Author = TxtBoxAuthor.Text.Trim(),
                Editor = TxtBoxEditor.Text.Trim(),
                Translator = TxtBoxTranslator.Text.Trim(),
                Publisher = TxtBoxPublisher.Text.Trim(),
                PublishYear = (int)NumBoxPublishYear.Value,
                PublishPlace = TxtBoxPublishPlace.Text.Trim(),
                PageCount = TxtBoxPageCount.Text.Trim(),
                Condition = TxtBoxCondition.Text.Trim(),
                Quantity = (int)NumBoxQuantity.Value,
                Price = ConvertUtil.ToDoubleOrDefault(TxtBoxPrice.Text.Trim(), 0d),
                Language = TxtBoxLanguage.Text.Trim(),
                Feature = TxtBoxFeature.Text.Trim(),
                Size = TxtBoxSize.Text.Trim(),
                Binding = TxtBoxBinding.Text.Trim(),
                Category = TxtBoxCategory.Text.Trim(),
                Shelf = TxtBoxShelf.Text.Trim(),
                Used = RdBtnSecondHand.Checked,
                Description = TxtBoxDescription.Text.Trim(),
            };
            // Thumbnails are visited in the panel's control order. A missing Tag gives an empty
            // path, whose extension is empty, so the name is just a GUID. In this form, Tag is set
            // only for images added from files.
            foreach (var item in PanelImages.Controls)
            {
                if (item is ImageView)
                {
                    ImageView imageView = item as ImageView;
                    var filePath = imageView.Image.Tag == null ? "" : imageView.Image.Tag.ToString();
                    Photo photo = new Photo
                    {
                        Name = Guid.NewGuid().ToString() + Path.GetExtension(filePath),
                        SourceUrl = filePath
                    };
                    photo.SetContent(imageView.Image);
                    book.Photos.Add(photo);
                }
            }
            switch (Method)
            {
                case TransactionMethod.Insert:
                    // On success, the returned Id is written onto the local book object.
                    var insertResponse = await BookService.InsertWithPhotos(book);
                    if (insertResponse.State == ResponseState.Success)
                    {
                        ControlUtil.SendNotification(this, "Kitap eklendi", false);
                        book.Id = insertResponse.Id;
                    }
                    else
                    {
                        ControlUtil.DisplayErrorMessage("Hata", "Kitap eklenemedi!");
                    }
                    break;
                case TransactionMethod.Update:
                    // The rebuilt book still has Id 0 during this comparison, because BookInDb's
                    // Id is copied only afterwards. If nothing has changed, the method returns
                    // with no message.
                    if (BookInDb.Equals(book) && !MediaUpdated)
                    {
                        return;
                    }
                    else
                    {
                        book.Id = BookInDb.Id;
                        var updateResponse = await BookService.UpdateWithPhotos(book);
                        if (updateResponse.State == ResponseState.Success)
                        {
                            ControlUtil.SendNotification(this, "Kitap güncellendi", false);
                        }
                        else
                        {
                            ControlUtil.DisplayErrorMessage("Hata", "Kitap güncellenemedi!");
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// components is disposed only when non-null, and the base call then disposes the form's
        /// child controls.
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
        /// BeginInit and EndInit on the numeric boxes hold off range checks until Minimum, Maximum
        /// and Value are all set. SuspendLayout batches layout until the end. The barcode and
        /// page-count boxes get the digit filter, the price box gets both price handlers, and the
        /// search button starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            TxtBoxBarcode = new TextBox();
            TxtBoxName = new TextBox();
            TxtBoxAuthor = new TextBox();
            TxtBoxPublisher = new TextBox();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            label4 = new Label();
            label6 = new Label();
            BtnSave = new Button();
            TxtBoxPrice = new TextBox();
            label7 = new Label();
            label8 = new Label();
            TxtBoxShelf = new TextBox();
            BtnSearch = new Button();
            BtnClear = new Button();
            label9 = new Label();
            TxtBoxLanguage = new TextBox();
            label10 = new Label();
            label11 = new Label();
            label12 = new Label();
            RdBtnZero = new RadioButton();
            RdBtnSecondHand = new RadioButton();
            label13 = new Label();
            TxtBoxDescription = new TextBox();
            PanelImages = new Panel();
            BtnAddImage = new Button();
            TxtBoxEditor = new TextBox();
            TxtBoxTranslator = new TextBox();
            label5 = new Label();
            label14 = new Label();
            label15 = new Label();
            NumBoxPublishYear = new NumericUpDown();
            TxtBoxPublishPlace = new TextBox();
            NumBoxQuantity = new NumericUpDown();
            TxtBoxSize = new TextBox();
            label16 = new Label();
            TxtBoxFeature = new TextBox();
            label17 = new Label();
            TxtBoxBinding = new TextBox();
            label18 = new Label();
            TxtBoxCondition = new TextBox();
            TxtBoxCategory = new TextBox();
            label19 = new Label();
            label20 = new Label();
            label21 = new Label();
            TxtBoxPageCount = new TextBox();
            ((ISupportInitialize)NumBoxPublishYear).BeginInit();
            ((ISupportInitialize)NumBoxQuantity).BeginInit();
            SuspendLayout();
            // 
            // TxtBoxBarcode
            // 
            TxtBoxBarcode.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxBarcode.Location = new System.Drawing.Point(118, 15);
            TxtBoxBarcode.MaxLength = 13;
            TxtBoxBarcode.Name = "TxtBoxBarcode";
            TxtBoxBarcode.Size = new System.Drawing.Size(320, 26);
            TxtBoxBarcode.TabIndex = 0;
            TxtBoxBarcode.KeyPress += NumberTextBox_KeyPress;
            // 
            // TxtBoxName
            // 
            TxtBoxName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxName.Location = new System.Drawing.Point(118, 47);
            TxtBoxName.MaxLength = 255;
            TxtBoxName.Name = "TxtBoxName";
            TxtBoxName.Size = new System.Drawing.Size(320, 26);
            TxtBoxName.TabIndex = 1;
            // 
            // TxtBoxAuthor
            // 
            TxtBoxAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxAuthor.Location = new System.Drawing.Point(118, 79);
            TxtBoxAuthor.MaxLength = 255;
            TxtBoxAuthor.Name = "TxtBoxAuthor";
            TxtBoxAuthor.Size = new System.Drawing.Size(320, 26);
            TxtBoxAuthor.TabIndex = 2;
            // 
            // TxtBoxPublisher
            // 
            TxtBoxPublisher.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxPublisher.Location = new System.Drawing.Point(118, 175);
            TxtBoxPublisher.MaxLength = 50;
            TxtBoxPublisher.Name = "TxtBoxPublisher";
            TxtBoxPublisher.Size = new System.Drawing.Size(320, 26);
            TxtBoxPublisher.TabIndex = 5;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label1.Location = new System.Drawing.Point(43, 18);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(69, 20);
            label1.TabIndex = 6;
            label1.Text = "Barkodu";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label2.Location = new System.Drawing.Point(80, 50);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(32, 20);
            label2.TabIndex = 7;
            label2.Text = "Adı";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label3.Location = new System.Drawing.Point(58, 82);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(54, 20);
            label3.TabIndex = 8;
            label3.Text = "Yazarı";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label4.Location = new System.Drawing.Point(61, 114);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(51, 20);
            label4.TabIndex = 9;
            label4.Text = "Editör";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label6.Location = new System.Drawing.Point(62, 273);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(50, 20);
            label6.TabIndex = 11;
            label6.Text = "Adedi";
            // 
            // BtnSave
            // 
            BtnSave.BackColor = System.Drawing.Color.Green;
            BtnSave.FlatAppearance.BorderSize = 0;
            BtnSave.FlatStyle = FlatStyle.Popup;
            BtnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BtnSave.ForeColor = System.Drawing.Color.White;
            BtnSave.Location = new System.Drawing.Point(253, 696);
            BtnSave.Name = "BtnSave";
            BtnSave.Size = new System.Drawing.Size(200, 62);
            BtnSave.TabIndex = 23;
            BtnSave.Text = "KAYDET";
            BtnSave.UseVisualStyleBackColor = false;
            BtnSave.Click += BtnSave_Click;
            // 
            // TxtBoxPrice
            // 
            TxtBoxPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxPrice.Location = new System.Drawing.Point(308, 271);
            TxtBoxPrice.MaxLength = 9;
            TxtBoxPrice.Name = "TxtBoxPrice";
            TxtBoxPrice.Size = new System.Drawing.Size(130, 26);
            TxtBoxPrice.TabIndex = 11;
            TxtBoxPrice.TextChanged += PriceTextBox_TextChanged;
            TxtBoxPrice.KeyPress += DecimalTextbox_KeyPress;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label7.Location = new System.Drawing.Point(256, 274);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(46, 20);
            label7.TabIndex = 14;
            label7.Text = "Fiyatı";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label8.Location = new System.Drawing.Point(77, 402);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(35, 20);
            label8.TabIndex = 15;
            label8.Text = "Raf";
            // 
            // TxtBoxShelf
            // 
            TxtBoxShelf.AutoCompleteMode = AutoCompleteMode.Suggest;
            TxtBoxShelf.AutoCompleteSource = AutoCompleteSource.CustomSource;
            TxtBoxShelf.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxShelf.Location = new System.Drawing.Point(118, 400);
            TxtBoxShelf.MaxLength = 100;
            TxtBoxShelf.Name = "TxtBoxShelf";
            TxtBoxShelf.Size = new System.Drawing.Size(320, 26);
            TxtBoxShelf.TabIndex = 17;
            // 
            // BtnSearch
            // 
            BtnSearch.BackColor = System.Drawing.Color.DodgerBlue;
            BtnSearch.Enabled = false;
            BtnSearch.FlatStyle = FlatStyle.Popup;
            BtnSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            BtnSearch.ForeColor = System.Drawing.Color.White;
            BtnSearch.Location = new System.Drawing.Point(468, 15);
            BtnSearch.Name = "BtnSearch";
            BtnSearch.Size = new System.Drawing.Size(150, 58);
            BtnSearch.TabIndex = 21;
            BtnSearch.Text = "Ara";
            BtnSearch.UseVisualStyleBackColor = false;
            BtnSearch.Click += BtnSearch_Click;
            // 
            // BtnClear
            // 
            BtnClear.BackColor = System.Drawing.Color.Maroon;
            BtnClear.FlatStyle = FlatStyle.Popup;
            BtnClear.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            BtnClear.ForeColor = System.Drawing.Color.White;
            BtnClear.Location = new System.Drawing.Point(468, 111);
            BtnClear.Name = "BtnClear";
            BtnClear.Size = new System.Drawing.Size(150, 62);
            BtnClear.TabIndex = 22;
            BtnClear.Text = "Temizle";
            BtnClear.UseVisualStyleBackColor = false;
            BtnClear.Click += BtnClear_Click;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label9.Location = new System.Drawing.Point(17, 242);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(95, 20);
            label9.TabIndex = 9;
            label9.Text = "Sayfa Sayısı";
            // 
            // TxtBoxLanguage
            // 
            TxtBoxLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxLanguage.Location = new System.Drawing.Point(118, 304);
            TxtBoxLanguage.MaxLength = 20;
            TxtBoxLanguage.Name = "TxtBoxLanguage";
            TxtBoxLanguage.Size = new System.Drawing.Size(82, 26);
            TxtBoxLanguage.TabIndex = 13;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label10.Location = new System.Drawing.Point(35, 210);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(77, 20);
            label10.TabIndex = 8;
            label10.Text = "Basım Yılı";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label11.Location = new System.Drawing.Point(82, 307);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(30, 20);
            label11.TabIndex = 9;
            label11.Text = "Dili";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label12.Location = new System.Drawing.Point(46, 434);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(66, 20);
            label12.TabIndex = 9;
            label12.Text = "Durumu";
            // 
            // RdBtnZero
            // 
            RdBtnZero.AutoSize = true;
            RdBtnZero.Checked = true;
            RdBtnZero.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            RdBtnZero.Location = new System.Drawing.Point(118, 433);
            RdBtnZero.Name = "RdBtnZero";
            RdBtnZero.Size = new System.Drawing.Size(51, 22);
            RdBtnZero.TabIndex = 18;
            RdBtnZero.TabStop = true;
            RdBtnZero.Text = "Sıfır";
            RdBtnZero.UseVisualStyleBackColor = true;
            // 
            // RdBtnSecondHand
            // 
            RdBtnSecondHand.AutoSize = true;
            RdBtnSecondHand.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            RdBtnSecondHand.Location = new System.Drawing.Point(175, 433);
            RdBtnSecondHand.Name = "RdBtnSecondHand";
            RdBtnSecondHand.Size = new System.Drawing.Size(74, 22);
            RdBtnSecondHand.TabIndex = 18;
            RdBtnSecondHand.Text = "İkinci el";
            RdBtnSecondHand.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label13.Location = new System.Drawing.Point(39, 498);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(73, 20);
            label13.TabIndex = 15;
            label13.Text = "Açıklama";
            // 
            // TxtBoxDescription
            // 
            TxtBoxDescription.AutoCompleteMode = AutoCompleteMode.Suggest;
            TxtBoxDescription.AutoCompleteSource = AutoCompleteSource.CustomSource;
            TxtBoxDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxDescription.Location = new System.Drawing.Point(118, 461);
            TxtBoxDescription.MaxLength = 1000;
            TxtBoxDescription.Multiline = true;
            TxtBoxDescription.Name = "TxtBoxDescription";
            TxtBoxDescription.ScrollBars = ScrollBars.Vertical;
            TxtBoxDescription.Size = new System.Drawing.Size(500, 100);
            TxtBoxDescription.TabIndex = 19;
            // 
            // PanelImages
            // 
            PanelImages.AutoScroll = true;
            PanelImages.BorderStyle = BorderStyle.FixedSingle;
            PanelImages.Location = new System.Drawing.Point(118, 575);
            PanelImages.Name = "PanelImages";
            PanelImages.Size = new System.Drawing.Size(500, 100);
            PanelImages.TabIndex = 20;
            // 
            // BtnAddImage
            // 
            BtnAddImage.Location = new System.Drawing.Point(549, 680);
            BtnAddImage.Name = "BtnAddImage";
            BtnAddImage.Size = new System.Drawing.Size(70, 30);
            BtnAddImage.TabIndex = 20;
            BtnAddImage.Text = "Resim Ekle";
            BtnAddImage.UseVisualStyleBackColor = true;
            BtnAddImage.Click += BtnAddImage_Click;
            // 
            // TxtBoxEditor
            // 
            TxtBoxEditor.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxEditor.Location = new System.Drawing.Point(118, 111);
            TxtBoxEditor.MaxLength = 50;
            TxtBoxEditor.Name = "TxtBoxEditor";
            TxtBoxEditor.Size = new System.Drawing.Size(320, 26);
            TxtBoxEditor.TabIndex = 3;
            // 
            // TxtBoxTranslator
            // 
            TxtBoxTranslator.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxTranslator.Location = new System.Drawing.Point(118, 143);
            TxtBoxTranslator.MaxLength = 50;
            TxtBoxTranslator.Name = "TxtBoxTranslator";
            TxtBoxTranslator.Size = new System.Drawing.Size(320, 26);
            TxtBoxTranslator.TabIndex = 4;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label5.Location = new System.Drawing.Point(50, 146);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(62, 20);
            label5.TabIndex = 8;
            label5.Text = "Çeviren";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label14.Location = new System.Drawing.Point(45, 178);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(67, 20);
            label14.TabIndex = 9;
            label14.Text = "Yayınevi";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label15.Location = new System.Drawing.Point(217, 210);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(85, 20);
            label15.TabIndex = 8;
            label15.Text = "Basım Yeri";
            // 
            // NumBoxPublishYear
            // 
            NumBoxPublishYear.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            NumBoxPublishYear.Location = new System.Drawing.Point(118, 207);
            NumBoxPublishYear.Maximum = new decimal(new int[] { 2100, 0, 0, 0 });
            NumBoxPublishYear.Name = "NumBoxPublishYear";
            NumBoxPublishYear.Size = new System.Drawing.Size(82, 26);
            NumBoxPublishYear.TabIndex = 6;
            NumBoxPublishYear.TextAlign = HorizontalAlignment.Right;
            // 
            // TxtBoxPublishPlace
            // 
            TxtBoxPublishPlace.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxPublishPlace.Location = new System.Drawing.Point(308, 207);
            TxtBoxPublishPlace.MaxLength = 25;
            TxtBoxPublishPlace.Name = "TxtBoxPublishPlace";
            TxtBoxPublishPlace.Size = new System.Drawing.Size(130, 26);
            TxtBoxPublishPlace.TabIndex = 7;
            // 
            // NumBoxQuantity
            // 
            NumBoxQuantity.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            NumBoxQuantity.Location = new System.Drawing.Point(118, 271);
            NumBoxQuantity.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            NumBoxQuantity.Name = "NumBoxQuantity";
            NumBoxQuantity.Size = new System.Drawing.Size(82, 26);
            NumBoxQuantity.TabIndex = 10;
            NumBoxQuantity.TextAlign = HorizontalAlignment.Right;
            NumBoxQuantity.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // TxtBoxSize
            // 
            TxtBoxSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxSize.Location = new System.Drawing.Point(118, 336);
            TxtBoxSize.MaxLength = 10;
            TxtBoxSize.Name = "TxtBoxSize";
            TxtBoxSize.Size = new System.Drawing.Size(83, 26);
            TxtBoxSize.TabIndex = 15;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label16.Location = new System.Drawing.Point(69, 339);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(43, 20);
            label16.TabIndex = 9;
            label16.Text = "Ebat";
            // 
            // TxtBoxFeature
            // 
            TxtBoxFeature.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxFeature.Location = new System.Drawing.Point(308, 303);
            TxtBoxFeature.MaxLength = 50;
            TxtBoxFeature.Name = "TxtBoxFeature";
            TxtBoxFeature.Size = new System.Drawing.Size(130, 26);
            TxtBoxFeature.TabIndex = 12;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label17.Location = new System.Drawing.Point(249, 306);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(55, 20);
            label17.TabIndex = 9;
            label17.Text = "Özellik";
            // 
            // TxtBoxBinding
            // 
            TxtBoxBinding.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxBinding.Location = new System.Drawing.Point(308, 335);
            TxtBoxBinding.MaxLength = 10;
            TxtBoxBinding.Name = "TxtBoxBinding";
            TxtBoxBinding.Size = new System.Drawing.Size(130, 26);
            TxtBoxBinding.TabIndex = 14;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label18.Location = new System.Drawing.Point(273, 337);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(31, 20);
            label18.TabIndex = 9;
            label18.Text = "Cilt";
            // 
            // TxtBoxCondition
            // 
            TxtBoxCondition.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxCondition.Location = new System.Drawing.Point(308, 239);
            TxtBoxCondition.MaxLength = 10;
            TxtBoxCondition.Name = "TxtBoxCondition";
            TxtBoxCondition.Size = new System.Drawing.Size(130, 26);
            TxtBoxCondition.TabIndex = 9;
            // 
            // TxtBoxCategory
            // 
            TxtBoxCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxCategory.Location = new System.Drawing.Point(118, 368);
            TxtBoxCategory.MaxLength = 100;
            TxtBoxCategory.Name = "TxtBoxCategory";
            TxtBoxCategory.Size = new System.Drawing.Size(320, 26);
            TxtBoxCategory.TabIndex = 16;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label19.Location = new System.Drawing.Point(220, 242);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(82, 20);
            label19.TabIndex = 9;
            label19.Text = "Kondisyon";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label20.Location = new System.Drawing.Point(44, 370);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(68, 20);
            label20.TabIndex = 9;
            label20.Text = "Kategori";
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            label21.Location = new System.Drawing.Point(41, 612);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(71, 20);
            label21.TabIndex = 15;
            label21.Text = "Resimler";
            // 
            // TxtBoxPageCount
            // 
            TxtBoxPageCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            TxtBoxPageCount.Location = new System.Drawing.Point(119, 239);
            TxtBoxPageCount.MaxLength = 20;
            TxtBoxPageCount.Name = "TxtBoxPageCount";
            TxtBoxPageCount.Size = new System.Drawing.Size(82, 26);
            TxtBoxPageCount.TabIndex = 8;
            TxtBoxPageCount.KeyPress += NumberTextBox_KeyPress;
            // 
            // BookCreatePage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(634, 771);
            Controls.Add(NumBoxQuantity);
            Controls.Add(NumBoxPublishYear);
            Controls.Add(BtnAddImage);
            Controls.Add(PanelImages);
            Controls.Add(RdBtnSecondHand);
            Controls.Add(RdBtnZero);
            Controls.Add(BtnSearch);
            Controls.Add(TxtBoxDescription);
            Controls.Add(label21);
            Controls.Add(label13);
            Controls.Add(TxtBoxShelf);
            Controls.Add(label8);
            Controls.Add(label7);
            Controls.Add(TxtBoxPrice);
            Controls.Add(BtnClear);
            Controls.Add(BtnSave);
            Controls.Add(label6);
            Controls.Add(label12);
            Controls.Add(label20);
            Controls.Add(label18);
            Controls.Add(label19);
            Controls.Add(label17);
            Controls.Add(label16);
            Controls.Add(label11);
            Controls.Add(label9);
            Controls.Add(label14);
            Controls.Add(label4);
            Controls.Add(label15);
            Controls.Add(label10);
            Controls.Add(label5);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(TxtBoxCategory);
            Controls.Add(TxtBoxCondition);
            Controls.Add(TxtBoxBinding);
            Controls.Add(TxtBoxFeature);
            Controls.Add(TxtBoxSize);
            Controls.Add(TxtBoxPageCount);
            Controls.Add(TxtBoxLanguage);
            Controls.Add(TxtBoxPublishPlace);
            Controls.Add(TxtBoxTranslator);
            Controls.Add(TxtBoxEditor);
            Controls.Add(TxtBoxPublisher);
            Controls.Add(TxtBoxAuthor);
            Controls.Add(TxtBoxName);
            Controls.Add(TxtBoxBarcode);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Location = new System.Drawing.Point(920, 90);
            MaximizeBox = false;
            Name = "BookCreatePage";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Yeni Kitap Ekle";
            Load += BookCreatePage_Load;
            ((ISupportInitialize)NumBoxPublishYear).EndInit();
            ((ISupportInitialize)NumBoxQuantity).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
