namespace BookstoreApp.Controls
{
    partial class BookView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.PanelImages = new System.Windows.Forms.Panel();
            this.RchTextBoxDescription = new System.Windows.Forms.RichTextBox();
            this.toolTipBook = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // PanelImages
            // 
            this.PanelImages.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelImages.BackColor = System.Drawing.Color.White;
            this.PanelImages.Location = new System.Drawing.Point(10, 10);
            this.PanelImages.Name = "PanelImages";
            this.PanelImages.Size = new System.Drawing.Size(280, 100);
            this.PanelImages.TabIndex = 1;
            this.PanelImages.Click += new System.EventHandler(this.PanelImages_Click);
            // 
            // RchTextBoxDescription
            // 
            this.RchTextBoxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RchTextBoxDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RchTextBoxDescription.Location = new System.Drawing.Point(10, 115);
            this.RchTextBoxDescription.Name = "RchTextBoxDescription";
            this.RchTextBoxDescription.Size = new System.Drawing.Size(280, 331);
            this.RchTextBoxDescription.TabIndex = 0;
            this.RchTextBoxDescription.Text = "";
            // 
            // BookView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.PanelImages);
            this.Controls.Add(this.RchTextBoxDescription);
            this.Name = "BookView";
            this.Size = new System.Drawing.Size(300, 450);
            this.SizeChanged += new System.EventHandler(this.BookView_SizeChanged);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel PanelImages;
        private System.Windows.Forms.RichTextBox RchTextBoxDescription;
        private System.Windows.Forms.ToolTip toolTipBook;
    }
}
