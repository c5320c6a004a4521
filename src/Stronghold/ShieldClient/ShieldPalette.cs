using System.Drawing;

namespace Stronghold.ShieldClient
{
    /// <summary>
    /// The colours a shield may use, by palette index: as colours, as "#rrggbb" (hash) and as the
    /// fill value of the SVG parts (rgb).
    /// </summary>
    public static class ShieldPalette
    {
        private static readonly int[] values =
        {
            0x000000, 0xFFFFFF, 0xC0C0C0, 0x808080, 0xD4AF37, 0xFFD700, 0xC8102E, 0x8B0000,
            0x0033A0, 0x87CEEB, 0x007A33, 0x9ACD32, 0x702963, 0xE6A8D7, 0xCC5500, 0x8B4513
        };

        public static readonly Color[] colours = new Color[values.Length];
        public static readonly string[] hash = new string[values.Length];
        public static readonly string[] rgb = new string[values.Length];

        static ShieldPalette()
        {
            for (int i = 0; i < values.Length; i++)
            {
                colours[i] = Color.FromArgb(values[i] >> 16, (values[i] >> 8) & 0xFF, values[i] & 0xFF);
                hash[i] = "#" + values[i].ToString("x6");
                rgb[i] = hash[i];
            }
        }
    }
}
