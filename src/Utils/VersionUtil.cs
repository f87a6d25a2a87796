using BookstoreApp.Models;
using System;

namespace BookstoreApp.Utils
{
    public static class VersionUtil
    {
        /// <summary>
        /// Asks the service for the newest version and says so when it is above this one. It never
        /// stops the program.
        /// </summary>
        public static async void CheckVersion()
        {
            try
            {
                var response = await WebUtil.GetRequest<Response>("GetVersion", null);
                if (response.Id > Program.Version)
                    ControlUtil.DisplayWarningMessage("Yeni Sürüm", $"Programın yeni sürümü var: {response.Id} (bu sürüm {Program.Version}).");
            }
            catch (Exception ex)
            {
                FileUtil.AddLog("Sürüm denetlenemedi: " + ex.Message, true);
            }
        }
    }
}
