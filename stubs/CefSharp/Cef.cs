// Stand-in for the CefSharp browser engine (not served here; it needs native Windows Chromium).
// It holds only the types and members BookstoreApp uses. It renders nothing and runs no JavaScript.
using System.Threading.Tasks;

namespace CefSharp
{
    public class CefSettings
    {
        public string CachePath { get; set; }
    }

    public static class Cef
    {
        /// <summary>
        /// In this stub Initialize always returns true and starts nothing, whereas CefSharp's
        /// Cef.Initialize starts the Chromium engine with these settings and reports whether that
        /// worked.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            return true;
        }

        /// <summary>
        /// Does nothing here, whereas CefSharp's Shutdown closes the engine down.
        /// </summary>
        public static void Shutdown()
        {
        }
    }

    public interface IWebBrowser
    {
        string Address { get; }
    }

    public interface IFrame
    {
        bool IsMain { get; }
        string Url { get; }
        Task<string> GetSourceAsync();
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
    }

    public enum CefJsDialogType { Alert, Confirm, Prompt }

    public interface IJsDialogCallback
    {
        void Continue(bool success, string userInput = null);
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser browserControl, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText, string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);
        void OnResetDialogState(IWebBrowser browserControl, IBrowser browser);
        void OnDialogClosed(IWebBrowser browserControl, IBrowser browser);
        bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback);
    }

    public enum CefMenuCommand
    {
        Back = 100, Forward = 101, Reload = 102, Undo = 110, Redo = 111, Cut = 112, Copy = 113, Paste = 114, SelectAll = 117, Print = 131, ViewSource = 132
    }

    public enum CefEventFlags { None = 0 }

    public interface IContextMenuParams
    {
        string LinkUrl { get; }
    }

    public interface IMenuModel
    {
        int Count { get; }
        bool Remove(CefMenuCommand commandId);
        bool RemoveAt(int index);
        bool SetLabel(CefMenuCommand commandId, string label);
        CefMenuCommand GetCommandIdAt(int index);
        bool InsertItemAt(int index, CefMenuCommand commandId, string label);
        bool AddItem(CefMenuCommand commandId, string label);
    }

    public interface IRunContextMenuCallback { }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public class AddressChangedEventArgs : System.EventArgs
    {
        public AddressChangedEventArgs(IBrowser browser, string address) { Browser = browser; Address = address; }
        public IBrowser Browser { get; }
        public string Address { get; }
    }

    public class LoadingStateChangedEventArgs : System.EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool canGoBack, bool canGoForward, bool isLoading)
        {
            Browser = browser; CanGoBack = canGoBack; CanGoForward = canGoForward; IsLoading = isLoading;
        }
        public IBrowser Browser { get; }
        public bool CanGoBack { get; }
        public bool CanGoForward { get; }
        public bool IsLoading { get; }
        public bool CanReload => !IsLoading;
    }

    public class FrameLoadEndEventArgs : System.EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode) { Browser = browser; Frame = frame; HttpStatusCode = httpStatusCode; }
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public int HttpStatusCode { get; }
    }

    public class JavascriptMessageReceivedEventArgs : System.EventArgs
    {
        public JavascriptMessageReceivedEventArgs(IBrowser browser, IFrame frame, object message) { Browser = browser; Frame = frame; Message = message; }
        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public object Message { get; }
    }

    /// <summary>
    /// The page a browser shows: its address, the status it came with and its source.
    /// </summary>
    public sealed class Frame : IFrame, IBrowser
    {
        public Frame(string url, string source) { Url = url; Source = source; }
        public bool IsMain => true;
        public string Url { get; }
        public string Source { get; }
        public IFrame MainFrame => this;
        public Task<string> GetSourceAsync() => Task.FromResult(Source);
    }

    public static class WebBrowserExtensions
    {
        /// <summary>
        /// Only records the script in ExecutedScripts; CefSharp runs it in the browser's main
        /// frame.
        /// </summary>
        public static void ExecuteScriptAsync(this WinForms.ChromiumWebBrowser browser, string script) => browser.ExecutedScripts.Add(script);
        public static void LoadUrl(this WinForms.ChromiumWebBrowser browser, string url) => browser.Load(url);
        public static IFrame GetMainFrame(this WinForms.ChromiumWebBrowser browser) => browser.MainFrame;
    }
}
