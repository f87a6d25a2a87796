using BookstoreApp.Utils;
using NUnit.Framework;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace BookstoreApp.Tests
{
    /// <summary>
    /// Starts the web service stand-in on a free local port with an empty data folder, points the
    /// program at it, and runs the tests in a folder of their own.
    /// </summary>
    [SetUpFixture]
    public class Setup
    {
        public static string RepoRoot;
        public static string WorkFolder;
        private Process server;

        [OneTimeSetUp]
        public void StartServer()
        {
            RepoRoot = TestContext.CurrentContext.TestDirectory;
            while (!File.Exists(Path.Combine(RepoRoot, "stubs", "webservice", "server.py")))
                RepoRoot = Path.GetDirectoryName(RepoRoot);
            WorkFolder = Path.Combine(Path.GetTempPath(), "bookstore-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(WorkFolder);
            Environment.CurrentDirectory = WorkFolder;
            int port = FreePort();
            server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(RepoRoot, "stubs", "webservice", "server.py")}\" --port {port} --data \"{Path.Combine(WorkFolder, "service")}\"") { UseShellExecute = false });
            WebUtil.ServiceUrl = $"http://127.0.0.1:{port}/";
            for (int i = 0; i < 100; i++)
            {
                try { new WebClient().DownloadString(WebUtil.ServiceUrl + "?request=GetVersion"); return; }
                catch (WebException) { Thread.Sleep(100); }
            }
            Assert.Fail("The web service stand-in did not start.");
        }

        [OneTimeTearDown]
        public void StopServer()
        {
            if (!server.HasExited) server.Kill();
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// Waits on the UI thread, handling its messages, and answers the modal dialogs the program opens.
    /// </summary>
    public static class Ui
    {
        public static void WaitFor(Func<bool> condition, string what, int milliseconds = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                    Assert.Fail("Timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>The task's result, handling the UI thread's messages until it is done.</summary>
        public static T Await<T>(System.Threading.Tasks.Task<T> task)
        {
            WaitFor(() => task.IsCompleted, "the service", 20000);
            return task.Result;
        }

        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control parent, string name = null) where T : Control
        {
            return All(parent).OfType<T>().First(c => name == null || c.Name == name || c.Text == name);
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (var grandChild in All(child))
                    yield return grandChild;
            }
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(owner);
        }
    }

    /// <summary>
    /// Base of the tests that open the program's windows: on the test's own (STA) thread it closes
    /// every modal dialog the program opens, keeping the text each showed (a message box's message,
    /// else the caption), unless Answer handles the dialog; at the end it closes what is left open.
    /// </summary>
    [Apartment(System.Threading.ApartmentState.STA)]
    public abstract class UiTest
    {
        protected System.Collections.Generic.List<string> Dialogs;
        protected Func<Form, bool> Answer;
        private Exception answerError;
        private System.Windows.Forms.Timer timer;

        [SetUp]
        public void StartAnswering()
        {
            Dialogs = new System.Collections.Generic.List<string>();
            Answer = null;
            answerError = null;
            timer = new System.Windows.Forms.Timer { Interval = 50 };
            var seen = new System.Collections.Generic.HashSet<Form>();
            timer.Tick += (s, e) =>
            {
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && seen.Add(f)).ToList())
                {
                    var message = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    // Answered from the message loop, not from this tick, so that an answer may
                    // open further dialogs and wait.
                    form.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (message == null && Answer != null && Answer(form))
                                return;
                        }
                        catch (Exception ex)
                        {
                            answerError = ex;
                        }
                        Dialogs.Add(message != null ? (string)message.GetValue(form) : form.Text);
                        form.Close();
                    }));
                }
            };
            timer.Start();
        }

        /// <summary>Whether a notification with this message is showing.</summary>
        protected static bool Notified(string message) =>
            Application.OpenForms.OfType<BookstoreApp.Views.NotificationPage>().Any(n => Ui.Field<string>(n, "Message") == message);

        [TearDown]
        public void CloseWindows()
        {
            if (TestContext.CurrentContext.Result.Outcome.Status != NUnit.Framework.Interfaces.TestStatus.Passed)
                TestContext.Out.WriteLine("Dialogs: " + string.Join(" | ", Dialogs));
            timer.Stop();
            timer.Dispose();
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Ui.Pump(50);
            if (answerError != null)
                Assert.Fail("Answering a dialog failed: " + answerError);
        }
    }
}
