/*
 * A picture box with a small red close button pinned to its top-right corner. The button raises
 * OnClose and leaves hiding or removing the view to subscribers. LoadImage draws the given image
 * stretched onto a new premultiplied 32-bit bitmap the size of the control at that moment,
 * ignoring aspect ratio, so a 400x200 picture in a 100x100 view fills all 100x100. The previous
 * image is then disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Controls
{
    public class ImageView : PictureBox
    {
        private Button CloseButton;
        public ImageView()
        {
            this.SizeMode = PictureBoxSizeMode.Zoom;
            this.BorderStyle = BorderStyle.None;
            this.BackColor = Color.Gainsboro;
            // Right is read while the control still has its default size; the Top|Right anchor
            // then keeps the button on the right edge as the view is resized.
            CloseButton = new Button()
            {
                Text = "X",
                Size = new Size(20, 20),
                Location = new Point(this.Right - 20, 0),
                BackColor = Color.Red,
                ForeColor = Color.White,
                FlatStyle = FlatStyle.Flat,
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            CloseButton.FlatAppearance.BorderSize = 0;
            CloseButton.Click += CloseButton_Click;
            this.Controls.Add(CloseButton);
            this.SizeChanged += ImageView_SizeChanged;
        }
        /// <summary>
        /// Raised only by the close button; the view does not close itself.
        /// </summary>
        public event EventHandler OnClose;
        private void ImageView_SizeChanged(object? sender, EventArgs e)
        {

        }
        private void CloseButton_MouseEnter(object? sender, EventArgs e)
        {
            this.CloseButton.Visible = true;
        }
        private void CloseButton_Click(object? sender, EventArgs e)
        {
            this.OnClose?.Invoke(this, EventArgs.Empty);
        }
        private void ImageView_MouseEnter(object? sender, EventArgs e)
        {
            this.CloseButton.Visible = true;
        }
        private void ImageView_MouseLeave(object? sender, EventArgs e)
        {
            this.CloseButton.Visible = false;
        }
        private void ImageView_Click(object? sender, EventArgs e)
        {

        }
        /// <summary>
        /// The file bitmap is disposed once it has been drawn, which frees the file. Width and
        /// Height must be above zero, or the new Bitmap constructor throws.
        /// </summary>
        public void LoadImage(string path)
        {
            using (Bitmap bmp = new Bitmap(path))
            {
                Bitmap newImg = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                using (Graphics g = Graphics.FromImage(newImg))
                {
                    g.DrawImage(bmp, new Rectangle(Point.Empty, newImg.Size));
                }
                // The image that was there before is replaced and disposed.
                this.Image?.Dispose();
                this.Image = newImg;
            }
        }
        /// <summary>
        /// Copies by drawing, so the caller still owns the image passed in; it is not disposed
        /// here.
        /// </summary>
        public void LoadImage(Image image)
        {
            Bitmap newImg = new Bitmap(this.Width, this.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(newImg))
            {
                g.DrawImage(image, new Rectangle(Point.Empty, newImg.Size));
            }
            this.Image?.Dispose();
            this.Image = newImg;
        }
    }
}
