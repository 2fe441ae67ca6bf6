// Stand-in for the host's SVG image helper (Cyvovo.Core): gives the bitmap of an SVG resource. No
// SVG renderer is at hand, so the bitmap is a blank placeholder of the asked size, one per key.
using System.Collections.Generic;
using System.Drawing;

namespace Cyvovo.Core.UI.Utils
{
    public class BaseSvgImageHelper
    {
        private static readonly Dictionary<string, Bitmap> m_Bitmaps = new Dictionary<string, Bitmap>();

        public static BaseSvgImageHelper Create()
        {
            return new BaseSvgImageHelper();
        }

        public Bitmap ConvertSvgToBitmap_FromResource(string key, object svg, int width, int height)
        {
            lock (m_Bitmaps)
            {
                Bitmap bitmap;
                string sizedKey = key + "|" + width + "x" + height;
                if (!m_Bitmaps.TryGetValue(sizedKey, out bitmap))
                {
                    bitmap = new Bitmap(width, height);
                    m_Bitmaps.Add(sizedKey, bitmap);
                }
                return bitmap;
            }
        }
    }
}
