// Stand-in for the Unity engine (UnityEngine.dll): Time, Screen, Input (set by the host through InputSim), Application, PlayerPrefs, SystemInfo and Debug.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		LeftShift = 304,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}

	public struct Touch
	{
		public int fingerId { get; set; }

		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public float deltaTime { get; set; }

		public TouchPhase phase { get; set; }
	}

	// Frame timing; the frame loop advances it.
	public static class Time
	{
		private static readonly Stopwatch startup = Stopwatch.StartNew();

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeSinceLevelLoad { get; internal set; }

		public static int frameCount { get; internal set; }

		public static float realtimeSinceStartup
		{
			get { return (float)startup.Elapsed.TotalSeconds; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen stays at 1024 by 768 pixels and 96 dpi unless internal code changes these
		/// fields, while Unity reports the real display.
		/// </summary>
		internal static int screenWidth = 1024;
		internal static int screenHeight = 768;
		internal static float screenDpi = 96f;

		public static int width
		{
			get { return screenWidth; }
		}

		public static int height
		{
			get { return screenHeight; }
		}

		public static float dpi
		{
			get { return screenDpi; }
		}
	}

	// Reads the state that the host or a test set through InputSim.
	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return InputSim.mouse; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])InputSim.touchList.Clone(); }
		}

		public static int touchCount
		{
			get { return InputSim.touchList.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return InputSim.touchList[index];
		}

		// The characters typed this frame.
		public static string inputString
		{
			get { return InputSim.typed; }
		}

		public static bool GetKey(KeyCode key)
		{
			return InputSim.keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return InputSim.keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return InputSim.keysHeld.Contains(KeyCode.Mouse0 + button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return InputSim.keysDown.Contains(KeyCode.Mouse0 + button);
		}

		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
		/// an axis name that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return InputSim.axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public static class TouchScreenKeyboard
	{
		public static bool visible
		{
			get { return InputSim.KeyboardVisible; }
		}
	}

	public static class Application
	{
		internal static bool quitRequested;
		private static string persistentPath;

		public static bool isEditor
		{
			get { return EngineLoop.EditorMode; }
		}

		/// <summary>
		/// Always Android in this stub, while Unity reports the platform the player actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static bool runInBackground { get; set; }

		public static string dataPath
		{
			// This is the folder of the running program, not the game data folder that Unity
			// returns.
			get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'); }
		}

		// KINGDOMS_DATA_PATH if set, else ~/.local/share/Kingdoms (or the temp folder); created on first use.
		public static string persistentDataPath
		{
			get
			{
				if (persistentPath == null)
				{
					string path = Environment.GetEnvironmentVariable("KINGDOMS_DATA_PATH");
					if (string.IsNullOrEmpty(path))
					{
						string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
						path = Path.Combine(string.IsNullOrEmpty(baseDir) ? Path.GetTempPath() : baseDir, "Kingdoms");
					}
					Directory.CreateDirectory(path);
					persistentPath = path;
				}
				return persistentPath;
			}
		}

		public static void OpenURL(string url)
		{
			// Only logs the address, while Unity opens it.
			Debug.Log("Application.OpenURL: " + url);
		}

		/// <summary>
		/// Only sets quitRequested, while Unity shuts the player down and ignores the call in the
		/// Editor.
		/// </summary>
		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public static class SystemInfo
	{
		private static string deviceId;

		// A random id made once and kept in a file beside the PlayerPrefs, so that PlayerPrefs.DeleteAll does not change it.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "deviceid.txt");
					try
					{
						if (File.Exists(file))
						{
							deviceId = File.ReadAllText(file).Trim();
						}
						if (string.IsNullOrEmpty(deviceId))
						{
							deviceId = Guid.NewGuid().ToString("N");
							File.WriteAllText(file, deviceId);
						}
					}
					catch (IOException)
					{
						deviceId = deviceId ?? Guid.NewGuid().ToString("N");
					}
				}
				return deviceId;
			}
		}

		/// <summary>
		/// A fixed text, while Unity gives the model of the device.
		/// </summary>
		public static string deviceModel
		{
			get { return "Kingdoms stand-in device"; }
		}
	}

	// Settings kept in persistentDataPath/PlayerPrefs.txt, one escaped "key=<type char><value>" per line.
	public static class PlayerPrefs
	{
		private static readonly object sync = new object();
		private static Dictionary<string, string> values;
		private static bool dirty;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					string file = FilePath;
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
						{
							int eq = line.IndexOf('=');
							if (eq > 0 && line.Length > eq + 1)
							{
								values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
							}
						}
					}
				}
				return values;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n == 'e' ? '=' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private static void Set(string key, char type, string value)
		{
			lock (sync)
			{
				Values[key] = type + value;
				dirty = true;
			}
		}

		private static string Get(string key, char type)
		{
			lock (sync)
			{
				string stored;
				if (key != null && Values.TryGetValue(key, out stored) && stored.Length > 0 && stored[0] == type)
				{
					return stored.Substring(1);
				}
				return null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key, int defaultValue)
		{
			string s = Get(key, 'i');
			int v;
			return s != null && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s = Get(key, 'f');
			float v;
			return s != null && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static bool HasKey(string key)
		{
			lock (sync)
			{
				return key != null && Values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (sync)
			{
				if (key != null && Values.Remove(key))
				{
					dirty = true;
				}
			}
		}

		public static void DeleteAll()
		{
			lock (sync)
			{
				Values.Clear();
				dirty = true;
			}
		}

		public static void Save()
		{
			lock (sync)
			{
				if (values == null)
				{
					return;
				}
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in values)
				{
					sb.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
				}
				string file = FilePath;
				string temp = file + ".tmp";
				try
				{
					File.WriteAllText(temp, sb.ToString(), new UTF8Encoding(false));
					if (File.Exists(file))
					{
						File.Delete(file);
					}
					File.Move(temp, file);
					dirty = false;
				}
				catch (IOException e)
				{
					Debug.LogWarning("PlayerPrefs.Save failed: " + e.Message);
				}
			}
		}

		internal static void SaveIfDirty()
		{
			if (dirty)
			{
				Save();
			}
		}

		// Saves, then forgets the values so that the next read comes from the file (a restart, for tests).
		internal static void Reload()
		{
			lock (sync)
			{
				SaveIfDirty();
				values = null;
			}
		}
	}

	// Console log: messages to stdout, warnings and errors prefixed.
	public static class Debug
	{
		/// <summary>
		/// Always false here, while Unity returns true in the Editor and in development builds.
		/// </summary>
		public static bool isDebugBuild
		{
			get { return false; }
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.Out.WriteLine(Text(message));
		}

		/// <summary>
		/// The context object is ignored, while in Unity it links the message to that object in the
		/// Editor.
		/// </summary>
		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Text(message));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}
	}
}

namespace UnityEngine.Internal
{
	// Input state that the host or a test sets; Input reads it. Key and button "down" states last one frame.
	public static class InputSim
	{
		internal static Vector3 mouse;
		internal static Touch[] touchList = new Touch[0];
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static string typed = "";

		public static bool KeyboardVisible { get; set; }

		// Pixels from the bottom-left corner, as in Unity.
		public static void SetMousePosition(float x, float y)
		{
			mouse = new Vector3(x, y, 0f);
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				if (keysHeld.Add(key))
				{
					keysDown.Add(key);
				}
			}
			else
			{
				keysHeld.Remove(key);
			}
		}

		public static void SetMouseButton(int button, bool held)
		{
			SetKey(KeyCode.Mouse0 + button, held);
		}

		// "Mouse ScrollWheel" lasts one frame; other axes stay until changed.
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		// The touches stay until replaced (pass none to lift every finger).
		public static void SetTouches(params Touch[] touches)
		{
			touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
		}

		// Typed characters last one frame (Input.inputString).
		public static void Type(string text)
		{
			typed += text;
		}

		public static void Clear()
		{
			typed = "";
			mouse = Vector3.zero;
			touchList = new Touch[0];
			keysHeld.Clear();
			keysDown.Clear();
			axes.Clear();
			KeyboardVisible = false;
		}

		internal static void EndFrame()
		{
			typed = "";
			keysDown.Clear();
			axes.Remove("Mouse ScrollWheel");
		}
	}
}
