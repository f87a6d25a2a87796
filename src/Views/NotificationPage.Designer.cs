using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Views
{
    partial class NotificationPage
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
            components = new System.ComponentModel.Container();
            lblMessage = new System.Windows.Forms.Label();
            timer1 = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // lblMessage
            // 
            lblMessage.AutoSize = true;
            lblMessage.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Regular, GraphicsUnit.Point, 162);
            lblMessage.ForeColor = Color.White;
            lblMessage.Location = new Point(60, 25);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(192, 31);
            lblMessage.TabIndex = 1;
            lblMessage.Text = "TAMAMLANDI";
            // 
            // timer1
            // 
            timer1.Tick += timer1_Tick;
            // 
            // NotificationPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Black;
            ClientSize = new Size(300, 80);
            Controls.Add(lblMessage);
            FormBorderStyle = FormBorderStyle.None;
            Name = "NotificationPage";
            ShowInTaskbar = false;
            Text = "Notification";
            Load += Notification_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private Label lblMessage;
        private System.Windows.Forms.Timer timer1;
    }
}
