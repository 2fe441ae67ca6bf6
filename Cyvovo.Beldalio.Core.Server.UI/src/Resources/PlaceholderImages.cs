/*
 * Returns one cached transparent bitmap per name, creating it on the first request while holding a
 * lock, so concurrent callers asking for the same name get the same instance. Width and height are
 * used only when a name is first seen.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Cyvovo.Beldalio.Core.Server.UI.Resources
{
    /// <summary>
    /// Blank (transparent) bitmaps standing in for images that are not available, one per name.
    /// </summary>
    internal static class PlaceholderImages
    {
        /// <summary>
        /// Entries are never removed, so each bitmap stays alive for the rest of the process.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> m_Images = new Dictionary<string, Bitmap>();

        internal static Bitmap Blank(string name, int width, int height)
        {
            // The dictionary itself is the lock object. The lookup and the insert happen under one
            // lock, so two threads cannot both create an image for one name.
            lock (m_Images)
            {
                Bitmap image;
                // On a hit, the cached bitmap comes back even if width and height differ from the
                // first call; for example, asking for "x" at 16×16 and then at 32×32 returns the
                // 16×16 image both times.
                if (!m_Images.TryGetValue(name, out image))
                {
                    image = new Bitmap(width, height);
                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        graphics.Clear(Color.Transparent);
                    }
                    m_Images[name] = image;
                }
                return image;
            }
        }
    }
}
