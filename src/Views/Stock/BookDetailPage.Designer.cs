using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Views.Stock
{
    partial class BookDetailPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();

            DgvFields = new DataGridView();
            Title = new DataGridViewTextBoxColumn();
            Detail = new DataGridViewTextBoxColumn();
            BtnPreview = new Button();
            BtnNext = new Button();
            TxtBoxPhotoNumber = new TextBox();
            MainSplitContainer = new SplitContainer();
            PicBoxPhoto = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)DgvFields).BeginInit();
            ((System.ComponentModel.ISupportInitialize)MainSplitContainer).BeginInit();
            MainSplitContainer.Panel1.SuspendLayout();
            MainSplitContainer.Panel2.SuspendLayout();
            MainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PicBoxPhoto).BeginInit();
            SuspendLayout();
            // 
            // DgvFields
            // 
            DgvFields.AllowUserToAddRows = false;
            DgvFields.AllowUserToDeleteRows = false;
            DgvFields.BackgroundColor = SystemColors.ButtonFace;
            DgvFields.BorderStyle = BorderStyle.None;
            DgvFields.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DgvFields.ColumnHeadersVisible = false;
            DgvFields.Columns.AddRange(new DataGridViewColumn[] { Title, Detail });
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 162);
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            DgvFields.DefaultCellStyle = dataGridViewCellStyle1;
            DgvFields.Dock = DockStyle.Fill;
            DgvFields.Location = new Point(3, 3);
            DgvFields.Name = "DgvFields";
            DgvFields.RowHeadersVisible = false;
            DgvFields.RowTemplate.Height = 30;
            DgvFields.Size = new Size(594, 692);
            DgvFields.TabIndex = 65;
            // 
            // Title
            // 
            Title.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCellsExceptHeader;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 162);
            Title.DefaultCellStyle = dataGridViewCellStyle2;
            Title.HeaderText = "Başlık";
            Title.Name = "Title";
            Title.Width = 5;
            // 
            // Detail
            // 
            Detail.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 162);
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            Detail.DefaultCellStyle = dataGridViewCellStyle3;
            Detail.HeaderText = "Detay";
            Detail.Name = "Detail";
            // 
            // BtnPreview
            // 
            BtnPreview.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnPreview.Location = new Point(112, 654);
            BtnPreview.Name = "BtnPreview";
            BtnPreview.Size = new Size(48, 26);
            BtnPreview.TabIndex = 66;
            BtnPreview.Text = "<";
            BtnPreview.UseVisualStyleBackColor = true;
            // 
            // BtnNext
            // 
            BtnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnNext.Location = new Point(230, 654);
            BtnNext.Name = "BtnNext";
            BtnNext.Size = new Size(48, 26);
            BtnNext.TabIndex = 66;
            BtnNext.Text = ">";
            BtnNext.UseVisualStyleBackColor = true;
            // 
            // TxtBoxPhotoNumber
            // 
            TxtBoxPhotoNumber.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            TxtBoxPhotoNumber.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 162);
            TxtBoxPhotoNumber.Location = new Point(170, 654);
            TxtBoxPhotoNumber.Name = "TxtBoxPhotoNumber";
            TxtBoxPhotoNumber.Size = new Size(50, 26);
            TxtBoxPhotoNumber.TabIndex = 67;
            TxtBoxPhotoNumber.Text = "1";
            TxtBoxPhotoNumber.TextAlign = HorizontalAlignment.Center;
            // 
            // MainSplitContainer
            // 
            MainSplitContainer.Dock = DockStyle.Fill;
            MainSplitContainer.FixedPanel = FixedPanel.Panel2;
            MainSplitContainer.IsSplitterFixed = true;
            MainSplitContainer.Location = new Point(0, 0);
            MainSplitContainer.Name = "MainSplitContainer";
            // 
            // MainSplitContainer.Panel1
            // 
            MainSplitContainer.Panel1.Controls.Add(DgvFields);
            MainSplitContainer.Panel1.Padding = new Padding(3);
            // 
            // MainSplitContainer.Panel2
            // 
            MainSplitContainer.Panel2.Controls.Add(PicBoxPhoto);
            MainSplitContainer.Panel2.Controls.Add(BtnNext);
            MainSplitContainer.Panel2.Controls.Add(TxtBoxPhotoNumber);
            MainSplitContainer.Panel2.Controls.Add(BtnPreview);
            MainSplitContainer.Panel2.Padding = new Padding(3);
            MainSplitContainer.Size = new Size(984, 698);
            MainSplitContainer.SplitterDistance = 600;
            MainSplitContainer.TabIndex = 68;
            // 
            // PicBoxPhoto
            // 
            PicBoxPhoto.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PicBoxPhoto.Location = new Point(3, 3);
            PicBoxPhoto.Name = "PicBoxPhoto";
            PicBoxPhoto.Size = new Size(372, 630);
            PicBoxPhoto.SizeMode = PictureBoxSizeMode.Zoom;
            PicBoxPhoto.TabIndex = 68;
            PicBoxPhoto.TabStop = false;
            // 
            // BookDetailPage
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(984, 698);
            Controls.Add(MainSplitContainer);
            Name = "BookDetailPage";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Kitap";
            Load += BookDetailPage_Load;
            SizeChanged += BookDetailPage_SizeChanged;
            ((System.ComponentModel.ISupportInitialize)DgvFields).EndInit();
            MainSplitContainer.Panel1.ResumeLayout(false);
            MainSplitContainer.Panel2.ResumeLayout(false);
            MainSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)MainSplitContainer).EndInit();
            MainSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PicBoxPhoto).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private DataGridView DgvFields;
        private DataGridViewTextBoxColumn Title;
        private DataGridViewTextBoxColumn Detail;
        private Button BtnPreview;
        private Button BtnNext;
        private TextBox TxtBoxPhotoNumber;
        private SplitContainer MainSplitContainer;
        private PictureBox PicBoxPhoto;
    }
}
