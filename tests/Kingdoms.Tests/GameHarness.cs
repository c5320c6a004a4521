using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using KingdomsUnity.Interface.Screens;
using UnityEngine;
using UnityEngine.Internal;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	/// <summary>
	/// Runs the game from its start, as stubs/Host does, against the server stand-in started in this
	/// process on a free loopback port. Each run gets its own AppDomain, because the game's singletons
	/// are static, and its own settings folder.
	/// </summary>
	public class GameHarness
	{
		/// <summary>
		/// Runs test in a fresh game; serve false leaves the server's port unanswered. serverArgs go
		/// to the stand-in (--new-player, --password=...).
		/// </summary>
		public static void Run(Action<GameHarness> test, bool serve = true, params string[] serverArgs)
		{
			AppDomain domain = AppDomain.CreateDomain("game", null, AppDomain.CurrentDomain.SetupInformation);
			Runner runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
			string error = runner.Execute(test, serve, serverArgs);
			AppDomain.Unload(domain);
			if (error != null)
			{
				throw new Exception(error);
			}
		}

		/// <summary>
		/// Runs test in a second game started afresh on this game's settings folder, as when the player
		/// closes the program and starts it again; the server stand-in stays up.
		/// </summary>
		public void Restart(Action<GameHarness> test)
		{
			AppDomain domain = AppDomain.CreateDomain("restart", null, AppDomain.CurrentDomain.SetupInformation);
			Runner runner = (Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName);
			string error = runner.Execute(test, false, new string[0], dataPath);
			AppDomain.Unload(domain);
			if (error != null)
			{
				throw new Exception(error);
			}
		}

		public class Runner : MarshalByRefObject
		{
			public string Execute(Action<GameHarness> test, bool serve, string[] serverArgs, string restartPath = null)
			{
				GameHarness game = null;
				try
				{
					game = new GameHarness(serve, serverArgs, restartPath);
					test(game);
					return null;
				}
				catch (Exception e)
				{
					return e.ToString();
				}
				finally
				{
					if (game != null && restartPath == null)
					{
						Directory.Delete(game.dataPath, true);
					}
				}
			}
		}

		// The game's settings folder (PlayerPrefs), removed after the run.
		private readonly string dataPath;

		private GameHarness(bool serve, string[] serverArgs, string restartPath)
		{
			string root = Root();
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			if (serve)
			{
				List<string> args = new List<string>(serverArgs) { "--port=" + port, "--pfx=" + Certificate() };
				new Thread(() => GameServer.Program.Main(args.ToArray())) { IsBackground = true }.Start();
			}
			dataPath = restartPath ?? Path.Combine(Path.GetTempPath(), "kingdoms-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dataPath);
			Environment.SetEnvironmentVariable("KINGDOMS_DATA_PATH", dataPath);
			Environment.SetEnvironmentVariable("KINGDOMS_RESOURCES", Path.Combine(root, "Resources"));
			if (restartPath == null)
			{
				Environment.SetEnvironmentVariable("KINGDOMS_PROFILE_SERVER", "https://127.0.0.1:" + port);
			}

			EngineLoop.FrameMilliseconds = 0;
			EngineLoop.SetScreen(1024, 768);
			GameObject camera = new GameObject("TheCamera");
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, 756.5f);
			new GameObject("WorldMapTerrain").AddComponent<Kingdoms.Unity.Game.KingdomsMapBehaviour>();
			new GameObject("WorldMapVectors").AddComponent<Kingdoms.Unity.Game.KingdomsMapBehaviour>().vectorLevel = 0;
			GameObject login = new GameObject("LoginObject");
			login.AddComponent<LoginObject>();
		}

		/// <summary>
		/// The folder holding Resources/ and stubs/, with the world map made by the stand-in's script
		/// where it is missing.
		/// </summary>
		internal static string Root()
		{
			DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			while (dir.Parent != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs/GameServer")))
			{
				dir = dir.Parent;
			}
			string root = dir.Parent != null ? dir.FullName : Directory.GetCurrentDirectory();
			if (!File.Exists(Path.Combine(root, "Resources/uk.wmpData.bytes")))
			{
				Process.Start("python3", Path.Combine(root, "stubs/GameServer/makemap.py")).WaitForExit();
			}
			return root;
		}

		/// <summary>
		/// The stand-in's self-signed certificate, made once with openssl as its start.sh does.
		/// </summary>
		private static string Certificate()
		{
			string dir = Path.Combine(Path.GetTempPath(), "kingdoms-test-cert");
			string pfx = Path.Combine(dir, "server.pfx");
			if (!File.Exists(pfx))
			{
				Directory.CreateDirectory(dir);
				Shell("openssl", "req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=127.0.0.1 -keyout key.pem -out cert.pem", dir);
				Shell("openssl", "pkcs12 -export -inkey key.pem -in cert.pem -out server.pfx -passout pass:kingdoms -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1", dir);
			}
			return pfx;
		}

		private static void Shell(string program, string args, string dir)
		{
			ProcessStartInfo start = new ProcessStartInfo(program, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
			using (Process process = Process.Start(start))
			{
				process.StandardError.ReadToEnd();
				process.WaitForExit();
			}
		}

		public ScreenState CurrentState
		{
			get { return InterfaceMgr.Instance == null ? null : InterfaceMgr.Instance.GetTouchInterface().currentState; }
		}

		/// <summary>
		/// The current state's class name (most states are internal to the game).
		/// </summary>
		public string StateName
		{
			get { return CurrentState == null ? null : CurrentState.GetType().Name; }
		}

		/// <summary>
		/// Runs frames (a few milliseconds apart, for the server's replies) until condition holds.
		/// </summary>
		public bool RunFramesUntil(Func<bool> condition, int maxFrames)
		{
			for (int frame = 0; frame < maxFrames; frame++)
			{
				if (condition())
				{
					return true;
				}
				EngineLoop.RunFrame();
				Thread.Sleep(2);
			}
			return condition();
		}

		/// <summary>
		/// Runs frames until the named state is shown; the world's download runs on its own thread and
		/// can take longer than 3000 frames on a loaded machine.
		/// </summary>
		public bool RunUntilState(string stateName, int maxFrames = 6000)
		{
			return RunFramesUntil(() => StateName == stateName, maxFrames);
		}

		/// <summary>
		/// Every visible control of the game's panels, top-most panels first.
		/// </summary>
		public IEnumerable<CSDControl> Controls()
		{
			foreach (List<CustomSelfDrawPanel> list in new[] { Program.GetOnTopControlsList, Program.GetControlsList, Program.GetLoginControlsList })
			{
				foreach (CustomSelfDrawPanel panel in list.ToArray())
				{
					if (panel.Visible)
					{
						foreach (CSDControl control in Walk(Field(panel, "onTopControls")))
						{
							yield return control;
						}
						foreach (CSDControl control in Walk(Field(panel, "controls")))
						{
							yield return control;
						}
					}
				}
			}
		}

		private static IEnumerable<CSDControl> Walk(List<CSDControl> controls)
		{
			foreach (CSDControl control in controls.ToArray())
			{
				if (control.Visible)
				{
					yield return control;
					foreach (CSDControl child in Walk(Field(control, "controls")))
					{
						yield return child;
					}
				}
			}
		}

		private static List<CSDControl> Field(object owner, string name)
		{
			for (Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
				if (field != null)
				{
					return (List<CSDControl>)field.GetValue(owner);
				}
			}
			return new List<CSDControl>();
		}

		/// <summary>
		/// The visible button or label showing text.
		/// </summary>
		public CSDControl Find(string text)
		{
			foreach (CSDControl control in Controls())
			{
				if ((control is CSDButton && ((CSDButton)control).Text.Text == text) || (control is CSDLabel && ((CSDLabel)control).Text == text))
				{
					return control;
				}
			}
			return null;
		}

		/// <summary>
		/// A control of the game's touch panel, by its field name.
		/// </summary>
		public static CSDControl PanelControl(string name)
		{
			object panel = typeof(TouchInterface).GetField("interfacePanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InterfaceMgr.Instance.GetTouchInterface());
			return (CSDControl)typeof(TouchInterfacePanel).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(panel);
		}

		/// <summary>
		/// Taps the middle of the control.
		/// </summary>
		public void Tap(CSDControl control)
		{
			Rectangle area = control.DrawRectangle;
			Tap(area.X + area.Width / 2, area.Y + area.Height / 2);
		}

		/// <summary>
		/// Taps the control showing text once it is shown and has stopped moving.
		/// </summary>
		public void Tap(string text)
		{
			Rectangle last = Rectangle.Empty;
			CSDControl control = null;
			if (!RunFramesUntil(() =>
			{
				control = Find(text);
				Rectangle area = control == null ? Rectangle.Empty : control.DrawRectangle;
				bool still = control != null && area == last;
				last = area;
				return still;
			}, 3000))
			{
				throw new Exception("No control shows \"" + text + "\" in " + StateName);
			}
			Tap(control);
		}

		/// <summary>
		/// A tap at screen pixel x, y (from the top left, as the game counts): a frame with the touch
		/// beginning, one with it ending, and one without it, as Unity reports a tap.
		/// </summary>
		public void Tap(int x, int y)
		{
			foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
			{
				InputSim.SetTouches(new Touch { position = new Vector2(x, Screen.height - y), phase = phase });
				EngineLoop.RunFrame();
			}
			InputSim.SetTouches();
			EngineLoop.RunFrame();
		}

		/// <summary>
		/// A finger put down at x1, y1, moved a few pixels a frame to x2, y2 (each frame reporting
		/// its deltaPosition), and lifted there.
		/// </summary>
		public void Drag(int x1, int y1, int x2, int y2)
		{
			Vector2 last = new Vector2(x1, Screen.height - y1);
			InputSim.SetTouches(new Touch { position = last, phase = TouchPhase.Began, deltaTime = 0.016f });
			EngineLoop.RunFrame();
			int steps = Math.Max(1, Math.Max(Math.Abs(x2 - x1), Math.Abs(y2 - y1)) / 4);
			for (int step = 1; step <= steps; step++)
			{
				Vector2 next = new Vector2(x1 + (x2 - x1) * step / steps, Screen.height - (y1 + (y2 - y1) * step / steps));
				InputSim.SetTouches(new Touch { position = next, deltaPosition = next - last, phase = TouchPhase.Moved, deltaTime = 0.016f });
				EngineLoop.RunFrame();
				last = next;
			}
			InputSim.SetTouches(new Touch { position = last, phase = TouchPhase.Ended, deltaTime = 0.016f });
			EngineLoop.RunFrame();
			InputSim.SetTouches();
			EngineLoop.RunFrame();
		}

		/// <summary>
		/// From the first screen: "I have an account", the e-mail and password typed into the login
		/// box, "Sign in".
		/// </summary>
		public void SignIn(string email, string password)
		{
			RunUntilState("ScreenState_NewPlayer");
			Tap("I have an account");
			RunUntilState("ScreenState_LoginBox");
			List<CSDTextBoxUnity> boxes = new List<CSDTextBoxUnity>();
			foreach (CSDControl control in Controls())
			{
				if (control is CSDTextBoxUnity)
				{
					boxes.Add((CSDTextBoxUnity)control);
				}
			}
			Tap(boxes[0]);
			Type(email);
			Tap(boxes[1]);
			Type(password);
			Tap("Sign in");
		}

		/// <summary>
		/// Types text into the focused text box.
		/// </summary>
		public void Type(string text)
		{
			InputSim.Type(text);
			EngineLoop.RunFrame();
		}
	}
}
