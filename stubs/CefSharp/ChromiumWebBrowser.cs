// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: a blank control that fetches pages over HTTP like a
// browser would and raises the load events for them on the UI thread. It renders nothing and runs no JavaScript.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly List<string> history = new List<string>();
        private int historyIndex = -1;
        private bool isLoading;

        public string Address { get; private set; }
        public bool CanGoBack => historyIndex > 0;
        public bool CanGoForward => historyIndex < history.Count - 1;
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public Frame MainFrame { get; private set; } = new Frame("", "");
        /// <summary>Scripts handed to ExecuteScriptAsync, in order; none of them is run.</summary>
        public List<string> ExecutedScripts { get; } = new List<string>();

        public event EventHandler<AddressChangedEventArgs> AddressChanged;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        public void Load(string url) => Navigate(url, true);

        public void Reload()
        {
            if (historyIndex >= 0) Navigate(history[historyIndex], false);
        }

        public void Back()
        {
            if (!CanGoBack) return;
            historyIndex--;
            Navigate(history[historyIndex], false);
        }

        public void Forward()
        {
            if (!CanGoForward) return;
            historyIndex++;
            Navigate(history[historyIndex], false);
        }

        public void Stop() { }

        /// <summary>Shows the given source as if it had been loaded from url.</summary>
        public void LoadHtml(string html, string url)
        {
            AddToHistory(url);
            Show(url, 200, html);
        }

        /// <summary>
        /// What a page script's CefSharp.PostMessage(message) hands to the program; like the engine,
        /// it raises the event off the UI thread.
        /// </summary>
        public Task PostMessage(object message)
        {
            var frame = MainFrame;
            return Task.Run(() => JavascriptMessageReceived?.Invoke(this, new JavascriptMessageReceivedEventArgs(frame, frame, message)));
        }

        private async void Navigate(string url, bool addToHistory)
        {
            if (string.IsNullOrEmpty(url)) return;
            if (addToHistory) AddToHistory(url);
            isLoading = true;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(MainFrame, CanGoBack, CanGoForward, true));
            int status;
            string source;
            try
            {
                using (var response = await Client.GetAsync(url))
                {
                    status = (int)response.StatusCode;
                    source = await response.Content.ReadAsStringAsync();
                    url = response.RequestMessage.RequestUri.AbsoluteUri;
                }
            }
            catch (Exception)
            {
                status = 0;
                source = "";
            }
            // The awaits above resume on the UI thread that started the load.
            if (!IsDisposed) Show(url, status, source);
        }

        private void AddToHistory(string url)
        {
            history.RemoveRange(historyIndex + 1, history.Count - historyIndex - 1);
            history.Add(url);
            historyIndex = history.Count - 1;
        }

        private void Show(string url, int status, string source)
        {
            Address = url;
            MainFrame = new Frame(url, source);
            isLoading = false;
            AddressChanged?.Invoke(this, new AddressChangedEventArgs(MainFrame, url));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(MainFrame, CanGoBack, CanGoForward, isLoading));
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(MainFrame, MainFrame, status));
        }
    }
}
