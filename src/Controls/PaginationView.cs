/*
 * A page navigator with four buttons and a "current/total" label. The buttons move CurrentPage
 * within 1 to TotalPage and raise PageChanged only when the page really changes. Setting
 * CurrentPage or TotalPage from code refreshes the label but raises no event. PageSize is only
 * stored for callers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Controls
{
    public class PaginationView : UserControl
    {
        private IContainer components;
        private Button BtnGoFirstPage;
        private Button BtnGoPreviousPage;
        private Button BtnGoNextPage;
        private Button BtnGoLastPage;
        private Label lblPage;
        public PaginationView(int pageSize = 10)
        {
            this.InitializeComponent();
            this.PageSize = pageSize;
            // totalPage is set through the field before CurrentPage, whose setter refreshes the
            // label from both fields, so the label first reads "1/1".
            totalPage = 1;
            this.CurrentPage = 1;
        }

        private int currentPage;
        public int CurrentPage
        {
            get { return currentPage; }
            // Stores any value without clamping, so callers must keep it between 1 and TotalPage.
            set { currentPage = value; this.ChangePage(); }
        }
        private int totalPage;
        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; this.ChangePage(); }
        }
        public int PageSize { get; set; }
        /// <summary>
        /// Raised after CurrentPage already holds the new page, passing on the button click's
        /// EventArgs.
        /// </summary>
        public event EventHandler PageChanged;
        private void BtnGoFirstPage_Click(object sender, EventArgs e)
        {
            if (this.CurrentPage == 1)
            {
                return;
            }
            this.CurrentPage = 1;
            this.PageChanged?.Invoke(this, e);
        }
        private void BtnGoLastPage_Click(object sender, EventArgs e)
        {
            if (this.CurrentPage == this.TotalPage)
            {
                return;
            }
            this.CurrentPage = this.TotalPage;
            this.PageChanged?.Invoke(this, e);
        }
        private void BtnGoPreviousPage_Click(object sender, EventArgs e)
        {
            if (this.CurrentPage == 1)
            {
                return;
            }
            this.CurrentPage--;
            this.PageChanged?.Invoke(this, e);
        }
        private void BtnGoNextPage_Click(object sender, EventArgs e)
        {
            if (this.CurrentPage == this.TotalPage)
            {
                return;
            }
            this.CurrentPage++;
            this.PageChanged?.Invoke(this, e);
        }
        private void ChangePage()
        {
            this.lblPage.Text = string.Format("{0}/{1}", this.currentPage, this.totalPage);
        }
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
            this.BtnGoFirstPage = new Button();
            this.BtnGoPreviousPage = new Button();
            this.BtnGoNextPage = new Button();
            this.BtnGoLastPage = new Button();
            this.lblPage = new Label();
            this.SuspendLayout();
            // 
            // BtnGoFirstPage
            // 
            this.BtnGoFirstPage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.BtnGoFirstPage.Location = new Point(3, 3);
            this.BtnGoFirstPage.Name = "BtnGoFirstPage";
            this.BtnGoFirstPage.Size = new Size(30, 30);
            this.BtnGoFirstPage.TabIndex = 1;
            this.BtnGoFirstPage.Text = "|<";
            this.BtnGoFirstPage.UseVisualStyleBackColor = true;
            this.BtnGoFirstPage.Click += new EventHandler(this.BtnGoFirstPage_Click);
            // 
            // BtnGoPreviousPage
            // 
            this.BtnGoPreviousPage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.BtnGoPreviousPage.Location = new Point(36, 3);
            this.BtnGoPreviousPage.Name = "BtnGoPreviousPage";
            this.BtnGoPreviousPage.Size = new Size(30, 30);
            this.BtnGoPreviousPage.TabIndex = 2;
            this.BtnGoPreviousPage.Text = "<";
            this.BtnGoPreviousPage.UseVisualStyleBackColor = true;
            this.BtnGoPreviousPage.Click += new EventHandler(this.BtnGoPreviousPage_Click);
            // 
            // BtnGoNextPage
            // 
            this.BtnGoNextPage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.BtnGoNextPage.Location = new Point(162, 3);
            this.BtnGoNextPage.Name = "BtnGoNextPage";
            this.BtnGoNextPage.Size = new Size(30, 30);
            this.BtnGoNextPage.TabIndex = 4;
            this.BtnGoNextPage.Text = ">";
            this.BtnGoNextPage.UseVisualStyleBackColor = true;
            this.BtnGoNextPage.Click += new EventHandler(this.BtnGoNextPage_Click);
            // 
            // BtnGoLastPage
            // 
            this.BtnGoLastPage.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.BtnGoLastPage.Location = new Point(195, 3);
            this.BtnGoLastPage.Name = "BtnGoLastPage";
            this.BtnGoLastPage.Size = new Size(30, 30);
            this.BtnGoLastPage.TabIndex = 5;
            this.BtnGoLastPage.Text = ">|";
            this.BtnGoLastPage.UseVisualStyleBackColor = true;
            this.BtnGoLastPage.Click += new EventHandler(this.BtnGoLastPage_Click);
            // 
            // lblPage
            // 
            this.lblPage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, 162);
            this.lblPage.Location = new Point(69, 3);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new Size(90, 30);
            this.lblPage.TabIndex = 6;
            this.lblPage.Text = "1/1";
            this.lblPage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PaginationView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblPage);
            this.Controls.Add(this.BtnGoLastPage);
            this.Controls.Add(this.BtnGoNextPage);
            this.Controls.Add(this.BtnGoPreviousPage);
            this.Controls.Add(this.BtnGoFirstPage);
            this.Name = "PaginationView";
            this.Size = new Size(228, 36);
            this.ResumeLayout(false);
        }
    }
}
