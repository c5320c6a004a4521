using System.Collections.Generic;
using System.Diagnostics;

namespace Kingdoms.Unity.Helper
{
	/// <summary>
	/// Leveled logging to the Unity console, and nested timing of named start-up and per-frame
	/// sections. FINE and DEBUG messages are dropped unless the caller forces them.
	/// </summary>
	public static class LogHelper
	{
		public enum LogLevel
		{
			FINE,
			DEBUG,
			INFO,
			Normal,
			STATE,
			INTERFACE,
			WARN,
			ERROR,
			Error,
			EXCEPTION,
			Fatal
		}

		private class Profile
		{
			public string name;
			public Stopwatch clock;
		}

		private static Stack<Profile> profiles = new Stack<Profile>();

		public static void Log(LogLevel level, object message, UnityEngine.Object context = null, bool force = false)
		{
			if (level <= LogLevel.DEBUG && !force)
			{
				return;
			}
			string text = "[" + level + "] " + message;
			if (level >= LogLevel.ERROR)
			{
				UnityEngine.Debug.LogError(text, context);
			}
			else if (level == LogLevel.WARN)
			{
				UnityEngine.Debug.LogWarning(text, context);
			}
			else
			{
				UnityEngine.Debug.Log(text, context);
			}
		}

		public static void BeginProfile(string name)
		{
			Profile profile = new Profile();
			profile.name = name;
			profile.clock = Stopwatch.StartNew();
			profiles.Push(profile);
		}

		/// <summary>
		/// Logs the step with the time since the innermost open profile began.
		/// </summary>
		public static void ProfileStep(string step)
		{
			if (profiles.Count > 0)
			{
				Profile profile = profiles.Peek();
				Log(LogLevel.INFO, profile.name + step + " " + profile.clock.ElapsedMilliseconds + "ms");
			}
			else
			{
				Log(LogLevel.INFO, step);
			}
		}

		public static void EndProfile()
		{
			if (profiles.Count > 0)
			{
				Profile profile = profiles.Pop();
				Log(LogLevel.FINE, profile.name + " " + profile.clock.ElapsedMilliseconds + "ms");
			}
		}
	}
}
