/*
 * Drives the store site through the shared Driver field: it signs in from the login form and reads
 * a saved product's code, so a driver must already be open on the right page before either is
 * called.
 */
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Utils;
using static BookstoreApp.Utils.Enums;
using BookstoreApp.Views.Browser;
using CefSharp;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System;
using System.Net.Mail;
using System.Windows.Forms;

namespace BookstoreApp.Views.Stock
{
	public partial class ExportPage
	{
		private void LoginToKitantik()
		{
			var form = Driver.FindElement(By.Id("login-form"));
			form.FindElement(By.Name("userName")).SendKeys("seller@bookshop.example");
			form.FindElement(By.Name("password")).SendKeys("<PASSWORD>");
			form.FindElement(By.Id("kitantik-remme-param")).Click();
			form.FindElement(By.CssSelector("button[type=submit]")).Click();
		}
		private string GetProductCode()
		{
			try
			{
				// The page shows the code with a leading '#', which TrimStart removes; a page
				// without this span gives null instead of throwing.
				return Driver.FindElement(By.CssSelector("span[title='Ürün Kodu']"))?.Text.TrimStart('#');
			}
			catch(OpenQA.Selenium.NoSuchElementException ex)
			{
				return null;
			}
		}
	}
}
