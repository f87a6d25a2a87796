/*
 * Lets the user build a list of shelf codes, then either writes every book on those shelves to an
 * Excel sheet or lists each of them on the store site through Selenium. Shelves are typed into the
 * text box, which gets suggestions when the form loads, and are collected in the list box, whose
 * context menu deletes the selected entries or clears them all. Both export paths reread the books
 * from BookService using the list box contents, so that list is the only input they share. The
 * Selenium path keeps its ChromeDriver in a field that OnFormClosed quits. It skips books that
 * already have a KitantikCode and sends each new code to BookService.UpdateKitantikCode. Two
 * helpers turn saved category HTML files on the desktop into JSON strings.
 */
using BookstoreApp.Controls;
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using BookstoreApp.Views.Browser;
using CefSharp;
using HtmlAgilityPack;
using OfficeOpenXml;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using HtmlDocument = HtmlAgilityPack.HtmlDocument;
using Keys = System.Windows.Forms.Keys;

namespace BookstoreApp.Views.Stock
{
	public partial class ExportPage : Form
	{
		/// <summary>
		/// Browser window reused by SendKitantikByChrome; ChromePage_FormClosed sets it back to
		/// null, so a closed window is created again on the next call.
		/// </summary>
		private ChromePage chromePage = null;
		/// <summary>
		/// Filled from BookCategoryService on the first Selenium run and kept for later runs while
		/// this form is open.
		/// </summary>
		private List<BookCategory> BookCategories;
		/// <summary>
		/// Set by SendKitantikBySelenium for the length of a run; OnFormClosed quits it if it is
		/// still set.
		/// </summary>
		private ChromeDriver Driver;
		/// <summary>
		/// Maps the bracketed labels found in Book.Feature to the option text of the site's
		/// characteristics picker; a label missing from this map is reported to the user and
		/// skipped.
		/// </summary>
		private Dictionary<string, string> featurePairs = new Dictionary<string, string>()
		{
			{ "İmzalı","İMZALI" },
			{ "Güzel Ciltli","CİLT GÜZELİ" },
			{ "Birinci Baskı","İLK BASKI" },
		};

		public ExportPage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the shelf box's suggestion list; because the handler is async, the form is already
		/// shown before the shelves arrive.
		/// </summary>
		private async void ExportPage_Load(object sender, EventArgs e)
		{
			List<string> shelfs = await BookService.GetShelfs();
			TxtBoxShelf.AutoCompleteCustomSource.AddRange(shelfs.ToArray());
		}

		/// <summary>
		/// Enter works like the add button; marking the key handled and suppressing it keeps it
		/// from reaching the text box as a key press.
		/// </summary>
		private void TxtBoxShelf_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				BtnAddShelf_Click(sender, EventArgs.Empty);
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		/// <summary>
		/// Adds the trimmed text as a shelf. Blank text and a shelf already in the list are
		/// ignored, and the box keeps its text in both cases. The match is exact, so "A1" and "a1"
		/// are both added.
		/// </summary>
		private void BtnAddShelf_Click(object sender, EventArgs e)
		{
			string shelf = TxtBoxShelf.Text.Trim();

			if (string.IsNullOrEmpty(shelf))
				return;

			if (LstBoxShelf.Items.Contains(shelf))
				return;

			LstBoxShelf.Items.Add(shelf);
			TxtBoxShelf.Clear();
			TxtBoxShelf.Focus();
		}

		/// <summary>
		/// Shows only the item that applies: with nothing selected the menu offers to clear the
		/// whole list, otherwise to delete the selection.
		/// </summary>
		private void RightMenu_Opening(object sender, CancelEventArgs e)
		{
			if (LstBoxShelf.SelectedItems.Count == 0)
			{
				RightMenuItemClear.Visible = true;
				RightMenuItemDelete.Visible = false;
			}
			else
			{
				RightMenuItemClear.Visible = false;
				RightMenuItemDelete.Visible = true;
			}
		}

		private void RightMenuItemDelete_Click(object sender, EventArgs e)
		{
			// The selection is copied to a list first, because removing items changes
			// SelectedItems while it is being enumerated.
			foreach (string shelf in LstBoxShelf.SelectedItems.Cast<string>().ToList())
				LstBoxShelf.Items.Remove(shelf);
		}

		private void RightMenuItemClear_Click(object sender, EventArgs e)
		{
			LstBoxShelf.Items.Clear();
		}

		/// <summary>
		/// Reads all books on the listed shelves, writes one header row and one row per book into a
		/// single sheet, and saves it wherever the user picks. Any exception, including one from
		/// saving or from opening the file, ends in an error message.
		/// </summary>
		private async void BtnExport_Click(object sender, EventArgs e)
		{
			try
			{
				if (LstBoxShelf.Items.Count == 0)
				{
					MessageBox.Show("Raf eklemeniz gerekiyor!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}


				List<Book> listBooks = await BookService.GetListByShelfs(LstBoxShelf.Items.Cast<string>().ToList());
				if (listBooks.Count == 0)
				{
					MessageBox.Show("Hiç kitap yok!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}

				// The package is only built in memory, so a file of this name left in the working
				// folder is not read. The file is written only when the user confirms the save
				// dialog, and the name is then offered as the default.
				string path = "Kitaplar.xlsx";
				using (ExcelPackage package = new ExcelPackage())
				{
					package.Workbook.Properties.Author = "Örnek Sahaf";
					var worksheet = package.Workbook.Worksheets.Add("Kitaplar");

					// Row 1 holds the 23 column headers. The loop below writes the same columns in
					// the same order, so adding a column means changing both places.
					worksheet.Cells[1, 1].Value = "KİTAP ADI";
					worksheet.Cells[1, 2].Value = "FİYATI";
					worksheet.Cells[1, 3].Value = "YAZAR";
					worksheet.Cells[1, 4].Value = "YAYINEVİ";
					worksheet.Cells[1, 5].Value = "YAYIN YILI";
					worksheet.Cells[1, 6].Value = "RAF KODU";
					worksheet.Cells[1, 7].Value = "MİKTAR";
					worksheet.Cells[1, 8].Value = "ÇEVİREN";
					worksheet.Cells[1, 9].Value = "HAZIRLAYAN";
					worksheet.Cells[1, 10].Value = "YAYIN YERİ";
					worksheet.Cells[1, 11].Value = "KARGO";
					worksheet.Cells[1, 12].Value = "SAYFA";
					worksheet.Cells[1, 13].Value = "EBAT";
					worksheet.Cells[1, 14].Value = "DİL";
					worksheet.Cells[1, 15].Value = "ISBN";
					worksheet.Cells[1, 16].Value = "ÖZELLİK";
					worksheet.Cells[1, 17].Value = "CİLT";
					worksheet.Cells[1, 18].Value = "KONDİSYON";
					worksheet.Cells[1, 19].Value = "KATEGORİ";
					worksheet.Cells[1, 20].Value = "RESİM URL-1";
					worksheet.Cells[1, 21].Value = "RESİM URL-2";
					worksheet.Cells[1, 22].Value = "RESİM URL-3";
					worksheet.Cells[1, 23].Value = "AÇIKLAMA";


					for (int row = 0; row < listBooks.Count; row++)
					{
						Book book = listBooks[row];

						// Excel rows start at 1 and row 1 is the header, so the first book (row 0)
						// goes to row 2.
						int excelRowIndex = row + 2;
						worksheet.Cells[excelRowIndex, 1].Value = book.Name;
						worksheet.Cells[excelRowIndex, 2].Value = book.Price;
						worksheet.Cells[excelRowIndex, 3].Value = book.Author;
						worksheet.Cells[excelRowIndex, 4].Value = book.Publisher;
						// A year of zero or less leaves the cell empty instead of writing 0.
						worksheet.Cells[excelRowIndex, 5].Value = book.PublishYear > 0 ? (object)book.PublishYear : "";
						worksheet.Cells[excelRowIndex, 6].Value = book.Shelf;
						worksheet.Cells[excelRowIndex, 7].Value = book.Quantity;
						worksheet.Cells[excelRowIndex, 8].Value = book.Translator;
						worksheet.Cells[excelRowIndex, 9].Value = book.Editor;
						worksheet.Cells[excelRowIndex, 10].Value = book.PublishPlace;
						// The shipping column gets the same fixed text for every book.
						worksheet.Cells[excelRowIndex, 11].Value = "Alıcıya Ait";
						// PageCount is text, and only a value that parses as an int is written as
						// a number: "240" becomes 240, while "240 s." or an empty value leaves the
						// cell empty.
						worksheet.Cells[excelRowIndex, 12].Value = int.TryParse(book.PageCount, out int pc) ? (object)pc : "";
						worksheet.Cells[excelRowIndex, 13].Value = book.Size;
						worksheet.Cells[excelRowIndex, 14].Value = book.Language;
						worksheet.Cells[excelRowIndex, 15].Value = book.Barcode;
						worksheet.Cells[excelRowIndex, 16].Value = book.Feature;
						worksheet.Cells[excelRowIndex, 17].Value = book.Binding;
						worksheet.Cells[excelRowIndex, 18].Value = book.Condition;
						worksheet.Cells[excelRowIndex, 19].Value = book.Category;
						// Only the first three photos are exported; cells for photos a book does
						// not have are left unset.
						if (book.Photos.Count > 0)
							worksheet.Cells[excelRowIndex, 20].Value = book.Photos[0].Url;
						if (book.Photos.Count > 1)
							worksheet.Cells[excelRowIndex, 21].Value = book.Photos[1].Url;
						if (book.Photos.Count > 2)
							worksheet.Cells[excelRowIndex, 22].Value = book.Photos[2].Url;
						worksheet.Cells[excelRowIndex, 23].Value = book.Description;
					}

					// Offers the fixed name as the default. Cancelling the dialog drops the built
					// package without writing anything.
					SaveFileDialog save = new SaveFileDialog
					{
						Title = "Dosya Kayıt Yeri",
						Filter = "Excel Files|*.xls;*.xlsx",
						FileName = path
					};
					if (save.ShowDialog() == DialogResult.OK)
					{
						package.SaveAs(new FileInfo(save.FileName));
						if (ChckBoxOpenFile.Checked)
						{
							// Passes the saved path to Process.Start so the file opens in the
							// program associated with its extension.
							Process.Start(save.FileName);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ControlUtil.DisplayErrorMessage("Kitaplar dışa aktarılamıyor", ex.Message);
			}
		}

		/// <summary>
		/// Starts the Selenium upload; it is async void, so the click handler returns while the
		/// upload goes on.
		/// </summary>
		private void BtnSendKitantik_Click(object sender, EventArgs e)
		{
			SendKitantikBySelenium();
		}

		/// <summary>
		/// Opens one tab per book in a shared ChromePage. When a tab's frame finishes loading, it
		/// fills the new-product form by running scripts that set each field's value. Text goes
		/// through JavaScriptStringEncode so that a quote in a title cannot break the script's
		/// string literal. The loop stops after two books.
		/// </summary>
		private async void SendKitantikByChrome()
		{
			if (LstBoxShelf.Items.Count == 0)
			{
				MessageBox.Show("Raf eklemeniz gerekiyor!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}


			List<Book> books = await BookService.GetListByShelfs(LstBoxShelf.Items.Cast<string>().ToList());
			if (books.Count == 0)
			{
				MessageBox.Show("Hiç kitap yok!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			string url = "https://www.kitantik.com/store/product/new/book";

			int count = 0;
			if (this.chromePage == null)
			{
				this.chromePage = new ChromePage(null);
				this.chromePage.FormClosed += ChromePage_FormClosed;
				this.chromePage.Show();
			}
			foreach (Book book in books)
			{
				ChromeTab cTab = this.chromePage.CreateNewTab(url, true, true);
				// The closure captures the book from this iteration, so each tab fills in its own
				// book's values whenever its load event fires.
				cTab.Chrome.FrameLoadEnd += (s, e) =>
				{
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('product.rootBookProduct.name').value = '{HttpUtility.JavaScriptStringEncode(book.Name)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('product.rootBookProduct.author').value = '{HttpUtility.JavaScriptStringEncode(book.Author)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-translator').value = '{HttpUtility.JavaScriptStringEncode(book.Translator)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-preparer').value = '{HttpUtility.JavaScriptStringEncode(book.Editor)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-publisher').value = '{HttpUtility.JavaScriptStringEncode(book.Publisher)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-publishPlace').value = '{HttpUtility.JavaScriptStringEncode(book.PublishPlace)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-year').value = '{book.PublishYear}'");
					cTab.Chrome.ExecuteScriptAsync("const lan=document.getElementById('languageCode'); for (var i = 0; i < lan.options.length; i++) {if (lan.options[i].text === 'Fransızca') {lan.selectedIndex = i; break; }}");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-pageCount').value = '{HttpUtility.JavaScriptStringEncode(book.PageCount)}'");
					cTab.Chrome.ExecuteScriptAsync("const bin=document.getElementById('product.binding'); for (var i = 0; i < bin.options.length; i++) {if (bin.options[i].text === 'DERİ CİLTLİ') {bin.selectedIndex = i; break; }}");
					cTab.Chrome.ExecuteScriptAsync("const con=document.getElementById('productCondition'); for (var i = 0; i < con.options.length; i++) {if (con.options[i].text === 'İyi') {con.selectedIndex = i; break; }}");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('meta-isbn').value = '{HttpUtility.JavaScriptStringEncode(book.Barcode)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('product-description').value = '{HttpUtility.JavaScriptStringEncode(book.Description)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('product.stockCount').value = '{book.Quantity}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('sellerShelfCode').value = '{HttpUtility.JavaScriptStringEncode(book.Shelf)}'");
					cTab.Chrome.ExecuteScriptAsync($"document.getElementById('product.price').value = '{book.Price}'");
				};
				count++;
				if (count == 2)
					break;
			}
		}

		/// <summary>
		/// Opens a Chrome session and, for each book without a KitantikCode, fills in and submits
		/// the site's new-product form, then stores the code the site assigns. The window title
		/// shows progress as n/total. The run stops at the first book whose code cannot be read or
		/// stored, and any exception inside the try ends the run with a logged error.
		/// </summary>
		private async void SendKitantikBySelenium()
		{
			if (LstBoxShelf.Items.Count == 0)
			{
				MessageBox.Show("Raf eklemeniz gerekiyor!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}


			List<Book> books = await BookService.GetListByShelfs(LstBoxShelf.Items.Cast<string>().ToList());
			if (books.Count == 0)
			{
				MessageBox.Show("Hiç kitap yok!", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			// Busy cursor for the run. The navigation warning, the final summary and the catch
			// block each set it back to Default.
			Cursor = Cursors.AppStarting;

			if (BookCategories == null)
			{
				BookCategories = await BookCategoryService.GetAll();
			}

			string url = "https://www.kitantik.com/store/product/new/book";

			ChromeOptions options = new ChromeOptions();
			options.AddArgument("--disable-notifications");
			options.AddArgument("--disable-popup-blocking");
			// Keeping the browser profile in the app data folder lets a signed-in session carry
			// over from one run to the next.
			options.AddArgument("--user-data-dir=" + FileUtil.GetAppDataFolder() + @"\ChromeProfile");
			// The using block disposes the driver when the run ends, but the field keeps pointing
			// at the disposed instance. OnFormClosed calls Quit on whatever the field holds. A
			// driver that fails to start is reported by the catch below.
			try
			{
				using (Driver = new ChromeDriver(options))
				{
					this.BringToFront();
					int count = 0;
					int uploadedCount = 0;
					int booksCount = books.Count;
					foreach (Book book in books)
					{
						// The counter moves on before the skip check, so skipped books still
						// advance the title: the third of ten books shows 3/10 whether or not it
						// is sent.
						Text = (++count).ToString() + $"/{booksCount}";

						// A book that already has a code is not sent again.
						if (string.IsNullOrEmpty(book.KitantikCode) == false)
							continue;

						Driver.Navigate().GoToUrl(url);

						// A redirect to the login page is answered by signing in. Any other
						// address stops the run with a warning and no summary.
						if (Driver.Url != url)
						{
							if (Driver.Url == "https://www.kitantik.com/login")
							{
								this.LoginToKitantik();
							}
							else
							{
								Cursor = Cursors.Default;
								MessageBox.Show("Kitantik sayfasına gidilemiyor!", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return;
							}
						}
						// The category is the same for every book. The split gives the top-level
						// and second-level option texts, and the top-level option's text ends with
						// " >".
						string[] categories = "Diğer Kitaplar>Sınıflandırılmayan Kitaplar".Split('>');
						var element = Driver.FindElement(By.CssSelector("select[class='column add-product-category-listboxes']"));
						var categorySelector = new SelectElement(element);
						categorySelector.SelectByText(categories[0] + " >");

						// Takes the second box with the same class, which holds the subcategories
						// for the choice just made.
						var subCategorySelector = new SelectElement(Driver.FindElements(By.CssSelector("select[class='column add-product-category-listboxes']"))[1]);
						subCategorySelector.SelectByText(categories[1]);

						Driver.FindElement(By.Id("product.rootBookProduct.name"))?.SendKeys(book.Name);
						// With no author, the unknown-author box is ticked instead of typing into
						// the author field.
						if (string.IsNullOrEmpty(book.Author))
						{
							Driver.FindElement(By.Id("cbAuthorUnknown")).Click();
						}
						else
						{
							Driver.FindElement(By.Id("product.rootBookProduct.author"))?.SendKeys(book.Author);
						}
						Driver.FindElement(By.Id("meta-translator"))?.SendKeys(book.Translator);
						Driver.FindElement(By.Id("meta-preparer"))?.SendKeys(book.Editor);
						Driver.FindElement(By.Id("meta-publisher"))?.SendKeys(book.Publisher);
						Driver.FindElement(By.Id("meta-publishPlace"))?.SendKeys(book.PublishPlace);
						Driver.FindElement(By.Id("meta-year"))?.SendKeys(book.PublishYear.ToString());

						#region Language
						// The code clicks the select's parent to open the dropdown and picks the
						// item div whose innerText equals the book's language. The short delay
						// lets the list open before the click. A value with no matching item
						// leaves the dropdown unselected.
						var languageSelector = Driver.FindElement(By.Id("languageCode")).FindElement(By.XPath(".."));
						languageSelector.Click();
						var languageOptions = languageSelector.FindElements(By.XPath(".//div[contains(@class, 'item')]"));
						var langOption = languageOptions.FirstOrDefault(o => o.GetAttribute("innerText") == book.Language);
						await Task.Delay(100);
						langOption?.Click();
						#endregion

						Driver.FindElement(By.Id("meta-pageCount"))?.SendKeys(book.PageCount);

						#region Binding Selector
						// Same dropdown pattern as language, matched on book.Binding.
						var bindingSelector = Driver.FindElement(By.Id("product.binding")).FindElement(By.XPath(".."));
						bindingSelector.Click();
						var bindingOptions = bindingSelector.FindElements(By.XPath(".//div[contains(@class, 'item')]"));
						var bindingOption = bindingOptions.FirstOrDefault(o => o.GetAttribute("innerText") == book.Binding);
						await Task.Delay(100);
						bindingOption?.Click();
						#endregion

						#region Feature Selector
						var characteristicsSelector = Driver.FindElement(By.Id("product.characteristics")).FindElement(By.XPath(".."));
						characteristicsSelector.Click();
						var characteristicsOptions = characteristicsSelector.FindElements(By.XPath(".//div[contains(@class, 'item')]"));
						int nextFeatureIndex = 0;
						// For a value like "[İmzalı][Birinci Baskı]", two labels are found; each
						// is mapped through featurePairs and its option clicked, so this example
						// ticks two options.
						int featureCount = book.Feature.Count(f => f == '[');
						for (int i = 0; i < featureCount; i++)
						{
							int indexOfStart = book.Feature.IndexOf('[', nextFeatureIndex);
							int indexOfFinish = book.Feature.IndexOf(']', indexOfStart);
							nextFeatureIndex = indexOfFinish + 1;

							// The length leaves out both brackets: for "[İmzalı]" starting at 0
							// and ending at 7, the label is the 6 characters from index 1.
							string featureKey = book.Feature.Substring(indexOfStart + 1, (indexOfFinish - indexOfStart) - 1);
							if (featurePairs.ContainsKey(featureKey))
							{
								string feature = featurePairs[featureKey];
								var characteristicsOption = characteristicsOptions.FirstOrDefault(o => o.GetAttribute("innerText") == feature);
								await Task.Delay(100);
								characteristicsOption?.Click();
							}
							else
							{
								// An unknown label only shows an error; the remaining labels and
								// the rest of the form are still processed.
								ControlUtil.DisplayErrorMessage("Kitantik'e kitap eklenirken hata oluştu", $"Özellik bulunamadı: {featureKey}");
							}
						}
						#endregion

						#region Condition Selector
						// Same dropdown pattern again, matched on book.Condition.
						var conditionSelector = Driver.FindElement(By.Id("payload.condition")).FindElement(By.XPath(".."));
						conditionSelector.Click();
						var conditionOptions = conditionSelector.FindElements(By.XPath(".//div[contains(@class, 'item')]"));
						var conditionOption = conditionOptions.FirstOrDefault(o => o.GetAttribute("innerText") == book.Condition);
						await Task.Delay(100);
						conditionOption?.Click();
						#endregion

						Driver.FindElement(By.Id("meta-isbn"))?.SendKeys(book.Barcode);
						Driver.FindElement(By.Id("product-description"))?.SendKeys(book.Description);
						// A size like "13.5x21" is split at 'x' into width "13.5" and height "21";
						// a size without 'x' leaves both fields empty.
						if (string.IsNullOrEmpty(book.Size) == false && book.Size.Contains("x"))
						{
							string[] splittedSize = book.Size.Split('x');
							Driver.FindElement(By.Id("width"))?.SendKeys(splittedSize[0]);
							Driver.FindElement(By.Id("height"))?.SendKeys(splittedSize[1]);
						}
						Driver.FindElement(By.Id("product.stockCount"))?.SendKeys(book.Quantity.ToString());
						Driver.FindElement(By.Id("sellerShelfCode"))?.SendKeys(book.Shelf);
						Driver.FindElement(By.Id("product.price"))?.SendKeys(book.Price.ToString());

						#region Photo
						// Each photo is first downloaded to a local file, because the file input
						// takes a path on this machine; every path is sent to the same input.
						foreach (var photo in book.Photos)
						{
							string downloadedPhotoPath = await photo.DownloadAsync();
							Driver.FindElement(By.CssSelector("input[type=file]")).SendKeys(downloadedPhotoPath);
						}
						#endregion

						Driver.FindElement(By.Id("saveButton"))?.Click();
						// The code is read once right after saving and again after a 3-second
						// wait. If both reads fail, the run stops.
						string productCode = GetProductCode();
						if (string.IsNullOrEmpty(productCode))
						{
							await Task.Delay(3000);
							productCode = GetProductCode();
						}
						if (string.IsNullOrEmpty(productCode))
						{
							ControlUtil.DisplayErrorMessage("Hata", "Kitantik kodu bulunamadı!");
							break;
						}

						// Stores the site's code on the book; books with a code are skipped by the
						// check at the top of the loop. A failed update stops the run.
						var updateResponse = await BookService.UpdateKitantikCode(book.Id, productCode);
						if (updateResponse.State == ResponseState.Success)
						{
							uploadedCount++;
							Console.WriteLine($"Kitantik kodu güncellendi. Book Id: {book.Id} KitantikCode: {productCode}");
							ControlUtil.SendNotification(this, "Kitantik kodu güncellendi", false);
						}
						else
						{
							Console.WriteLine($"Kitantik Code güncellenirken hata oluştu. Book Id: {book.Id} KitantikCode: {productCode} Hata: {updateResponse.Message}");
							ControlUtil.DisplayErrorMessage("Kitantik Code güncellenirken hata oluştu", updateResponse.Message);
							break;
						}
					}

					// The count shown here is the books whose code was stored in this run; books
					// already listed, and those not reached after an early stop, are left out.
					Cursor = Cursors.Default;
					MessageBox.Show($"{uploadedCount} kitap yüklendi.", "Kitap Yükleme Başarılı");
				}
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				FileUtil.AddLog("Kitantik Yükleme Hatası: " + ex.ToString(), addToOutput: true);
				ControlUtil.DisplayErrorMessage(ex.Message, ex.StackTrace);
			}
		}

		private void ChromePage_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.chromePage = null;
		}

		/// <summary>
		/// Quits the driver if the field is still set, which closes its browser, then clears the
		/// field so a second close does nothing.
		/// </summary>
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (Driver != null)
			{
				Driver.Quit();
				Driver.Dispose();
				Driver = null;
			}
		}

		/// <summary>
		/// Reads a saved category page from the desktop. It builds JSON keyed first by each
		/// top-level div's id, then by heading text, then by category name, with an array of
		/// subcategory texts under each category.
		/// </summary>
		private string ConvertNadirCategoriesFromHtmlToJson()
		{
			JsonObject bigParent = new JsonObject();
			using (StreamReader sr = new StreamReader(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "NadirKitap.txt")))
			{
				string html = sr.ReadToEnd();
				HtmlDocument htmlDoc = new HtmlDocument();
				htmlDoc.LoadHtml(html);
				List<HtmlNode> parentDivs = htmlDoc.DocumentNode.FirstChild.Elements("div").ToList();
				foreach (HtmlNode parent in parentDivs)
				{
					string bigCategory = parent.GetAttributeValue("id", "");
					List<HtmlNode> categoryNodes = parent.SelectNodes(".//ul[@class='cat-list-group']").Nodes().ToList();
					JsonObject categoryObject = new JsonObject();
					string bookType = "";
					foreach (HtmlNode categoryNode in categoryNodes)
					{
						if (categoryNode.Name == "li")
						{
							// A li whose first child has the head class starts a new group; the li
							// items after it are categories in that group.
							if (categoryNode.FirstChild.GetAttributeValue("class", "") == "list-group-item head")
							{
								bookType = categoryNode.InnerText.Trim();
								categoryObject[bookType] = new JsonObject();
							}
							else
							{
								string category = categoryNode.InnerText.Trim();
								// Add throws on a category name that repeats within the same
								// group.
								categoryObject[bookType].AsObject().Add(category, new JsonArray());
							}
						}
						else if (categoryNode.Name == "ul")
						{
							foreach (HtmlNode subCategoryNode in categoryNode.SelectNodes(".//li"))
							{
								string subCategory = subCategoryNode.InnerText.Trim();
								// Subcategories go under the category added last in the current
								// group, so a nested list must come right after its category's li.
								categoryObject[bookType].AsObject().Last().Value.AsArray().Add(subCategory);
							}
						}
					}
					bigParent[bigCategory] = categoryObject;
				}
			}
			return bigParent.ToString();
		}

		/// <summary>
		/// Builds JSON with "books" and "efemera" keys from two saved desktop files. In each file,
		/// an h4 starts a group and every li inside the divs that follow becomes a key with an
		/// empty array.
		/// </summary>
		private string ConvertKitantikCategoriesFromHtmlToJson()
		{
			JsonObject getProductTypeJsonObject(string file)
			{
				using (StreamReader sr = new StreamReader(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), file)))
				{
					string html = sr.ReadToEnd();
					HtmlDocument htmlDoc = new HtmlDocument();
					htmlDoc.LoadHtml(html);
					HtmlNodeCollection parentDivs = htmlDoc.DocumentNode.FirstChild.ChildNodes;
					JsonObject categoryObject = new JsonObject();
					string bookCategoryType = "";
					foreach (HtmlNode childNode in parentDivs)
					{
						if (childNode.Name == "h4")
						{
							bookCategoryType = childNode.InnerText.Trim();
							categoryObject[bookCategoryType] = new JsonObject();
						}
						else if (childNode.Name == "div")
						{
							foreach (HtmlNode li in childNode.SelectNodes(".//li"))
							{
								string subCategory = li.InnerText.Trim();
								// Add throws on a subcategory that repeats within a group, while
								// the indexer used for an h4 replaces a group of the same name.
								categoryObject[bookCategoryType].AsObject().Add(subCategory, new JsonArray());
							}
						}
					}
					return categoryObject;
				}
			}
			JsonObject jsonObject = new JsonObject();
			var jsonBooks = getProductTypeJsonObject("KitantikKitap.txt");
			jsonObject["books"] = jsonBooks;
			var jsonEphemera = getProductTypeJsonObject("KitantikEfemera.txt");
			jsonObject["efemera"] = jsonEphemera;
			return jsonObject.ToString();
		}
	}
}
