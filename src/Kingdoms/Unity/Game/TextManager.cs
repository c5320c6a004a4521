using System.Collections.Generic;

namespace Kingdoms.Unity.Game
{
	/// <summary>
	/// Collects the map labels of one frame: Start opens a frame, BufferText queues each label while
	/// it is open and Stop closes it, leaving its labels queued until the next Start. Purge drops
	/// them, e.g. when the map is left.
	/// </summary>
	public class TextManager
	{
		private class BufferedText
		{
			public string text;
			public float x;
			public float y;
			public float a;
			public float r;
			public float g;
			public float b;
			public bool centered;
			public double fontID;
			public bool bordered;
			public bool preAdjustedForRetina;
		}

		private static TextManager instance = new TextManager();
		private List<BufferedText> buffer = new List<BufferedText>();
		private bool started;

		public static TextManager Instance
		{
			get { return instance; }
		}

		public void Start()
		{
			buffer.Clear();
			started = true;
		}

		public void BufferText(string text, float x, float y, float a, float r, float g, float b, bool centered, double fontID, bool bordered, bool preAdjustedForRetina)
		{
			if (!started)
				return;
			BufferedText t = new BufferedText();
			t.text = text;
			t.x = x;
			t.y = y;
			t.a = a;
			t.r = r;
			t.g = g;
			t.b = b;
			t.centered = centered;
			t.fontID = fontID;
			t.bordered = bordered;
			t.preAdjustedForRetina = preAdjustedForRetina;
			buffer.Add(t);
		}

		public void Stop()
		{
			started = false;
		}

		public void Purge()
		{
			buffer.Clear();
			started = false;
		}
	}
}
