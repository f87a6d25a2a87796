/*
 * Shows a borderless, top-most notice that fades in, stays at full opacity for about a second,
 * fades out and then closes itself. The constructor claims the first free slot in the static
 * fillings array, which all NotificationPage instances share, so notices shown at the same time
 * stack downward from the sender's top edge. timer1_Tick frees that slot just before Close. Load
 * starts the timer and puts the text on the label, and the Openning flag picks which fade phase
 * each tick runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BookstoreApp.Views
{
    public partial class NotificationPage : Form
    {
        public NotificationPage(Form sender, string text)
        {
            InitializeComponent();

            // Replaces the black background set in InitializeComponent.
            BackColor = ColorTranslator.FromHtml("#323542");

            // Starts fully transparent so the first ticks fade the notice in.
            Opacity = 0;

            if (sender != null)
            {
                for (int i = 0; i < fillings.Length; i++)
                {
                    // If all ten slots are taken, index keeps its default -1, the notice
                    // overlaps the top slot and frees none.
                    if (!fillings[i])
                    {
                        fillings[i] = true;
                        index = i;

                        break;
                    }
                }

                StartPosition = FormStartPosition.Manual;
                var fx = sender.Left + (sender.Width - Width) / 2;
                // Math.Max maps index -1 to slot 0. For example, slot 2 sits 2 * Height pixels
                // below slot 0, and slot 0 is 30 pixels below sender.Top.
                var fy = Math.Max(index, 0) * Height + sender.Top + 30;
                Location = new Point(fx, fy);
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            // Kept until Load, where the AutoSize label has its new width and can be centered.
            Message = text;
        }

        private static bool[] fillings = new bool[10];
        private string Message;
        private bool Openning;
        private int index = -1;

        private void Notification_Load(object sender, EventArgs e)
        {
            Openning = true;
            timer1.Enabled = true;

            lblMessage.Text = Message;
            lblMessage.Location = 
                new Point((Width - lblMessage.Width) / 2, (Height - lblMessage.Height) / 2);

            TopMost = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Openning)
            {
                // Starting from 0, opacity reaches 1 on the seventh tick.
                Opacity += 0.15;

                if (Opacity >= 1)
                {
                    // The next tick waits a full second, which holds the notice at full opacity.
                    timer1.Interval = 1000;
                    Openning = false;
                }
            }
            else
            {
                Opacity -= 0.1;
                timer1.Interval = 100;

                if (Opacity <= 0)
                {
                    timer1.Enabled = false;
                    // Only a claimed slot is released.
                    if (index >= 0)
                        fillings[index] = false;
                    Close();
                }
            }
        }
    }
}
