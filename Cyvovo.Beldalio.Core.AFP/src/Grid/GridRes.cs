// The grid's resource class (GridRes), written by hand: the expand/collapse glyphs of master rows,
// drawn in code.
using System.Drawing;

namespace Cyvovo.Beldalio.Core.AFP.Grid
{
    internal static class GridRes
    {
        private static Bitmap m_plus;
        private static Bitmap m_minus;

        internal static Bitmap plus
        {
            // Built on first read and then reused, so every caller shares one bitmap and none may
            // dispose it.
            get { return m_plus ?? (m_plus = Glyph(true)); }
        }

        internal static Bitmap minus
        {
            get { return m_minus ?? (m_minus = Glyph(false)); }
        }

        private static Bitmap Glyph(bool plus)
        {
            var bitmap = new Bitmap(9, 9);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // DrawRectangle with size 8 covers pixels 0 to 8, the full 9×9 edge. The bar runs
                // from x 2 to 6 on row 4, and plus adds the matching vertical bar at column 4.
                g.DrawRectangle(Pens.Gray, 0, 0, 8, 8);
                g.DrawLine(Pens.Black, 2, 4, 6, 4);
                if (plus)
                {
                    g.DrawLine(Pens.Black, 4, 2, 4, 6);
                }
            }
            return bitmap;
        }
    }
}
