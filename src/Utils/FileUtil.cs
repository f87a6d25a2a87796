/*
 * Handles the app's file work. It covers the per-user data folder with the database path and image
 * folder under it, byte-by-byte reads used to load images, embedded script lookup, an appended
 * text log, and the Nadir code CSV. RemoveNadirCodesFromCsv and DeleteBooksByNadirCodes both read
 * Book_NadirCodes.csv from the working directory, strip quotes and split on either newline style.
 * The first rewrites the file without the given codes; the second sends its codes to BookService
 * in batches.
 */
using BookstoreApp.Models;
using BookstoreApp.Services;
using BookstoreApp.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace BookstoreApp.Utils
{
    public static class FileUtil
    {
        /// <summary>
        /// Counts the calls of RemoveNadirCodesFromCsv that reach the end. It is only printed, and
        /// updates to it are not synchronized between threads.
        /// </summary>
        public static int CsvLine = 0;

        public static string GetAppDataFolder()
        {
            // Resolves under LocalApplicationData and creates the folder if it is missing, so
            // callers such as GetDbPath can rely on it existing.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),"SydaLia", "Bookstore");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        public static string GetDbPath()
        {
            // Only builds the path; the database file itself is not created here.
            var path = Path.Combine(GetAppDataFolder(), "db.db3");

            return path;
        }

        public static string GetImageFolder()
        {
            var path = Path.Combine(GetAppDataFolder(), "Images");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return Directory.CreateDirectory(path).FullName;
        }

        public static byte[] ReadFile(string path)
        {
            StreamReader reader = new StreamReader(path);

            // The buffer is sized once from the stream length, and each ReadByte fills the next
            // slot until it returns -1.
            byte[] buff = new byte[reader.BaseStream.Length];
            long crtByte = 0;
            int byt = 0;
            while (byt > -1)
            {
                byt = reader.BaseStream.ReadByte();
                if (byt != -1)
                {
                    buff[crtByte] = (byte)byt;
                }
                else if (byt == -1)
                {
                    // The reader is closed on the end-of-file pass. The increment after it runs
                    // once more, and then the loop exits.
                    reader.Close();
                    reader.Dispose();
                }
                crtByte++;//increment counter for each byte read
            }

            return buff;
        }

        /// <summary>
        /// Synchronous despite its name. It reads like ReadFile but breaks on -1 before storing,
        /// and ReadImageFileAsync runs it on a pool thread.
        /// </summary>
        public static byte[] ReadFileAsync(string path)
        {
            StreamReader reader = new StreamReader(path);

            byte[] buff = new byte[reader.BaseStream.Length];
            long crtByte = 0;
            int byt = 0;
            while (byt > -1)
            {
                byt = reader.BaseStream.ReadByte();
                if (byt == -1)
                {
                    break;
                }

                buff[crtByte++] = (byte)byt;
            }
            reader.Close();
            reader.Dispose();

            return buff;
        }

        public static Image ReadImageFile(string path)
        {
            // The MemoryStream is left undisposed because GDI+ needs the source stream for as long
            // as the Image is in use.
            return Image.FromStream(new MemoryStream(ReadFile(path)));
        }

        public static async Task<Image> ReadImageFileAsync(string path)
        {
            Image image = null;

            // Reading and decoding run on a thread-pool thread. The caller resumes after both
            // finish, and any exception is rethrown at the await.
            await Task.Run(() =>
            {
                var imageBytes = ReadFileAsync(path);

                image = Image.FromStream(new MemoryStream(imageBytes));
            });

            return image;
        }

        // Scripts
        public static string GetScriptFileContent(string fileName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Example: "search" becomes the resource name "BookstoreApp.Scripts.search.js".
            if (!fileName.EndsWith(".js"))
                fileName += ".js";

            string resourceName = $"BookstoreApp.Scripts.{fileName}";

            // A missing resource reads as empty, which is reported below.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            using (StreamReader reader = new StreamReader(stream ?? Stream.Null))
            {
                var scriptContent = reader.ReadToEnd();

                // An empty script is reported the same way as a missing one, and the empty string
                // is still returned.
                if (string.IsNullOrEmpty(scriptContent))
                    ControlUtil.DisplayErrorMessage("Hata", "Script bulunamadı: " + fileName);

                return scriptContent;
            }
        }

        public static void AddLog(string log, bool addToOutput = true)
        {
            // Logs.txt is relative to the current working directory. Each call opens the file,
            // appends one timestamped line and closes it.
            using (StreamWriter w = new StreamWriter("Logs.txt", append: true))
            {
                var now = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");

                w.WriteLine(now + " " + log);

                if (addToOutput)
                {
                    Console.WriteLine(now + " " + log);
                }
            }
        }

        public static void RemoveNadirCodesFromCsv(IEnumerable<string> nadirCodes)
        {
            try
            {
                Console.WriteLine("---> Deleting Count: " + nadirCodes.Count());

                string fileName = "Book_NadirCodes.csv";
                var list = new List<string>();
                using (var reader = new StreamReader(fileName))
                {
                    var data = reader.ReadToEnd().Replace("\"", "");

                    // Except is a set operation, so besides removing the given codes it also drops
                    // duplicate lines, keeping the first occurrence of each.
                    list = data.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList().Except(nadirCodes).ToList();
                }

                Console.WriteLine("---> Remain Count: " + list.Count);

                var newData = string.Join("\n", list);

                // Overwrites the file with the remaining codes joined by "\n", with no trailing
                // newline. A failure anywhere is shown in a message box instead of being thrown.
                using (var writer = new StreamWriter(fileName))
                {
                    writer.Write(newData);
                }

                Console.WriteLine("NadirCode Csv Line: " + (++CsvLine));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// async void, so errors are shown here, as in RemoveNadirCodesFromCsv, and the cursor and
        /// title are restored either way. Codes are sent in batches of 100. The title count uses
        /// integer division, so 250 codes show "/2" while 3 batches run.
        /// </summary>
        public static async void DeleteBooksByNadirCodes(MainPage sender)
        {
            sender.Cursor = Cursors.WaitCursor;
            var title = sender.Text;
            string fileName = "Book_NadirCodes.csv";
            try
            {
                // The reader stays open across the awaits, so the file is held open until every
                // batch finishes.
                using (var reader = new StreamReader(fileName))
                {
                    var data = reader.ReadToEnd().Replace("\"", "");

                    var list = data.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                    int progress = 1;

                    var remains = new List<string>();
                    // Each pass sends up to 100 codes starting at offset i and adds result.Content
                    // to remains. The count of remains is shown once all batches are done.
                    for (int i = 0; i < list.Count; i += 100)
                    {
                        sender.Text = $"Siliniyor: {progress}/{list.Count / 100}";
                        var result = await BookService.DeleteAllByNadirCodes(list.Skip(i).Take(100).ToList());

                        remains.AddRange(result.Content);
                        progress++;

                    }

                    MessageBox.Show(remains.Count.ToString(), "Bitti");

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                sender.Cursor = Cursors.Default;
                sender.Text = title;
            }
        }
    }
}
