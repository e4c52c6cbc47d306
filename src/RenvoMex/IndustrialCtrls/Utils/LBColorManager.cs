using System;
using System.Drawing;

namespace RenvoMex.IndustrialCtrls.Utils
{
    /// <summary>
    /// This contains some useful routines for manipulating colors at run-time
    /// </summary>
    public class LBColorManager
    {
        /// <summary>
        /// Blend a background colour with a foreground colour
        /// </summary>
        /// <param name="fg"></param>
        /// <param name="bg"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static double BlendColour(double fg, double bg, double alpha)
        {
            double result = bg + (alpha * (fg - bg));
            if (result < 0.0)
                result = 0.0;
            if (result > 255)
            {
                result = 255.0;
            }
            return result;
        }


        /// <summary>
        /// Increase or decrease the brightness of a colour by blending it with either black or white
        /// depending on the step. alpha = 1-200, 100 = no change, 0 = black, 200 = white
        /// </summary>
        /// <param name="clr">Source colour to be modified</param>
        /// <param name="alpha">Amount to modify it by 0-200. 100 = no change</param>
        /// <returns></returns>
        public static Color StepColor(Color clr, int alpha)
        {
            if (alpha == 100)
                return clr;

            byte a = clr.A;
            byte r = clr.R;
            byte g = clr.G;
            byte b = clr.B;
            float fBlend = 0;
            int aBlend = Math.Min(alpha, 200);
            aBlend = Math.Max(aBlend, 0);
            double sBlend = (aBlend - 100.0) / 100.0;
            if (sBlend > 0)
            {
                fBlend = 255;
                sBlend = (1 - sBlend);
            }
            else
            {
                fBlend = 0;
                sBlend = (1 + sBlend);
            }

            r = (byte)BlendColour(r, fBlend, sBlend);
            g = (byte)BlendColour(g, fBlend, sBlend);
            b = (byte)BlendColour(b, fBlend, sBlend);
            return Color.FromArgb(a, r, g, b);
        }
    }
}
