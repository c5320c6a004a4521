using System;

namespace KingdomsUnity.UnityHelpers
{
	/// <summary>
	/// Bridges between System.Drawing colours (0..255, used by the layout code) and Unity colours
	/// (0..1, used for drawing), and the tints the menus derive from a base colour.
	/// </summary>
	public static class ColorTransforms
	{
		public static UnityEngine.Color SysDrawToUnityColor(this System.Drawing.Color c)
		{
			return new UnityEngine.Color(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
		}

		public static System.Drawing.Color UnityToSysDrawColor(this UnityEngine.Color c)
		{
			return System.Drawing.Color.FromArgb(ToByte(c.a), ToByte(c.r), ToByte(c.g), ToByte(c.b));
		}

		/// <summary>
		/// The same colour at 70% brightness, alpha kept.
		/// </summary>
		public static System.Drawing.Color DarkTint(this System.Drawing.Color c)
		{
			return System.Drawing.Color.FromArgb(c.A, c.R * 7 / 10, c.G * 7 / 10, c.B * 7 / 10);
		}

		/// <summary>
		/// Half way from the colour to white, alpha kept.
		/// </summary>
		public static System.Drawing.Color LightTint(this System.Drawing.Color c)
		{
			return System.Drawing.Color.FromArgb(c.A, (c.R + 255) / 2, (c.G + 255) / 2, (c.B + 255) / 2);
		}

		/// <summary>
		/// The colour half see-through, for controls that cannot be used.
		/// </summary>
		public static System.Drawing.Color DisabledTint(System.Drawing.Color c)
		{
			return System.Drawing.Color.FromArgb(c.A / 2, c);
		}

		/// <summary>
		/// The grey of the same brightness, alpha kept.
		/// </summary>
		public static System.Drawing.Color Desaturate(System.Drawing.Color c)
		{
			int grey = (c.R * 30 + c.G * 59 + c.B * 11) / 100;
			return System.Drawing.Color.FromArgb(c.A, grey, grey, grey);
		}

		private static int ToByte(float f)
		{
			return (int)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f);
		}
	}
}
