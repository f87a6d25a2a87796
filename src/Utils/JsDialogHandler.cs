using CefSharp;
using System;
using System.Windows.Forms;

namespace BookstoreApp.Utils
{
    public sealed class JsDialogHandler : IJsDialogHandler
    {
        /// <summary>
        /// Accepts every JavaScript dialog without showing it, only logging the text. Confirms get
        /// true.
        /// </summary>
        public bool OnJSDialog(IWebBrowser browserControl, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage)
        {
            Console.WriteLine("OnJSDialog: " + messageText);
            callback.Continue(true);
            return true;
        }

        public void OnResetDialogState(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public void OnDialogClosed(IWebBrowser browserControl, IBrowser browser)
        {
        }

        /// <summary>
        /// Accepts the unload dialog without showing it, like the dialogs above, so the page may be
        /// left or closed.
        /// </summary>
        public bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback)
        {
            // return false for showing default alert, return true for custom alert
            callback.Continue(true);
            return true;
        }
    }
}
