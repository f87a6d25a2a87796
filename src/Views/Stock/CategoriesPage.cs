/*
 * Lets the user pair category names with Kitantik names in an editable grid and save the new
 * pairs. Load adds each name from BookService.GetCategories that is not yet in AllCategories as a
 * new BookCategory. It then binds the Rows BindingList, seeded from NadirCategoryNames, to the
 * grid, whose Nadir and Kitantik columns come from BookCategory properties. The check box inserts
 * or removes the AllCategories objects in Rows, and BtnSave_Click sends only rows with Id 0 and a
 * Kitantik name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using BookstoreApp.Models;
using BookstoreApp.Utils;
using BookstoreApp.Services;

namespace BookstoreApp.Views.Stock
{
    public partial class CategoriesPage : Form
    {
        public CategoriesPage(
            List<BookCategory> allCategories,
            List<string> nadirCategoryNames)
        {
            InitializeComponent();

            this.AllCategories = allCategories;
            this.NadirCategoryNames = nadirCategoryNames;

            Rows = new BindingList<BookCategory>();
        }

        private readonly List<BookCategory> AllCategories;
        private readonly BindingList<BookCategory> Rows;
        private readonly List<string> NadirCategoryNames;

        private async void CategoriesPage_Load(object sender, EventArgs e)
        {
            var nCategories = await BookService.GetCategories();

            foreach (var nadirCategory in nCategories)
                if (!AllCategories.Exists(c => c.Nadir == nadirCategory))
                    AllCategories.Add(new BookCategory { Nadir = nadirCategory });

            // Setting Checked fires CheckedChanged, which puts every category, including the ones
            // merged above, into Rows before the grid is bound.
            if (NadirCategoryNames is null)
            {
                ChckBoxDisplayAll.Checked = true;
                ChckBoxDisplayAll.Visible = false;
            }
            else
            {
                NadirCategoryNames.ForEach(ncn => Rows.Add(new BookCategory { Nadir = ncn }));
            }

            DgvCategories.DataSource = Rows;

            DgvCategories.Columns["Nadir"].HeaderText = "Nadir Kategori Adı";
            DgvCategories.Columns["Kitantik"].HeaderText = "Kitantik Kategori Adı";

            DgvCategories.Columns["Nadir"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DgvCategories.Columns["Kitantik"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        }

        private void ChckBoxDisplayAll_CheckedChanged(object sender, EventArgs e)
        {
            if (ChckBoxDisplayAll.Checked)
            {
                // Each insert goes to position 0, so the categories appear in reverse list order
                // above any existing rows.
                AllCategories.ForEach(c => Rows.Insert(0, c));
            }
            else
            {
                // Removal is by reference, so rows created from NadirCategoryNames stay in the
                // grid.
                AllCategories.ForEach(c => Rows.Remove(c));
            }
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            // Rows without a Kitantik name are skipped even when their Id is 0.
            var newCategories = Rows
                .Where(c => c.Id == 0 && !string.IsNullOrEmpty(c.Kitantik))
                .ToList();

            if (newCategories.Count == 0)
                return;

            var response = await BookCategoryService.InsertList(newCategories);

            if (response.State == Utils.Enums.ResponseState.Success)
                ControlUtil.SendNotification(this, "Kategoriler güncellendi", true);
            else
                ControlUtil.DisplayErrorMessage("Kategoriler güncellenirken bir hata oluştu", response.Message);
        }
    }
}
