/*
 * Starts the desktop app by resolving a device id, initializing the embedded Chromium browser with
 * a cache under the app data folder, running a version check and registering browser shutdown for
 * application exit, then running the main window. The device id is read from the settings store,
 * or requested from the server with the MAC address and host name and stored when the request
 * succeeds. Any startup exception is logged, reported to the user and ends the process.
 */
using BookstoreApp.Repositories;
using static BookstoreApp.Utils.Enums;
using BookstoreApp.Utils;
using BookstoreApp.Views;
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BookstoreApp
{
    static class Program
    {
        public const int Version = 33;
        public const string NadirShopId = "70782";
        /// <summary>
        /// Stays 0 when the server request for an id fails.
        /// </summary>
        public static int DeviceId;

        [STAThread]
        static void Main()
        {
            Load();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainPage());
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            Cef.Shutdown();
        }

        /// <summary>
        /// Main calls this without awaiting, so control returns to Main at the first await that
        /// does not complete at once; with a stored id nothing yields and all steps finish before
        /// the window is created.
        /// </summary>
        private static async void Load()
        {
            try
            {
                DeviceId = await GetDeviceId();
                SetChromeSettings();
                VersionUtil.CheckVersion();
                Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
            }
            catch (Exception ex)
            {
                FileUtil.AddLog(ex.ToString(), true);
                ControlUtil.DisplayErrorMessage("Kitabevi", "Program başlatılamıyor!");

                // Application.Exit only ends a running message loop, so before one starts the
                // process is ended directly with code 1.
                if (Application.MessageLoop)
                    Application.Exit();
                else
                    Environment.Exit(1);
            }
        }

        private static void SetChromeSettings()
        {
            var settings = new CefSettings()
            {
                CachePath = System.IO.Path.Combine(FileUtil.GetAppDataFolder(), "CefSharp", "Cache"),
            };
            // A failed start stops Load before the exit handler is registered.
            if (!Cef.Initialize(settings))
                throw new InvalidOperationException("Cef.Initialize başarısız oldu.");
        }

        private static async Task<int> GetDeviceId()
        {
            using (var repo = new SettingRepository())
            {
                var setting = repo.Get("DEVICE_ID");

                if (setting == null)
                {
                    var macAddress = DeviceUtil.GetMacAddress2();
                    var result = await WebUtil.PostRequest(new System.Collections.Generic.Dictionary<string, string>
                    {
                       { "request", "GetDeviceId" },
                       { "macAddress", macAddress },
                       { "name", System.Net.Dns.GetHostName() }
                    });

                    if (result.State == ResponseState.Success)
                    {
                        setting = new Models.Setting("DEVICE_ID", result.Id.ToString());
                        repo.Insert(setting);
                        return result.Id;
                    }
                    else
                    {
                        // Nothing is stored, so the next start asks the server again.
                        return 0;
                    }
                }
                else
                {
                    // A non-numeric stored value throws here, and Load's catch handles it.
                    return Convert.ToInt32(setting.Value);
                }
            }
        }
    }
}
