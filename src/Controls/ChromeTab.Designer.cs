namespace BookstoreApp.Controls
{
    partial class ChromeTab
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnRefresh = new System.Windows.Forms.Button();
            this.TxtBoxUrl = new System.Windows.Forms.TextBox();
            this.BtnForward = new System.Windows.Forms.Button();
            this.BtnBack = new System.Windows.Forms.Button();
            this.MainPanel = new System.Windows.Forms.Panel();
            this.BtnGo = new System.Windows.Forms.Button();
            this.PicBoxBookmarkStar = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxBookmarkStar)).BeginInit();
            this.SuspendLayout();
            // 
            // BtnRefresh
            // 
            this.BtnRefresh.Location = new System.Drawing.Point(75, 3);
            this.BtnRefresh.Name = "BtnRefresh";
            this.BtnRefresh.Size = new System.Drawing.Size(65, 22);
            this.BtnRefresh.TabIndex = 7;
            this.BtnRefresh.Text = "Yenile";
            this.BtnRefresh.UseVisualStyleBackColor = true;
            this.BtnRefresh.Click += new System.EventHandler(this.BtnRefresh_Click);
            // 
            // TxtBoxUrl
            // 
            this.TxtBoxUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtBoxUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.TxtBoxUrl.Location = new System.Drawing.Point(150, 3);
            this.TxtBoxUrl.Name = "TxtBoxUrl";
            this.TxtBoxUrl.Size = new System.Drawing.Size(470, 22);
            this.TxtBoxUrl.TabIndex = 6;
            this.TxtBoxUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtBoxUrl_KeyDown);
            // 
            // BtnForward
            // 
            this.BtnForward.Enabled = false;
            this.BtnForward.Location = new System.Drawing.Point(35, 3);
            this.BtnForward.Name = "BtnForward";
            this.BtnForward.Size = new System.Drawing.Size(30, 22);
            this.BtnForward.TabIndex = 4;
            this.BtnForward.Text = ">";
            this.BtnForward.UseVisualStyleBackColor = true;
            this.BtnForward.Click += new System.EventHandler(this.BtnForward_Click);
            // 
            // BtnBack
            // 
            this.BtnBack.Enabled = false;
            this.BtnBack.Location = new System.Drawing.Point(1, 3);
            this.BtnBack.Name = "BtnBack";
            this.BtnBack.Size = new System.Drawing.Size(30, 22);
            this.BtnBack.TabIndex = 5;
            this.BtnBack.Text = "<";
            this.BtnBack.UseVisualStyleBackColor = true;
            this.BtnBack.Click += new System.EventHandler(this.BtnBack_Click);
            // 
            // MainPanel
            // 
            this.MainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainPanel.Location = new System.Drawing.Point(1, 30);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(708, 420);
            this.MainPanel.TabIndex = 8;
            this.MainPanel.Tag = "Off";
            // 
            // BtnGo
            // 
            this.BtnGo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnGo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.BtnGo.Location = new System.Drawing.Point(650, 3);
            this.BtnGo.Name = "BtnGo";
            this.BtnGo.Size = new System.Drawing.Size(60, 22);
            this.BtnGo.TabIndex = 9;
            this.BtnGo.Text = "Git";
            this.BtnGo.UseVisualStyleBackColor = true;
            this.BtnGo.Click += new System.EventHandler(this.BtnGo_Click);
            // 
            // PicBoxBookmarkStar
            // 
            this.PicBoxBookmarkStar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicBoxBookmarkStar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PicBoxBookmarkStar.Enabled = false;
            this.PicBoxBookmarkStar.Image = global::BookstoreApp.Properties.Resources.StarOff;
            this.PicBoxBookmarkStar.Location = new System.Drawing.Point(626, 5);
            this.PicBoxBookmarkStar.Name = "PicBoxBookmarkStar";
            this.PicBoxBookmarkStar.Size = new System.Drawing.Size(18, 18);
            this.PicBoxBookmarkStar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicBoxBookmarkStar.TabIndex = 11;
            this.PicBoxBookmarkStar.TabStop = false;
            this.PicBoxBookmarkStar.Tag = "false";
            this.PicBoxBookmarkStar.Click += new System.EventHandler(this.PicBoxBookmarkStar_Click);
            // 
            // ChromeTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PicBoxBookmarkStar);
            this.Controls.Add(this.BtnGo);
            this.Controls.Add(this.MainPanel);
            this.Controls.Add(this.BtnRefresh);
            this.Controls.Add(this.TxtBoxUrl);
            this.Controls.Add(this.BtnForward);
            this.Controls.Add(this.BtnBack);
            this.Name = "ChromeTab";
            this.Size = new System.Drawing.Size(710, 451);
            ((System.ComponentModel.ISupportInitialize)(this.PicBoxBookmarkStar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button BtnRefresh;
        private System.Windows.Forms.TextBox TxtBoxUrl;
        private System.Windows.Forms.Button BtnForward;
        private System.Windows.Forms.Button BtnBack;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Button BtnGo;
        private System.Windows.Forms.PictureBox PicBoxBookmarkStar;
    }
}
