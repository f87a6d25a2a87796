using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Views.Stock
{
    partial class CategoriesPage
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DgvCategories = new DataGridView();
            ChckBoxDisplayAll = new CheckBox();
            BtnSave = new Button();
            ((System.ComponentModel.ISupportInitialize)DgvCategories).BeginInit();
            SuspendLayout();
            // 
            // DgvCategories
            // 
            DgvCategories.AllowUserToAddRows = false;
            DgvCategories.AllowUserToDeleteRows = false;
            DgvCategories.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DgvCategories.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DgvCategories.Location = new Point(12, 36);
            DgvCategories.Name = "DgvCategories";
            DgvCategories.Size = new Size(776, 402);
            DgvCategories.TabIndex = 0;
            // 
            // ChckBoxDisplayAll
            // 
            ChckBoxDisplayAll.AutoSize = true;
            ChckBoxDisplayAll.Location = new Point(12, 11);
            ChckBoxDisplayAll.Name = "ChckBoxDisplayAll";
            ChckBoxDisplayAll.Size = new Size(97, 17);
            ChckBoxDisplayAll.TabIndex = 1;
            ChckBoxDisplayAll.Text = "Tümünü göster";
            ChckBoxDisplayAll.UseVisualStyleBackColor = true;
            ChckBoxDisplayAll.CheckedChanged += ChckBoxDisplayAll_CheckedChanged;
            // 
            // BtnSave
            // 
            BtnSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            BtnSave.Location = new Point(713, 7);
            BtnSave.Name = "BtnSave";
            BtnSave.Size = new Size(75, 23);
            BtnSave.TabIndex = 2;
            BtnSave.Text = "Kaydet";
            BtnSave.UseVisualStyleBackColor = true;
            BtnSave.Click += BtnSave_Click;
            // 
            // CategoriesPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(BtnSave);
            Controls.Add(ChckBoxDisplayAll);
            Controls.Add(DgvCategories);
            Name = "CategoriesPage";
            Text = "CategoriesPage";
            Load += CategoriesPage_Load;
            ((System.ComponentModel.ISupportInitialize)DgvCategories).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private DataGridView DgvCategories;
        private CheckBox ChckBoxDisplayAll;
        private Button BtnSave;
    }
}
