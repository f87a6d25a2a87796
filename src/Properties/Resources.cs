using System.Drawing;
using System.Reflection;

namespace BookstoreApp.Properties
{
    /// <summary>
    /// The program's images, embedded from this folder (Giphy, StarOn, StarOff are blank placeholders).
    /// </summary>
    internal static class Resources
    {
        internal static Image Giphy => GetImage("Giphy");
        internal static Image StarOn => GetImage("StarOn");
        internal static Image StarOff => GetImage("StarOff");

        private static Image GetImage(string name)
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream($"BookstoreApp.Properties.{name}.png");
            return Image.FromStream(stream);
        }
    }
}
