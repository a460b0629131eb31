using System;
using System.Windows.Media;

namespace melsaTor
{
    internal static class BusyLight
    {
        /// <summary>
        /// Scales each 0–255 channel to the light's 0–100, the inverse of BLColor.corr.
        /// </summary>
        internal static Tuple<int, int, int> ConvertFromColorCode(Color color)
        {
            return Tuple.Create(ToLightValue(color.R), ToLightValue(color.G), ToLightValue(color.B));
        }

        private static int ToLightValue(byte value)
        {
            return (int)Math.Round(value * 100 / 255.0);
        }
    }
}
