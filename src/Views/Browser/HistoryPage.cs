/*
 * Lists browser history entries for the day chosen in the date picker, loading all records once
 * when the form loads and refiltering that cached list on each date change. A context menu copies
 * the selected entry's address, and resizing keeps the address column filling the list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BookstoreApp.Repositories;

namespace BookstoreApp.Views.Browser
{
    public partial class HistoryPage : Form
    {
        public HistoryPage()
        {
            InitializeComponent();
        }

        private void HistoryPage_Load(object sender, EventArgs e)
        {
            SetSize();
            using (var dbHistory = new HistoryRepository())
            {
                HistoryList = dbHistory.GetAll();
                DisplayHistory();
            }
        }

        private void HistoryPage_SizeChanged(object sender, EventArgs e)
        {
            SetSize();
        }

        private void SetSize()
        {
            // The address column takes the width left after the time column, a 4-pixel margin and
            // room for a vertical scrollbar.
            LstViewHistory.Columns[0].Width = LstViewHistory.Width - LstViewHistory.Columns[1].Width - 4 - SystemInformation.VerticalScrollBarWidth;
        }

        private void RightMenu_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling on an empty selection keeps the copy handler from reading
            // SelectedItems[0] when there is none.
            if (LstViewHistory.SelectedItems.Count == 0) e.Cancel = true;
        }

        private void RightMenuItemCopy_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(LstViewHistory.SelectedItems[0].Text);
        }
        private void DtTimePicker_ValueChanged(object sender, EventArgs e)
        {
            DisplayHistory();
        }

        private void DisplayHistory()
        {
            LstViewHistory.Items.Clear();

            // Entries are matched by calendar day only and listed in the reverse of the
            // repository's order.
            foreach (var history in HistoryList.Where((h) => h.VisitTime.Date == DtTimePicker.Value.Date).Reverse())
            {
                var item = new ListViewItem();
                item.Text = history.Url;
                // URLs containing this marker get a highlighted background.
                if (history.Url.Contains("ara=aramayap")) item.BackColor = System.Drawing.Color.YellowGreen;
                item.SubItems.Add(history.VisitTime.ToLongTimeString());
                LstViewHistory.Items.Add(item);
            }
        }
        private bool IsVisibleVerticalScrollbar(ScrollableControl control)
        {
            return control.VerticalScroll.Visible;
        }

    }
}
