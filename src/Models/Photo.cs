using BookstoreApp.Utils;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using static BookstoreApp.Utils.Enums;

namespace BookstoreApp.Models
{
    public class Photo
    {
        private Image content;

        public string Name { get; set; }
        public string Url { get; set; }
        public string SourceUrl { get; set; }
        public MediaSource Source { get; set; }

        /// <summary>
        /// The image given by SetContent, else the file in the image folder for a local photo, else
        /// the image downloaded from Url; null when it can't be had.
        /// </summary>
        public async Task<Image> GetContent()
        {
            if (content != null)
                return content;
            try
            {
                if (Source == MediaSource.Local)
                    content = await FileUtil.ReadImageFileAsync(Path.Combine(FileUtil.GetImageFolder(), Name));
                else
                    content = Image.FromStream(new MemoryStream(await WebUtil.Client.GetByteArrayAsync(Url)));
            }
            catch (System.Exception) { }
            return content;
        }

        public void SetContent(Image image)
        {
            content = image;
        }

        /// <summary>
        /// Saves the image under the image folder by Name and returns that path.
        /// </summary>
        public async Task<string> DownloadAsync()
        {
            var path = Path.Combine(FileUtil.GetImageFolder(), Name);
            var image = await GetContent();
            image.Save(path);
            return path;
        }
    }
}
