// Stand-in for the Unity engine (UnityEngine.dll): immediate-mode GUI, Graphics, GUIStyle text measuring, Event and Cursor (nothing is drawn).
using System;

namespace UnityEngine
{
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12
	}

	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	// The GUI event being processed; set by the frame loop during OnGUI, null outside it.
	public sealed class Event
	{
		public Event()
		{
		}

		public Event(EventType type)
		{
			this.type = type;
		}

		public static Event current { get; set; }

		public EventType type { get; set; }
	}

	// Immediate-mode drawing calls: they keep the GUI state and draw nothing.
	public static class GUI
	{
		private static int groupDepth;

		public static Color color { get; set; } = Color.white;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static int depth { get; set; }

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
		{
		}

		public static void BeginGroup(Rect position)
		{
			groupDepth++;
		}

		public static void EndGroup()
		{
			if (groupDepth == 0)
			{
				Debug.LogError("GUI.EndGroup: You are popping more GUIClips than you are pushing.");
				return;
			}
			groupDepth--;
		}

		// Each OnGUI call starts with the identity matrix, white colour and no open group, as in Unity.
		internal static void BeginScript()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			groupDepth = 0;
		}

		internal static void ResetState()
		{
			BeginScript();
			depth = 0;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			float rad = angle * Mathf.Deg2Rad;
			float c = (float)Math.Cos(rad);
			float s = (float)Math.Sin(rad);
			Matrix4x4 toPivot = Matrix4x4.identity;
			toPivot.m03 = pivotPoint.x;
			toPivot.m13 = pivotPoint.y;
			Matrix4x4 rotation = Matrix4x4.identity;
			rotation.m00 = c;
			rotation.m01 = -s;
			rotation.m10 = s;
			rotation.m11 = c;
			Matrix4x4 fromPivot = Matrix4x4.identity;
			fromPivot.m03 = -pivotPoint.x;
			fromPivot.m13 = -pivotPoint.y;
			GUI.matrix = toPivot * rotation * fromPivot * GUI.matrix;
		}
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
		{
		}

		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color, Material mat)
		{
		}
	}

	public class GUIContent
	{
		public GUIContent()
		{
			text = "";
		}

		public GUIContent(string text)
		{
			this.text = text;
		}

		public string text { get; set; }
	}

	// Text measuring by estimate: a character is half the font size wide, a line 1.2 font sizes high.
	public class GUIStyle
	{
		private const int DefaultFontSize = 12;

		public int fontSize { get; set; }

		public FontStyle fontStyle { get; set; }

		private float EffectiveSize
		{
			get { return fontSize > 0 ? fontSize : DefaultFontSize; }
		}

		private static string[] Lines(GUIContent content)
		{
			string text = content == null || content.text == null ? "" : content.text;
			return text.Replace("\r\n", "\n").Split('\n');
		}

		/// <summary>
		/// The width counts only the characters of the longest line and ignores fontStyle. Unity
		/// measures real glyphs and adds the style's padding, so sizes here can be smaller.
		/// </summary>
		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = Lines(content);
			int longest = 0;
			foreach (string line in lines)
			{
				longest = Math.Max(longest, line.Length);
			}
			float size = EffectiveSize;
			return new Vector2(longest * size * 0.5f, lines.Length * size * 1.2f);
		}

		/// <summary>
		/// Any line wider than width is wrapped here, since the stub has no wordWrap setting,
		/// unlike Unity, which wraps only when wordWrap is on. For example, 10 characters at size
		/// 12 are 60 wide; with width 25 that is ceil(2.4) = 3 rows, 3 × 14.4 = 43.2 high.
		/// </summary>
		public float CalcHeight(GUIContent content, float width)
		{
			float size = EffectiveSize;
			int rows = 0;
			foreach (string line in Lines(content))
			{
				float lineWidth = line.Length * size * 0.5f;
				rows += width > 0f && lineWidth > width ? (int)Math.Ceiling(lineWidth / width) : 1;
			}
			return rows * size * 1.2f;
		}
	}

	public static class Cursor
	{
		/// <summary>
		/// Does nothing, unlike Unity, where this changes the mouse cursor's image.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}
}
