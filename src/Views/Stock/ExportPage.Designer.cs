namespace BookstoreApp.Views.Stock
{
	partial class ExportPage
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TextBox TxtBoxShelf;
		private System.Windows.Forms.Button BtnAddShelf;
		private System.Windows.Forms.ListBox LstBoxShelf;
		private System.Windows.Forms.Button BtnExport;
		private System.Windows.Forms.CheckBox ChckBoxOpenFile;
		private System.Windows.Forms.ContextMenuStrip RightMenu;
		private System.Windows.Forms.ToolStripMenuItem RightMenuItemDelete;
		private System.Windows.Forms.ToolStripMenuItem RightMenuItemClear;
		private System.Windows.Forms.Button BtnSendKitantik;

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
			this.components = new System.ComponentModel.Container();
			this.TxtBoxShelf = new System.Windows.Forms.TextBox();
			this.BtnAddShelf = new System.Windows.Forms.Button();
			this.LstBoxShelf = new System.Windows.Forms.ListBox();
			this.RightMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.RightMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.RightMenuItemClear = new System.Windows.Forms.ToolStripMenuItem();
			this.BtnExport = new System.Windows.Forms.Button();
			this.ChckBoxOpenFile = new System.Windows.Forms.CheckBox();
			this.BtnSendKitantik = new System.Windows.Forms.Button();
			this.RightMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// TxtBoxShelf
			// 
			this.TxtBoxShelf.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.TxtBoxShelf.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			this.TxtBoxShelf.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
			this.TxtBoxShelf.Location = new System.Drawing.Point(12, 13);
			this.TxtBoxShelf.Name = "TxtBoxShelf";
			this.TxtBoxShelf.Size = new System.Drawing.Size(140, 23);
			this.TxtBoxShelf.TabIndex = 0;
			this.TxtBoxShelf.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtBoxShelf_KeyDown);
			// 
			// BtnAddShelf
			// 
			this.BtnAddShelf.Location = new System.Drawing.Point(172, 13);
			this.BtnAddShelf.Name = "BtnAddShelf";
			this.BtnAddShelf.Size = new System.Drawing.Size(100, 23);
			this.BtnAddShelf.TabIndex = 1;
			this.BtnAddShelf.Text = "Raf Ekle";
			this.BtnAddShelf.UseVisualStyleBackColor = true;
			this.BtnAddShelf.Click += new System.EventHandler(this.BtnAddShelf_Click);
			// 
			// LstBoxShelf
			// 
			this.LstBoxShelf.ContextMenuStrip = this.RightMenu;
			this.LstBoxShelf.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
			this.LstBoxShelf.FormattingEnabled = true;
			this.LstBoxShelf.ItemHeight = 15;
			this.LstBoxShelf.Location = new System.Drawing.Point(12, 43);
			this.LstBoxShelf.Name = "LstBoxShelf";
			this.LstBoxShelf.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.LstBoxShelf.Size = new System.Drawing.Size(260, 334);
			this.LstBoxShelf.TabIndex = 2;
			// 
			// RightMenu
			// 
			this.RightMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RightMenuItemDelete,
            this.RightMenuItemClear});
			this.RightMenu.Name = "RightMenu";
			this.RightMenu.Size = new System.Drawing.Size(114, 48);
			this.RightMenu.Opening += new System.ComponentModel.CancelEventHandler(this.RightMenu_Opening);
			// 
			// RightMenuItemDelete
			// 
			this.RightMenuItemDelete.Name = "RightMenuItemDelete";
			this.RightMenuItemDelete.Size = new System.Drawing.Size(113, 22);
			this.RightMenuItemDelete.Text = "Sil";
			this.RightMenuItemDelete.Click += new System.EventHandler(this.RightMenuItemDelete_Click);
			// 
			// RightMenuItemClear
			// 
			this.RightMenuItemClear.Name = "RightMenuItemClear";
			this.RightMenuItemClear.Size = new System.Drawing.Size(113, 22);
			this.RightMenuItemClear.Text = "Temizle";
			this.RightMenuItemClear.Click += new System.EventHandler(this.RightMenuItemClear_Click);
			// 
			// BtnExport
			// 
			this.BtnExport.BackColor = System.Drawing.Color.Green;
			this.BtnExport.FlatAppearance.BorderSize = 0;
			this.BtnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BtnExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
			this.BtnExport.ForeColor = System.Drawing.Color.White;
			this.BtnExport.Location = new System.Drawing.Point(12, 405);
			this.BtnExport.Name = "BtnExport";
			this.BtnExport.Size = new System.Drawing.Size(260, 33);
			this.BtnExport.TabIndex = 3;
			this.BtnExport.Text = "Dışarı Aktar";
			this.BtnExport.UseVisualStyleBackColor = false;
			this.BtnExport.Click += new System.EventHandler(this.BtnExport_Click);
			// 
			// ChckBoxOpenFile
			// 
			this.ChckBoxOpenFile.AutoSize = true;
			this.ChckBoxOpenFile.Location = new System.Drawing.Point(12, 383);
			this.ChckBoxOpenFile.Name = "ChckBoxOpenFile";
			this.ChckBoxOpenFile.Size = new System.Drawing.Size(162, 17);
			this.ChckBoxOpenFile.TabIndex = 4;
			this.ChckBoxOpenFile.Text = "Aktardıktan sonra dosyayı aç";
			this.ChckBoxOpenFile.UseVisualStyleBackColor = true;
			// 
			// BtnSendKitantik
			// 
			this.BtnSendKitantik.BackColor = System.Drawing.Color.Green;
			this.BtnSendKitantik.FlatAppearance.BorderSize = 0;
			this.BtnSendKitantik.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.BtnSendKitantik.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
			this.BtnSendKitantik.ForeColor = System.Drawing.Color.White;
			this.BtnSendKitantik.Location = new System.Drawing.Point(12, 448);
			this.BtnSendKitantik.Name = "BtnSendKitantik";
			this.BtnSendKitantik.Size = new System.Drawing.Size(260, 33);
			this.BtnSendKitantik.TabIndex = 3;
			this.BtnSendKitantik.Text = "Kitantik\'e Yükle";
			this.BtnSendKitantik.UseVisualStyleBackColor = false;
			this.BtnSendKitantik.Click += new System.EventHandler(this.BtnSendKitantik_Click);
			// 
			// ExportPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 490);
			this.Controls.Add(this.ChckBoxOpenFile);
			this.Controls.Add(this.BtnSendKitantik);
			this.Controls.Add(this.BtnExport);
			this.Controls.Add(this.LstBoxShelf);
			this.Controls.Add(this.BtnAddShelf);
			this.Controls.Add(this.TxtBoxShelf);
			this.Name = "ExportPage";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Kitapları Excele Aktar";
			this.Load += new System.EventHandler(this.ExportPage_Load);
			this.RightMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
