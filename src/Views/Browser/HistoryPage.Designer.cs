using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Views.Browser
{
    partial class HistoryPage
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

        private System.Collections.Generic.IEnumerable<Models.BrowserHistory> HistoryList;

        private ListView LstViewHistory;
        private ColumnHeader ColumnUrl;
        private ColumnHeader ColumnTime;
        private ContextMenuStrip RightMenu;
        private ToolStripMenuItem RightMenuItemCopy;
        private DateTimePicker DtTimePicker;
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            LstViewHistory = new ListView();
            ColumnUrl = new System.Windows.Forms.ColumnHeader();
            ColumnTime = new System.Windows.Forms.ColumnHeader();
            RightMenu = new ContextMenuStrip(components);
            RightMenuItemCopy = new ToolStripMenuItem();
            DtTimePicker = new DateTimePicker();
            RightMenu.SuspendLayout();
            SuspendLayout();
            // 
            // LstViewHistory
            // 
            LstViewHistory.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            LstViewHistory.Columns.AddRange(new ColumnHeader[] { ColumnUrl, ColumnTime });
            LstViewHistory.ContextMenuStrip = RightMenu;
            LstViewHistory.FullRowSelect = true;
            LstViewHistory.GridLines = true;
            LstViewHistory.HideSelection = false;
            LstViewHistory.Location = new Point(10, 36);
            LstViewHistory.MultiSelect = false;
            LstViewHistory.Name = "LstViewHistory";
            LstViewHistory.Size = new Size(765, 405);
            LstViewHistory.TabIndex = 0;
            LstViewHistory.UseCompatibleStateImageBehavior = false;
            LstViewHistory.View = System.Windows.Forms.View.Details;
            // 
            // ColumnUrl
            // 
            ColumnUrl.Text = "Sayfa";
            ColumnUrl.Width = 700;
            // 
            // ColumnTime
            // 
            ColumnTime.Text = "Zaman";
            // 
            // RightMenu
            // 
            RightMenu.Items.AddRange(new ToolStripItem[] { RightMenuItemCopy });
            RightMenu.Name = "RightMenu";
            RightMenu.Size = new Size(117, 26);
            RightMenu.Opening += RightMenu_Opening;
            // 
            // RightMenuItemCopy
            // 
            RightMenuItemCopy.Name = "RightMenuItemCopy";
            RightMenuItemCopy.Size = new Size(116, 22);
            RightMenuItemCopy.Text = "Kopyala";
            RightMenuItemCopy.Click += RightMenuItemCopy_Click;
            // 
            // DtTimePicker
            // 
            DtTimePicker.Location = new Point(10, 10);
            DtTimePicker.Name = "DtTimePicker";
            DtTimePicker.Size = new Size(200, 20);
            DtTimePicker.TabIndex = 2;
            DtTimePicker.ValueChanged += DtTimePicker_ValueChanged;
            // 
            // HistoryPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(784, 448);
            Controls.Add(DtTimePicker);
            Controls.Add(LstViewHistory);
            Name = "HistoryPage";
            Text = "Geçmiş";
            Load += HistoryPage_Load;
            SizeChanged += HistoryPage_SizeChanged;
            RightMenu.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }

}
