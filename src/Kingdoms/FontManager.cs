using System;
using UnityEngine;

namespace Kingdoms
{
	/// <summary>
	/// Turns a font request in System.Drawing terms (family, size, style) into the GUIStyle that
	/// labels draw with. Each call gives a fresh package, so a label may change its style freely.
	/// </summary>
	public static class FontManager
	{
		public class FontUnityPackage
		{
			public GUIStyle font;
		}

		public static FontUnityPackage GetFont(string name, float size)
		{
			return GetFont(name, size, System.Drawing.FontStyle.Regular);
		}

		/// <summary>
		/// The size is rounded to whole pixels (at least 1). Underline and strikeout have no Unity
		/// style and draw as regular text; the family is the one font the game ships.
		/// </summary>
		public static FontUnityPackage GetFont(string name, float size, System.Drawing.FontStyle style)
		{
			FontUnityPackage package = new FontUnityPackage();
			package.font = new GUIStyle();
			package.font.fontSize = Math.Max(1, (int)Math.Round(size));
			bool bold = (style & System.Drawing.FontStyle.Bold) != 0;
			bool italic = (style & System.Drawing.FontStyle.Italic) != 0;
			if (bold && italic)
				package.font.fontStyle = UnityEngine.FontStyle.BoldAndItalic;
			else if (bold)
				package.font.fontStyle = UnityEngine.FontStyle.Bold;
			else if (italic)
				package.font.fontStyle = UnityEngine.FontStyle.Italic;
			else
				package.font.fontStyle = UnityEngine.FontStyle.Normal;
			return package;
		}
	}
}
