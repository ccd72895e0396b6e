// Stand-in for AlririoLib.CommonFuncs, the maker's shared helpers, which can't be had here.
using System.Drawing;

namespace AlririoLib
{
    public static class CommonFuncs
    {
        /// <summary>The same font, its size times rate.</summary>
        public static Font ChangeFontSize(Font font, float rate)
        {
            return new Font(font.FontFamily, font.Size * rate, font.Style, font.Unit, font.GdiCharSet);
        }
    }
}
