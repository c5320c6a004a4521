/*
 * Measures text at a given width with a Unity GUIStyle and returns a System.Drawing Size. The
 * three overloads share one rule; the first uses a fresh default style.
 */
using UnityEngine;
using System.Drawing;

public class TextSizeCalculator
{
	public static System.Drawing.Size Calculate(string text, int width)
	{
		GUIStyle fontUnityStyle = new GUIStyle();
		Vector2 size = fontUnityStyle.CalcSize(new GUIContent(text));
		float validHeight = fontUnityStyle.CalcHeight(new GUIContent(text), width);
		// A wrapped height that differs from the single-line height means the text wraps, so the
		// full width is returned; for example, a single-line height of 16 and a wrapped height of
		// 32 at width 200 gives 200 by 32. Otherwise the natural width is used, with fractions
		// truncated.
		if (validHeight != size.y)
			return new System.Drawing.Size(width, (int)validHeight);
		return new Size((int) size.x, (int) validHeight);
	}	
	public static System.Drawing.Size Calculate(GUIStyle fontUnityStyle, string text, int width)
	{
		Vector2 size = fontUnityStyle.CalcSize(new GUIContent(text));
		float validHeight = fontUnityStyle.CalcHeight(new GUIContent(text), width);
		if (validHeight != size.y)
			return new System.Drawing.Size(width, (int)validHeight);	
		
		return new Size((int) size.x, (int) validHeight);
	}
	
	public static System.Drawing.Size Calculate(string text, GUIStyle fontUnityStyle, int width)
	{
		Vector2 size = fontUnityStyle.CalcSize(new GUIContent(text));
		float validHeight = fontUnityStyle.CalcHeight(new GUIContent(text), width);
		if (validHeight != size.y)
			return new System.Drawing.Size(width, (int)validHeight);	
		
		return new Size((int) size.x, (int) validHeight);
	}	
}
