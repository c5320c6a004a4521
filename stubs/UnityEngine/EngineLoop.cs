// Stand-in for the Unity engine (UnityEngine.dll): the frame loop that the host program drives (scene list, messages, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine.Internal
{
	// Runs frames the way the Unity player does: Start, FixedUpdate, Update, Invokes, coroutines, then OnGUI (Layout, Repaint).
	public static class EngineLoop
	{
		private sealed class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public double due;
		}

		private static readonly List<GameObject> sceneObjects = new List<GameObject>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		private static readonly Stopwatch frameClock = Stopwatch.StartNew();
		private static double lastFrameSeconds;
		private static double gameTime;
		private static double levelLoadTime;
		private const double TimeEpsilon = 1E-06;

		// Length of a frame in Run(), in milliseconds; 0 runs frames back to back (tests).
		public static int FrameMilliseconds { get; set; } = 16;

		// When above 0, every frame advances game time by exactly this many seconds; otherwise by the real time elapsed.
		public static float FixedDeltaTime { get; set; }

		// What Application.isEditor answers (false: the mobile player).
		public static bool EditorMode { get; set; }

		public static bool QuitRequested
		{
			get { return Application.quitRequested; }
		}

		public static void SetScreen(int width, int height, float dpi = 96f)
		{
			Screen.screenWidth = width;
			Screen.screenHeight = height;
			Screen.screenDpi = dpi;
		}

		public static int Run(int maxFrames = -1)
		{
			int frames = 0;
			while (!Application.quitRequested && (maxFrames < 0 || frames < maxFrames))
			{
				double frameStart = frameClock.Elapsed.TotalMilliseconds;
				RunFrame();
				frames++;
				if (FrameMilliseconds > 0)
				{
					int rest = (int)(FrameMilliseconds - (frameClock.Elapsed.TotalMilliseconds - frameStart));
					if (rest > 0)
					{
						Thread.Sleep(rest);
					}
				}
			}
			PlayerPrefs.Save();
			return frames;
		}

		public static void RunFrame()
		{
			AdvanceTime();

			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (!mb.started && IsLive(mb))
				{
					mb.started = true;
					object result = CallMessageResult(mb, "Start");
					IEnumerator routine = result as IEnumerator;
					if (routine != null)
					{
						StartCoroutine(mb, routine);
					}
				}
			}
			// FixedUpdate is sent exactly once per frame here, whereas Unity runs it on its own
			// fixed time step (0.02 s by default), zero or more times per frame.
			SendToAll("FixedUpdate");
			// No LateUpdate is ever sent, unlike Unity, which calls LateUpdate on every behaviour
			// after Update each frame.
			SendToAll("Update");
			RunDueInvokes();
			StepCoroutines();

			// OnGUI gets only a Layout pass and a Repaint pass, unlike Unity, which also calls
			// OnGUI once for each mouse and keyboard event.
			Event.current = new Event(EventType.Layout);
			SendToAll("OnGUI");
			Event.current = new Event(EventType.Repaint);
			SendToAll("OnGUI");
			Event.current = null;

			InputSim.EndFrame();
			PlayerPrefs.SaveIfDirty();
		}

		// Clears the scene, timers, input and caches, as if the program had just started (PlayerPrefs are saved and reread).
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				Object.Destroy(go);
			}
			sceneObjects.Clear();
			coroutines.Clear();
			invokes.Clear();
			Application.quitRequested = false;
			Time.frameCount = 0;
			gameTime = 0.0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeSinceLevelLoad = 0f;
			levelLoadTime = 0.0;
			lastFrameSeconds = frameClock.Elapsed.TotalSeconds;
			Event.current = null;
			GUI.ResetState();
			InputSim.Clear();
			Resources.ClearCache();
			PlayerPrefs.Reload();
		}

		private static void AdvanceTime()
		{
			double now = frameClock.Elapsed.TotalSeconds;
			float delta = FixedDeltaTime > 0f ? FixedDeltaTime : (float)Math.Min(Math.Max(now - lastFrameSeconds, 0.0), 1.0 / 3.0);
			lastFrameSeconds = now;
			Time.frameCount++;
			Time.deltaTime = delta;
			gameTime += delta;
			Time.time = (float)gameTime;
			Time.timeSinceLevelLoad = (float)(gameTime - levelLoadTime);
		}

		internal static void Register(GameObject go)
		{
			sceneObjects.Add(go);
		}

		internal static void Unregister(GameObject go)
		{
			sceneObjects.Remove(go);
		}

		internal static GameObject FindObject(string name)
		{
			foreach (GameObject go in sceneObjects)
			{
				if (go.activeSelf && !go.destroyed && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		internal static IEnumerable<Camera> Cameras()
		{
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.activeSelf)
				{
					foreach (Camera c in go.GetComponents<Camera>())
					{
						if (c.enabled)
						{
							yield return c;
						}
					}
				}
			}
		}

		internal static void ForgetBehaviour(MonoBehaviour mb)
		{
			if ((object)mb == null)
			{
				return;
			}
			invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
			foreach (Coroutine c in coroutines)
			{
				if (ReferenceEquals(c.owner, mb))
				{
					c.done = true;
				}
			}
		}

		private static bool IsLive(MonoBehaviour mb)
		{
			GameObject go = mb.owner;
			return !mb.destroyed && mb.enabled && (object)go != null && !go.destroyed && go.activeSelf;
		}

		private static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (!go.activeSelf)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		private static void SendToAll(string message)
		{
			bool gui = message == "OnGUI";
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (mb.started && IsLive(mb) && FindMessage(mb.GetType(), message) != null)
				{
					if (gui)
					{
						GUI.BeginScript();
					}
					CallMessage(mb, message);
				}
			}
		}

		internal static MethodInfo FindMessage(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!messageCache.TryGetValue(type, out methods))
			{
				methods = new Dictionary<string, MethodInfo>();
				messageCache[type] = methods;
			}
			MethodInfo found;
			if (!methods.TryGetValue(name, out found))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[name] = found;
			}
			return found;
		}

		// Calls a parameterless method by name on a behaviour; exceptions are logged, as Unity does. False when there is no such method.
		internal static bool CallMessage(MonoBehaviour mb, string name)
		{
			if (FindMessage(mb.GetType(), name) == null)
			{
				return false;
			}
			CallMessageResult(mb, name);
			return true;
		}

		private static object CallMessageResult(MonoBehaviour mb, string name)
		{
			MethodInfo method = FindMessage(mb.GetType(), name);
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			return null;
		}

		private static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new PendingInvoke { target = target, method = method, due = gameTime + delay });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target) && (method == null || i.method == method));
		}

		private static void RunDueInvokes()
		{
			foreach (PendingInvoke pending in invokes.ToArray())
			{
				if (pending.due > gameTime + TimeEpsilon || !invokes.Contains(pending))
				{
					continue;
				}
				invokes.Remove(pending);
				if (pending.target.destroyed)
				{
					continue;
				}
				if (!CallMessage(pending.target, pending.method))
				{
					Debug.LogError("Trying to Invoke method: " + pending.target.GetType().Name + "." + pending.method + " couldn't be called.");
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		private static void StepCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				GameObject go = c.owner.owner;
				if (c.owner.destroyed || ((object)go != null && (go.destroyed || !go.activeSelf)))
				{
					c.done = true;
					continue;
				}
				if (c.lastStepFrame < Time.frameCount && IsReady(c))
				{
					Step(c);
				}
			}
			coroutines.RemoveAll(c => c.done);
		}

		private static bool IsReady(Coroutine c)
		{
			object wait = c.waitingOn;
			if (wait is WaitForSeconds)
			{
				return gameTime + TimeEpsilon >= c.resumeAt;
			}
			WWW www = wait as WWW;
			if (www != null)
			{
				return www.isDone;
			}
			Coroutine other = wait as Coroutine;
			if (other != null)
			{
				return other.done;
			}
			// Any other yielded value resumes on the next frame's step, including null. Unity
			// resumes WaitForEndOfFrame after rendering in the same frame and WaitForFixedUpdate
			// after the next FixedUpdate.
			return true;
		}

		private static void Step(Coroutine c)
		{
			c.lastStepFrame = Time.frameCount;
			c.waitingOn = null;
			while (c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					c.stack.Clear();
					break;
				}
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object yielded = top.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null)
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitingOn = yielded;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null)
				{
					c.resumeAt = gameTime + wait.seconds;
				}
				return;
			}
			c.done = true;
		}
	}
}
