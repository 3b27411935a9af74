/*
 * Holds a color as three integer channels, set from numbers or from hexadecimal strings, plus a
 * few ready-made colors.
 */
using System;

namespace PdfEngine
{
    public class RgbColor
    {
        public int GetRed { get; }
        public int GetGreen { get; }
        public int GetBlue { get; }

        public RgbColor(int red, int green, int blue)
        {
            GetRed = red;
            GetGreen = green;
            GetBlue = blue;
        }

        /// <summary>
        /// Each string is parsed as base 16, so "FF", "80" and "00" give 255, 128 and 0; text that
        /// is not hex throws FormatException.
        /// </summary>
        public RgbColor(string red, string green, string blue)
        {
            GetRed = Convert.ToInt32(red, 16);
            GetGreen = Convert.ToInt32(green, 16);
            GetBlue = Convert.ToInt32(blue, 16);
        }

        public static RgbColor Red = new RgbColor(255, 0, 0);
        public static RgbColor Green = new RgbColor(0, 255, 0);
        public static RgbColor Blue = new RgbColor(0, 0, 255);
        public static RgbColor White = new RgbColor(255, 255, 255);
        public static RgbColor Black = new RgbColor(0, 0, 0);
        public static RgbColor Gray = new RgbColor(62, 62, 66);
    }
}
