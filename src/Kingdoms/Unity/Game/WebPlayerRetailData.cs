/*
 * Holds client-wide game state in a lazily created GameState singleton: the main screen state,
 * retina scale and zoom values for each screen, cached server responses, the world list with its
 * filter and sort helpers, and a lock-guarded list of open panels. Assigning a new MainState
 * purges the text manager, activates or deactivates the world map terrain and flags a village
 * reload. The static members InGame and WorldList read through the singleton, so getInstance must
 * have run first or they throw a NullReferenceException. BillingTransaction is a plain purchase
 * record. SpriteMask loads packed bit masks per sprite from a binary asset, keeps every fourth row
 * and answers hit tests.
 */
using UnityEngine;
using System.Collections.Generic;

using WelneVan.Unity.XMLRPC;
using CommonTypes;
using Kingdoms;
using Kingdoms.Unity.Helper;

namespace Kingdoms.Unity.Game
{
	public class GameState
	{
		public static bool DEBUG_RETINA_ZOOM = false;
		public static bool DEBUG_RETINA_ZOOM_SWITCH = false;
		public static bool USE_RETINA_SCALE_SWITCH = true;
		/// <summary>
		/// Starts at -1 and is only pulled into range by changeRetinaZoom, which adds the delta and
		/// then clamps to [1, max]; for example, a first call with delta 0.5 gives -0.5, which is
		/// raised to 1.0.
		/// </summary>
		public float RetinaZoomFactor = -1;
		public float RetinaZoomFactor_Base = -1;
		public float RetinaZoomFactor_Max = 1.5f;
		public float RetinaZoomFactor_Max_Castle = 2.0f;
		public float RetinaScaleFactorMap = 1.0f; 
		public float RetinaScaleFactorVillage = 1.25f; 
		public float RetinaScaleFactorCastle = 1.25f; 
		
		public static int SCREEN_X_OFFSET = 0;
		/// <summary>
		/// Captured once when the class is initialised; UpdateScreenXOffset measures later widths
		/// against this value.
		/// </summary>
		public static int SCREEN_INITIAL_WIDTH = Screen.width;
		
		/// <summary>
		/// Alias members share the value of their target, and InGame relies on declaration order:
		/// WORLDMAP and everything after it counts as in game, while LOGIN through RETURNTOLOGIN do
		/// not.
		/// </summary>
		public enum MainGameState {
			
			LOGIN,
			LOADING,
			LOADING_COMPLETE,
			RETURNTOLOGIN,
			WORLDMAP,
			VILLAGE,
			CASTLE,
			TABBING,
			Playing,
			Battle,
			GameWorld = WORLDMAP,
			WORLD_VIEW = WORLDMAP,
			CITY_VIEW = VILLAGE,
			CASTLE_VIEW = CASTLE,
			TOUCH_VIEW_TARGET_VILLAGE_CASTLE = CASTLE,
			IN_BATTLE = Battle
			
		};
		
		// private variables
		private MainGameState mainState;
		
		public static bool inSpecialWorld;
		
		private LoginUserGuid_ReturnType lastLoginReturnType;
		private UnityWorldMap unityWorldMap;
		private XMLRPCResponse lastBetaloginResponse;
		private GetUserVillages_ReturnType lastUserVillagesReturnType;
		private FullTick_ReturnType lastFullTickReturn;
		public static string LastSelectedSupportCulture = string.Empty;
		private int PlayerGameworldCount = 0;
		
		#region Retina Backend
		/// <summary>
		/// Reads or writes the field for the current mainState; any other state, such as LOGIN,
		/// TABBING or Battle, falls through to the castle field, so setting it in those states
		/// changes the castle scale.
		/// </summary>
		public float RetinaScaleFactor 
		{
			get 
			{
				if(mainState == MainGameState.CASTLE)
				{
					return RetinaScaleFactorCastle;
				}
				else if(mainState == MainGameState.VILLAGE)
				{
					return RetinaScaleFactorVillage;
				}
				else if(mainState == MainGameState.WORLDMAP)
				{
					return RetinaScaleFactorMap;
				}
				// default
				return RetinaScaleFactorCastle;
			}
			set
			{
				if(mainState == MainGameState.CASTLE)
				{
					RetinaScaleFactorCastle = value;
				}
				else if(mainState == MainGameState.VILLAGE)
				{
					RetinaScaleFactorVillage = value;
				}
				else if(mainState == MainGameState.WORLDMAP)
				{
					RetinaScaleFactorMap = value;
				}
				else 
				{
					RetinaScaleFactorCastle = value;	
				}
			}
		}
		
		public FullTick_ReturnType LastFullTickReturn
		{
			get { return lastFullTickReturn; }
			set { lastFullTickReturn = value; }	
		}
		public GetUserVillages_ReturnType LastUserVillagesReturnType 
		{
			get { return lastUserVillagesReturnType ;}
			set { lastUserVillagesReturnType = value; }
		}
		public UnityWorldMap UnityWorldMap
		{
			get { return unityWorldMap; }
		}
		public XMLRPCResponse LastBetaloginResponse 
		{
			get { return lastBetaloginResponse; }
			set { lastBetaloginResponse = value; }
		}
		
		public LoginUserGuid_ReturnType LastLoginReturnType 
		{
			get { return lastLoginReturnType; }
			set { lastLoginReturnType = value; }
		}
		#endregion
		
		//returns a zoomfactor for map
		public float RetinaZoomFactorMap {
			get 
			{
				// Depends only on the display flag or the debug switch, not on mainState.
				if(PlatformSettings.RetinaDisplay || DEBUG_RETINA_ZOOM)
				{
					return 2.0f;
				}
				return 1.0f;
			}
			
		}
		
		/// <summary>
		/// True while AlwaysAllowOrthoZoom is set; otherwise true whenever the base factor is not
		/// exactly 1, which includes its initial -1.
		/// </summary>
		public bool OrthoZoomAllowed {
						get {
								return
										AlwaysAllowOrthoZoom ||
										!(RetinaZoomFactor_Base == 1);
						}
		}
		
		/// <summary>
		/// The castle cap is 2.0 and every other state is capped at 1.5; for example, 1.4 plus 0.3
		/// is clamped to 1.5 in the village but stays 1.7 in the castle.
		/// </summary>
		public void changeRetinaZoom(float delta) 
		{
			Debug.LogError("changing retina zoom "+delta);
			float localMax = RetinaZoomFactor_Max;
			if(mainState == MainGameState.CASTLE)
			{
				localMax = RetinaZoomFactor_Max_Castle;
			}
			RetinaZoomFactor += delta;
			if(RetinaZoomFactor < 1.0f)
			{
				RetinaZoomFactor = 1.0f;	
			}
			if(RetinaZoomFactor > localMax)
			{
				RetinaZoomFactor = localMax;
			}
		}
		
		public static bool AlwaysAllowOrthoZoom = true;
		
		public static bool USE_RETINA_SCALE = true;
		
		public static string specialWorldName = string.Empty;
		
		// special global helper to get rid of "globa cruft"		
		public static bool InGame 
		{
			get 
			{ 
				return (instance.MainState >= MainGameState.WORLDMAP);
			}
		}
				
		// used when something in screen resolution changes
		public static void UpdateScreenXOffset()
		{
			// The offset changes only when the width differs from the initial one, so returning to
			// the initial width keeps the previous offset; an initial 1024 and a current 1280 give
			// 256, and a narrower screen gives a negative offset.
			if(Screen.width != SCREEN_INITIAL_WIDTH)
			{
		    	SCREEN_X_OFFSET = Screen.width - SCREEN_INITIAL_WIDTH;
			}			
		}
		
		public static string getWorldShortDesc(WorldInfo world)
		{
			// Always strips asterisks; for worlds whose support and map cultures are both "ru", it
			// also replaces "World" with its Russian word.
			if(world.Supportculture == "ru" && world.MapCulture == "ru")
			{
				string ret = world.ShortDesc.Replace("*", string.Empty);
				ret = ret.Replace("World","Мир");
				return ret;
			}
			return world.ShortDesc.Replace("*",string.Empty);
		}
		
		private List<WorldInfo> worldList = new List<WorldInfo>();
		public static List<WorldInfo> WorldList
		{
			get { return instance.worldList; }
			set { instance.worldList = value; }
		}
		public static bool isSpecialWorld(int worldID)
		{
			// The bounds are exclusive, so IDs 2500 through 2598 count as special.
			if(worldID > 2499 && worldID < 2599)
			{
				return true;		
			}
			return false;
		}
		
		/// <summary>
		/// AI worlds are IDs 3500 through 3598 and 1300 through 1398.
		/// </summary>
		public static bool isAIWorld(int worldID)
		{
			if(worldID > 3499 && worldID < 3599)
			{
				return true;		
			}
			
			if(worldID > 1299 && worldID < 1399)
			{
				return true;		
			}
			return false;
		}
		
		public List<WorldInfo> GetAllPlayedWorlds()
		{			
			// Keeps the order of the singleton world list.
			List<WorldInfo> pWorlds = new List<WorldInfo>();
			foreach(WorldInfo world in WorldList)
			{				
				if(world.Playing)
				{
					pWorlds.Add(world);
				}
			}
			return pWorlds;
			
		}
		
		public List<WorldInfo> GetWorldsBySupportCulture(string culture)
		{
			return GetWorldsBySupportCulture(culture, true, 0);
		}
		
		/// <summary>
		/// compares the worlds with the given culture, 
		/// sorts it user-given culture/"playing==true"/rest
		/// </summary>
		/// <returns>
		/// returns a list of worlds based on the supportculture
		/// </returns>
		/// <param name="culture">
		/// culturestring of the desired group
		/// </param>
		/// <param name="includeOwn">
		/// include own worlds
		/// </param>
		/// <param name="specialMode">
		/// 0 all worlds, -1 normal worlds, 1 special worlds, 2 ai worlds
		/// </param>
		public List<WorldInfo> GetWorldsBySupportCulture(string culture,bool includeOwn, int specialMode)
		{			
			List<WorldInfo> ret = new List<WorldInfo>();			
				
			foreach(WorldInfo world in WorldList)
			{
				// Any specialMode other than 0, -1, 1 or 2 leaves forceOk false, so the result is
				// empty.
				bool current = isSpecialWorld(world.KingdomsWorldID);
				bool ai = isAIWorld(world.KingdomsWorldID);
				
				bool forceOk = false;
				
				if(specialMode == 0) // all 
				{
					forceOk = true;
				}
				else if(specialMode == -1) // normal
				{
					if(!current && !ai)
					{
						forceOk = true;
					}
				}
				else if(specialMode == 1) // current selected 
				{
					if(current == true)
					{
						forceOk = true;
					}
				}
				else if(specialMode == 2) // ai
				{
					if(ai)
					{
						forceOk = true;
					}
				}				
				
				if(forceOk == true)
				{
					// A world is kept when its culture matches, when it is played and includeOwn
					// is set, when culture is empty, when it is "eu" and the request is not "pt",
					// or when it is "pt" and the request is "es".
					if(world.Supportculture == culture ||
					   (world.Playing && includeOwn)||
					   culture == string.Empty ||
					   (world.Supportculture == "eu" && culture != "pt") || (world.Supportculture == "pt" && culture == "es"))
					{				   
						ret.Add(world);
						if(world.Playing)
						{
							// The counter is never reset here, so it keeps growing across calls.
							PlayerGameworldCount++;
						}
					}
				}
			}
			// Worlds of the requested culture or "eu" come before all others; within the same
			// group, played worlds come first, then the exact culture before "eu", then ascending
			// world ID. For example, with "de", [eu 120 unplayed, fr 90 played, de 150 played]
			// sorts to de 150, eu 120, fr 90.
			ret.Sort(delegate (WorldInfo a, WorldInfo b) {
					if(a.Supportculture == culture || a.Supportculture == "eu")
					{
							if(b.Supportculture != culture && b.Supportculture != "eu")
							{
									return -1; //this should be first
							}
					}
					if(b.Supportculture == culture || b.Supportculture == "eu")
					{
							if(a.Supportculture != culture && a.Supportculture != "eu")
							{
									return 1; //this should be first
							}
					}
					
					if(a.Playing == b.Playing)
					{
						if(a.Supportculture != b.Supportculture)
						{
							if(a.Supportculture == culture)
							{
								return -1;
							}
							else if(b.Supportculture == culture)
							{
								return 1;
							}
							else if(a.Supportculture == "eu")
							{
								return -1;
							}
							else if(b.Supportculture == "eu")
							{
								return 1;
							}
						}
						return a.KingdomsWorldID.CompareTo(b.KingdomsWorldID);
					}
					else
					{
						return b.Playing.CompareTo(a.Playing);
					}
			});
		    // An empty culture leaves the stored selection untouched.
		    if(culture != string.Empty)
			{
				LastSelectedSupportCulture = culture;			
			}
			
			return ret;
		}
		
		// only for viewing u might not have crowns for
		public List<WorldInfo> GetNonPlayedBySupportCulture(string culture)
		{
			// Played worlds are skipped; "wd" worlds are shown for any culture, and "eu" worlds
			// for any culture except "pt" and "wd".
			List<WorldInfo> ret = new List<WorldInfo>();
			
			foreach(WorldInfo world in WorldList)
			{
				if(world.Playing) 
				{
					continue;	
				}
				if(world.Supportculture == culture ||
				   culture == string.Empty ||
				   (world.Supportculture == "eu" && culture != "pt" && culture != "wd") ||
				   (world.Supportculture == "pt" && culture == "es" && culture != "wd") ||
				   (world.Supportculture == "wd"))
				{
					ret.Add(world);
				}
			}			
		    if(culture != string.Empty)
			{
				LastSelectedSupportCulture = culture;			
			}
			return ret;
		}
		
		
		/// <summary>
		/// OpenPanel adds duplicates as separate entries and ClosePanel removes one occurrence per
		/// call, so a panel opened twice keeps IsPanelOpen true until it is closed twice.
		/// </summary>
		private List<object> openPanels;
		private static GameState instance = null;
		
		private object openPanelsMutex = new object();
		
		/// <summary>
		/// Only getInstance calls this; the state starts at LOGIN with a fresh world map and no
		/// open panels.
		/// </summary>
		private GameState()
		{			
			mainState = MainGameState.LOGIN; // login
			unityWorldMap = new UnityWorldMap();
			openPanels = new List<object>();
		}
		
		public bool IsPanelOpen()
		{
			return openPanels.Count > 0;
		}
		
		public void CloseAllPanels()
		{
			lock(openPanelsMutex)
			{
				openPanels.Clear();
			}
		}
		
		public void ClosePanel(object panel)
		{
			lock(openPanelsMutex)
			{
				if(openPanels.Contains(panel))
				{
				 openPanels.Remove(panel);
				}
			}
		}
		
		public void OpenPanel(object panel)
		{
			lock(openPanelsMutex)
			{
				openPanels.Add(panel);
			}
		}
		
		public const bool DrawOldUnityMapScreen = false;
		// used for refresh after logout/new world
		private bool reloadVillage = false;
		public bool ReloadVillage
		{
			get
			{
				return reloadVillage;
			}
			set
			{
				reloadVillage = value;
			}	
		}
		
		// used for refresh after logout/new world
		private bool reloadCastle = false;
		public bool ReloadCastle
		{
			get
			{
				return reloadCastle;
			}
			set
			{
				reloadCastle = value;
			}	
		}
		
		public MainGameState MainState 
		{
			get 
			{
				return mainState;
			}
			set 
			{
				// Assigning the current value does nothing; otherwise the terrain is active only
				// in WORLDMAP and TABBING, and entering VILLAGE sets ReloadVillage.
				if(value != mainState)
				{
					LogHelper.Log(LogHelper.LogLevel.STATE, "---------- Switching Main State from " + mainState + " to " + value + " ----------");
					TextManager.Instance.Purge();
					mainState = value;
					if(value == MainGameState.WORLDMAP || value == MainGameState.TABBING)
					{
						unityWorldMap.getCurrentTerrain().activate();	
					}
					else
					{
						unityWorldMap.getCurrentTerrain().deactivate();	
					}
					if(value == MainGameState.VILLAGE)
					{
						ReloadVillage = true;
					}
				}
					
			}
		}
		
		public WorldMapType getWorldTypeFromLoginResponse()
		{
			int type = 0;
			// Without a stored login response, map type 0 is requested.
			if(LastLoginReturnType != null)
			{
				type = LastLoginReturnType.m_worldMapType;
				Debug.Log("Ready to load map type "+type);
				
			}
			else
			{
				Debug.Log("No login data found defaulting to map type "+type);
			}
			return new WorldMapTypes().getMapData(type);	
		}
		
		public static GameState getInstance()
		{
			// Created on the first call; every later call returns the same object.
			if (instance == null)
			{
				instance = new GameState();
			}
		
			return instance;	
		}
	}
	
	public class BillingTransaction 
	{
		public string InvoiceID;
		public string Receipt;
		public bool Finished;
		public string Error;
		public string message;
		public int Crowns;
	}
	
	public class SpriteMask 
	{
		public class MaskImage 
		{
			public int width;
			public int height;
			public byte[] data;
			public void initMask(int w, int h) 
			{
				width = w;
				height = h;
				// The new array is zero-filled, so unset bits read as clear.
				int length = width * h;
				data = new byte[length];
			}
			
			public void setData(int offset, byte newData) 
			{
				data[offset] = newData;
			}

			/**
			 * keeps every fourth row of the mask data, reducing it by ~75% (eg. a 128x128 mask is converted from 16kB to 4kB)
			 */
			public int iosReduction()
			{
				// Rounds the row count up; a height of 10 keeps rows 0, 4 and 8, and a 128x128
				// mask becomes 128 * 32 = 4096 bytes, which is the returned length.
				int l = (height + 3) / 4;
				byte[] newData = new byte[width * l];
				int newIndex = 0;
				for ( int iy=0; iy<height; iy+=4)
				{
					for( int ix=0; ix<width; ix++)
					{
						newData[newIndex++] = data[ix + (iy*width)];
					}
				}
				data = newData;
				
				return newData.Length;
			}
			
			public bool test(int x, int y) 
			{
				// Dividing by 4 maps y onto the rows kept by iosReduction, so test is only
				// meaningful after that reduction. Each byte carries 8 x positions; for x=13, y=9
				// the code reads byte 1 + 2*width, bit 5.
				y /= 4;
				int offset = (x / 8) + (y * width);
				if ((data[offset] & (1 << (x & 7))) != 0) 
				{
					return true;
		    	}
				return false;
			}

		}

		public string MaterialName;
		public int MaterialIndex;
		public List<MaskImage> maskList = new List<MaskImage>();

		public static SpriteMask LoadNewMask(TextAsset asset, int start)
		{
			SpriteMask mask = new SpriteMask();
			mask.loadMask(asset, start);
			return mask;
		}
		
		/// <summary>
		/// The expected layout is an int32 image count, then for each image an int32 width, an
		/// int32 height and width*height bytes. start 0 loads every image; a negative start loads
		/// only the last -start images; a positive start loads images 0 through start and then
		/// stops.
		/// </summary>
		private void loadMask(TextAsset asset, int start) 
		{
			try 
			{
				System.IO.Stream assetObj = new System.IO.MemoryStream(asset.bytes);
				System.IO.BinaryReader dataStream = new System.IO.BinaryReader(assetObj);
				int size = dataStream.ReadInt32();
				for (int ixx=0; ixx<size; ixx++) 
				{
					MaskImage mi = new MaskImage();
					bool imageFound = true;
					if(start != 0) 
					{
						if(start < 0) 
						{
							if(ixx < (size + start)) 
							{
								// Skipped images are still added as empty MaskImage entries with
								// null data, which keeps the list indices aligned with the sprite
								// numbers.
								imageFound = false;
							}
						} 
						else 
						{
							if(ixx > start) 
							{
								break;
							}
						}
					}
					if(imageFound) 
					{
						int width = dataStream.ReadInt32();
						int height = dataStream.ReadInt32();
						mi.initMask(width, height);
						int dataSize = width * height;
						for (int ixy=0; ixy<dataSize; ixy++) 
						{
							byte value = dataStream.ReadByte();
							mi.setData(ixy, value);
						}
						mi.iosReduction();
					} 
					else 
					{
						int width = dataStream.ReadInt32();
						int height = dataStream.ReadInt32();
						int dataSize = width * height;
						dataStream.ReadBytes(dataSize);
					}
					maskList.Add(mi);
				}
				dataStream.Close();
				assetObj.Close();
			} 
			catch (System.Exception) 
			{
			}
		}
	
		public MaskImage getMask(int tagID, int spriteNo) 
		{
			int[] tagOffs = SpriteMaterialHelper.Instance.getTagIDs(MaterialIndex);
			int spritesCount = SpriteMaterialHelper.Instance.getUVs(MaterialIndex).Length;

			// An index past the material's sprite count falls back to 0; a list that is too short
			// returns null, and a skipped image returns a mask with null data.
			int index = tagOffs[tagID] + spriteNo;
			if (index >= spritesCount) {
				index = 0;
			}
			if (maskList != null && maskList.Count > index) 
			{
				return maskList[index];
			} 
			return null;
		}
	}
}//end namespace
