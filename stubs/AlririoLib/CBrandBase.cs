// Stand-in for AlririoLib.Brand_Class.CBrandBase, the maker's branding helper, which can't be had
// here: DPI rates, the brand colour and the message box icons.
using System.Drawing;

namespace AlririoLib.Brand_Class
{
    public class CBrandBase
    {
        private readonly int m_nBrandDPI;

        /// <summary>The OS DPI, set by the callers.</summary>
        public int OS_DPIValue;

        public Color m_colorBrand = Color.FromArgb(0, 80, 70);

        private CBrandBase(int dpi)
        {
            m_nBrandDPI = dpi;
        }

        public static CBrandBase GetBrandFnObj(int dpi)
        {
            return new CBrandBase(dpi);
        }

        /// <summary>Scale rate of the OS DPI, 1.0 at 96 DPI.</summary>
        public float fOS_DPIRateValue
        {
            get { return Rate(OS_DPIValue); }
        }

        /// <summary>Scale rate of the DPI that the brand object was made for, 1.0 at 96 DPI.</summary>
        public float DPIRateValue
        {
            get { return Rate(m_nBrandDPI); }
        }

        private static float Rate(int dpi)
        {
            return (dpi > 0) ? dpi / 96F : 1F;
        }

        public Image GetInfoIconOK_Img() { return new Bitmap(32, 32); }
        public Image GetInfoIconE_Img() { return SystemIcons.Error.ToBitmap(); }
        public Image GetInfoIconEx_Img() { return SystemIcons.Exclamation.ToBitmap(); }
        public Image GetInfoIconI_Img() { return SystemIcons.Information.ToBitmap(); }
        public Image GetInfoIconH_Img() { return SystemIcons.Question.ToBitmap(); }
    }
}
