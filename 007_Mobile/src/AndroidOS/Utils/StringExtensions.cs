/*
 * Parses a hex colour string, with or without "#", into an Android Color. It accepts 2, 3, 4, 6 or
 * 8 hex digits, read as grey, RGB, RGBA, RRGGBB and RRGGBBAA. Any other length leaves every
 * channel at 0, which is fully transparent black.
 */
using System.Globalization;
using Android.Graphics;

namespace Mobile.AndroidOS.Utils
{
    public static class StringExtensions
    {
        public static Color ToColor(this string hex)
        {
            var r = 0; var g = 0; var b = 0; var a = 0;

            if (hex.Contains("#"))
            {
                hex = hex.Replace("#", string.Empty);
            }

            switch (hex.Length)
            {
                // Two digits set red, green and blue alike with full alpha, so "80" gives (128,
                // 128, 128, 255).
                case 2: r = int.Parse(hex, NumberStyles.AllowHexSpecifier); g = int.Parse(hex, NumberStyles.AllowHexSpecifier); b = int.Parse(hex, NumberStyles.AllowHexSpecifier); a = 255; break;
                // Single digits are scaled by 17, so F becomes 255 and 8 becomes 136. For example,
                // "F0A" gives (255, 0, 170, 255).
                case 3: r = int.Parse(hex.Substring(0, 1), NumberStyles.AllowHexSpecifier) * 17; g = int.Parse(hex.Substring(1, 1), NumberStyles.AllowHexSpecifier) * 17; b = int.Parse(hex.Substring(2, 1), NumberStyles.AllowHexSpecifier) * 17; a = 255; break;
                case 4: r = int.Parse(hex.Substring(0, 1), NumberStyles.AllowHexSpecifier) * 17; g = int.Parse(hex.Substring(1, 1), NumberStyles.AllowHexSpecifier) * 17; b = int.Parse(hex.Substring(2, 1), NumberStyles.AllowHexSpecifier) * 17; a = int.Parse(hex.Substring(3, 1), NumberStyles.AllowHexSpecifier) * 17; break;
                case 6: r = int.Parse(hex.Substring(0, 2), NumberStyles.AllowHexSpecifier); g = int.Parse(hex.Substring(2, 2), NumberStyles.AllowHexSpecifier); b = int.Parse(hex.Substring(4, 2), NumberStyles.AllowHexSpecifier); a = 255; break;
                // Alpha comes last, so "FF000080" is half-transparent red.
                case 8: r = int.Parse(hex.Substring(0, 2), NumberStyles.AllowHexSpecifier); g = int.Parse(hex.Substring(2, 2), NumberStyles.AllowHexSpecifier); b = int.Parse(hex.Substring(4, 2), NumberStyles.AllowHexSpecifier); a = int.Parse(hex.Substring(6, 2), NumberStyles.AllowHexSpecifier); break;
            }

            return new Color(r, g, b, a);
        }
    }
}
