/*
 * Converts an angle from degrees to radians, e.g. 180 gives pi, computing in double and narrowing
 * to float.
 */
using System;

namespace RenvoMex.IndustrialCtrls.Utils
{
    public class LBMath
    {
        public static float GetRadian(float val)
        {
            return (float)(val * Math.PI / 180);
        }
    }
}
