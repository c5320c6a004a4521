// Stand-in for the Unity player and the game's scene: creates the scene's GameObjects (LoginObject with the start behaviour, TheCamera, the world map's layers) and runs frames until Application.Quit.
using System;
using UnityEngine;
using UnityEngine.Internal;

namespace KingdomsHost
{
	public static class HostProgram
	{
		// Options: --frames N (stop after N frames), --size WIDTHxHEIGHT (screen size, default 1024x768).
		public static int Main(string[] args)
		{
			int frames = -1;
			int width = 1024;
			int height = 768;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--frames")
				{
					frames = int.Parse(args[i + 1]);
				}
				else if (args[i] == "--size")
				{
					string[] size = args[i + 1].Split('x');
					width = int.Parse(size[0]);
					height = int.Parse(size[1]);
				}
			}

			EngineLoop.SetScreen(width, height);

			GameObject camera = new GameObject("TheCamera");
			camera.AddComponent<Camera>();
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0f, 0f, 756.5f);

			// The world map's layers: the terrain and the vector map of level 0.
			new GameObject("WorldMapTerrain").AddComponent<Kingdoms.Unity.Game.KingdomsMapBehaviour>();
			new GameObject("WorldMapVectors").AddComponent<Kingdoms.Unity.Game.KingdomsMapBehaviour>().vectorLevel = 0;

			GameObject login = new GameObject("LoginObject");
			login.AddComponent<Kingdoms.LoginObject>();

			int run = EngineLoop.Run(frames);
			Console.WriteLine("Host: " + run + " frames" + (EngineLoop.QuitRequested ? ", quit" : string.Empty));
			return 0;
		}
	}
}
