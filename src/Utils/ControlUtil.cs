/*
 * Handles common WinForms UI tasks: notification pages for a form, message boxes, ErrorProvider
 * marks, a modal text prompt, click-to-sort for grids bound to a BindingList, and walking up the
 * parent chain. The notification helpers show the page without blocking and return at once. Any
 * work tied to the user closing it is hooked on FormClosed, not placed after the call.
 * SendNotificationOnUIThread uses InvokeOnUiThreadIfRequired from ExtensionMethods to reach the
 * sender's thread.
 */
using BookstoreApp.Views;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BookstoreApp.Utils
{
    public static class ControlUtil
    {
        /// <summary>
        /// Shows the notification without blocking. When closeSenderPage is true and sender is not
        /// null, the sender is closed only after the notification itself has closed.
        /// </summary>
        public static void SendNotification(Form sender, string messageText, bool closeSenderPage = false)
        {
            NotificationPage notification = new NotificationPage(sender, messageText);

            if (closeSenderPage && sender != null)
            {
                notification.FormClosed += (s, e) =>
                {
                    sender.Close();
                };
            }

            notification.Show();
        }

        /// <summary>
        /// For calls from worker threads. The page is built and shown on the sender's UI thread,
        /// posted with BeginInvoke when needed. Nothing is shown if the sender is disposing,
        /// disposed or has no handle yet.
        /// </summary>
        public static void SendNotificationOnUIThread(Form sender, string messageText)
        {
            sender.InvokeOnUiThreadIfRequired(() =>
            {
                NotificationPage notification = new NotificationPage(sender, messageText);
                notification.Show();
            });
        }

        /// <summary>
        /// actionOnClose runs from the notification's FormClosed event, after the user dismisses
        /// it. The call itself returns right after Show.
        /// </summary>
        public static void SendNotification(Form sender, string messageText, Action actionOnClose)
        {
            NotificationPage notification = new NotificationPage(sender, messageText);
            notification.FormClosed += (s, e) => actionOnClose.Invoke();
            notification.Show();
        }

        public static void DisplayErrorMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void DisplayWarningMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Sets the padding, alignment and message for one control. The icon stays until SetError
        /// is called again for that control with an empty message.
        /// </summary>
        public static void DisplayErrorProvider(ErrorProvider errorProvider, Control c, string msj = "Bu alan boş bırakılamaz", ErrorIconAlignment alignment = ErrorIconAlignment.MiddleRight)
        {
            errorProvider.SetIconPadding(c, 3);
            errorProvider.SetIconAlignment(c, alignment);
            errorProvider.SetError(c, msj);
        }

        public static string ShowPromptDialog(string text, string caption, string defaultValue = "")
        {
            // Disposed on return, with the controls on it.
            using var prompt = new Form
            {
                Width = 300,
                Height = 170,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                Text = caption,
                StartPosition = FormStartPosition.CenterScreen
            };
            const int cLeft = 30;

            var label = new Label { Left = cLeft, Top = 20, AutoSize = true, Text = text };
            // The width works out to 300 - 30*5/2 = 300 - 75 = 225, because multiplication runs
            // before division. The box spans x = 30 to 255.
            var textBox = new TextBox { Text = defaultValue, Left = cLeft, Top = label.Bottom + 10, Width = prompt.Width - cLeft * 5 / 2 };
            var confirmation = new Button
            {
                Text = "Kaydet",
                Width = 100,
                Top = textBox.Top + 30,
                DialogResult = DialogResult.OK
            };

            // Right-aligns the button with the text box: 255 - 100 = 155.
            confirmation.Left = textBox.Right - confirmation.Width;
            confirmation.Click += (sender, e) => { prompt.Close(); };

            prompt.Controls.Add(textBox);
            prompt.Controls.Add(confirmation);
            prompt.Controls.Add(label);

            prompt.AcceptButton = confirmation;
            // Blocks until the dialog closes. Enter triggers the AcceptButton, whose OK result
            // returns the typed text. Closing any other way returns an empty string, which looks
            // the same as an emptied box.
            return prompt.ShowDialog() == DialogResult.OK ? textBox.Text : "";
        }

        // DataGridView kolon sıralaması
        public static void DgvSort<T>(DataGridView dgv, int columnIndex)
        {
            // Each call on the same column flips its order: a Tag of null or "Desc" sorts
            // ascending and stores "Asc", and anything else sorts descending. T must match the
            // grid's BindingList<T>. The column Name must equal a property name, which is read by
            // reflection for every item.
            try
            {
                var bindingList = dgv.DataSource as BindingList<T>;

                var column = dgv.Columns[columnIndex];

                if (column.Tag == null || column.Tag.ToString() == "Desc")
                {
                    // Builds a new sorted list instead of sorting in place, so the grid gets a
                    // fresh DataSource. For example, the first click on a column sorts it
                    // ascending and the second click descending.
                    bindingList = new BindingList<T>(bindingList.OrderBy(x => x.GetType().GetProperty(column.Name).GetValue(x, null)).ToList());

                    column.Tag = "Asc";
                }
                else
                {
                    bindingList = new BindingList<T>(bindingList.OrderByDescending(x => x.GetType().GetProperty(column.Name).GetValue(x, null)).ToList());

                    column.Tag = "Desc";
                }

                // An exception before this assignment, such as a DataSource of another type or a
                // column with no matching property, is swallowed by the empty catch and leaves the
                // grid unchanged.
                dgv.DataSource = bindingList;
                // Mono's grid makes new columns for the new list, so the direction goes to the
                // column of the same name.
                dgv.Columns[column.Name].Tag = column.Tag;
            }
            catch { }
        }

        // Extensions
        public static Form GetParentForm(this Control control)
        {
            // Returns the nearest enclosing Form, or null when the control is not on one.
            return control.GetParentControl<Form>();
        }

        /// <summary>
        /// Recurses up the Parent links starting from the direct parent, so the control itself is
        /// never returned even if it is a T. Returns null once the top is reached.
        /// </summary>
        public static T GetParentControl<T>(this Control control) where T : Control
        {
            if (control.Parent == null) return null;
            if (control.Parent is T) { return (T)control.Parent; }
            return control.Parent.GetParentControl<T>();
        }
    }
}
