using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using CommonTypes;
using DXGraphics;
using Kingdoms.Unity.Game;
using KingdomsUnity.GameWorld.TouchFTUE;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using WelneVan.Unity.HTTP;

namespace Kingdoms
{
	/// <summary>
	/// The game's core: owns the world map, the villages and castle maps, the audio engine and the
	/// card, faction and vassal managers; routes touch input to the map on show, runs the per-frame
	/// world update and the regular server tick, and handles the end of a session.
	/// </summary>
	public class GameEngine
	{
		public enum GameDisplays
		{
			DISPLAY_WORLD,
			DISPLAY_VILLAGE,
			DISPLAY_CASTLE,
			DISPLAY_BATTLE,
			DISPLAY_QUESTS
		}

		public enum GameDisplaySubModes
		{
			SUBMODE_NONE,
			SUBMODE_CASTLE_DEFENDER_SETUP,
			SUBMODE_CASTLE_ATTACKER_SETUP,
			SUBMODE_PREVIEW
		}

		/// <summary>
		/// Seconds between the regular server ticks once in a world.
		/// </summary>
		private const double FULL_TICK_SECONDS = 30.0;

		public static GameEngine Instance;

		/// <summary>
		/// Numbers shown to the player: grouped thousands, no decimals.
		/// </summary>
		public static NumberFormatInfo NFI = new NumberFormatInfo() { NumberGroupSeparator = ",", NumberDecimalDigits = 0 };

		public static bool shiftPressed;
		public static bool shiftPressedAlways;

		public WorldMap World;
		public Audio AudioEngine;
		public GraphicsMgr GFX;
		public FTUEAdvisorManager FTUEAdvisors;
		public WorldMapTypes WorldMapTypesData;
		public WorldData LocalWorldData = new WorldData();

		public CastleMap Castle;
		public CastleMap CastleBattle;
		public CastleMap CastleAttackerSetup;

		public CardsManager cardsManager;
		public CardPackManager cardPackManager;
		public FactionManager factionManager;
		public MonksManager monksManager;
		public PremiumTokenManager premiumTokenManager;
		public VassalsManager vassalsManager;
		public HouseManager houseManager;

		public GameDisplays GameDisplayMode = GameDisplays.DISPLAY_WORLD;
		private GameDisplaySubModes displaySubMode = GameDisplaySubModes.SUBMODE_NONE;

		public delegate void ConvertVillageCallback();
		public ConvertVillageCallback convertVillageCallback;

		public bool DoneUnityLogin;
		public bool NewArmiesSeen;
		public Point lastMouseMovePosition;
		public DateTime lastMouseMoveTime;

		/// <summary>
		/// The words the server asked to be hidden in player text, set at world login.
		/// </summary>
		public string[] censoredWords = new string[0];

		private Dictionary<int, VillageMap> villages = new Dictionary<int, VillageMap>();
		private VillageMap currentVillage;
		private int incomingArmies;
		private long highestIncomingArmy = -1;

		private WorldInputState worldInput = new WorldInputState_Normal();
		private VillageInputState villageInput = new VillageInputState_Normal();
		private CastleInputState castleInput = new CastleInputState_Normal();
		private PinchInputHandler pinch = new PinchInputHandler();

		private int pendingSessionExpiredStat = -1;
		private bool m_loginCancelled;
		private bool m_quitting;
		private bool commonRemoteRunning;
		private DateTime lastFullTick = DateTime.MinValue;
		private DateTime lastSecondTick = DateTime.MinValue;
		private DateTime serverDownTime = DateTime.MaxValue;

		public GameEngine()
		{
			Instance = this;
		}

		/// <summary>
		/// Creates everything the game runs on; the interface comes first, as the other parts
		/// reach it while they start.
		/// </summary>
		public void Initialise(GraphicsMgr mgr)
		{
			GFX = mgr;
			GFX.Initialize();
			GFX.InitControl(null);
			GFXLibrary.Instance.loadGFX(GFX);
			GameState.getInstance();
			new InterfaceMgr();
			AudioEngine = new Audio();
			WorldMapTypesData = new WorldMapTypes();
			World = new WorldMap();
			FTUEAdvisors = new FTUEAdvisorManager();
			cardsManager = new CardsManager();
			cardPackManager = new CardPackManager();
			factionManager = new FactionManager();
			monksManager = new MonksManager();
			premiumTokenManager = new PremiumTokenManager();
			vassalsManager = new VassalsManager();
			houseManager = new HouseManager();
			Castle = new CastleMap(-1);
			InterfaceMgr.Instance.GetTouchInterface();
		}

		public GameDisplaySubModes GameDisplayModeSubMode
		{
			get { return displaySubMode; }
		}

		public VillageMap Village
		{
			get { return currentVillage; }
		}

		public VillageMap getVillage(int villageID)
		{
			VillageMap village;
			villages.TryGetValue(villageID, out village);
			return village;
		}

		public int IncomingArmies
		{
			get { return incomingArmies; }
		}

		#region Session

		/// <summary>
		/// Starts a login afresh: nothing cancelled, no session error pending, no world data kept.
		/// </summary>
		public void reLogin()
		{
			m_loginCancelled = false;
			pendingSessionExpiredStat = -1;
			commonRemoteRunning = false;
			flushVillages();
			currentVillage = null;
			InterfaceMgr.Instance.newAchievements.Clear();
		}

		/// <summary>
		/// The world has downloaded: the regular server tick starts.
		/// </summary>
		public void resumeCommonRemote()
		{
			commonRemoteRunning = true;
			lastFullTick = DateTime.Now;
		}

		/// <summary>
		/// Last step of entering a world: the player's first village is selected and loaded, and
		/// the world view is shown.
		/// </summary>
		public void lateStart()
		{
			if (World.numVillagesOwned() > 0 && currentVillage == null)
			{
				downloadCurrentVillage();
			}
			GameDisplayMode = GameDisplays.DISPLAY_WORLD;
		}

		public bool quitting()
		{
			return m_quitting;
		}

		/// <summary>
		/// The application is being closed: Program.Main saves and then lets the start object quit.
		/// </summary>
		public void requestQuit()
		{
			m_quitting = true;
		}

		public bool cancelLoading()
		{
			return m_quitting;
		}

		public bool loginCancelled()
		{
			return m_loginCancelled;
		}

		/// <summary>
		/// Stops the world download that is under way.
		/// </summary>
		public void forceRelogin()
		{
			m_loginCancelled = true;
		}

		/// <summary>
		/// Drops the session and leaves the world, so that the next login starts clean.
		/// </summary>
		public void forceLogout()
		{
			RemoteServices.Instance.SessionID = 0;
			sessionExpired(-1);
			windowClosing();
		}

		/// <summary>
		/// A download step failed (2) or the server ended the session (0); the session error is
		/// shown at the next frame.
		/// </summary>
		public void setPendingSessionExpiredStat(int stat)
		{
			pendingSessionExpiredStat = stat;
		}

		/// <summary>
		/// The session is over; -1 means a normal logout, any other code is shown to the player.
		/// </summary>
		public void sessionExpired(int errorCode)
		{
			commonRemoteRunning = false;
			pendingSessionExpiredStat = -1;
			if (errorCode >= 0)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_SessionError(errorCode));
			}
		}

		/// <summary>
		/// The world is closed: its data is dropped and Program.Main goes back to the login loop.
		/// </summary>
		public void windowClosing()
		{
			commonRemoteRunning = false;
			DoneUnityLogin = false;
			flushVillages();
			currentVillage = null;
			CastleBattle = null;
			CastleAttackerSetup = null;
			if (Program.mainFinished)
			{
				Program.unityReturnToLogin = true;
			}
		}

		public static string GetConnectionErrorTitle(int errorCode)
		{
			if (errorCode == 0)
			{
				return ErrorCodes.getErrorString(ErrorCodes.ErrorCode.CONNECTION_SESSION_ENDED);
			}
			return SK.Text("GENERIC_Connection_Error", "Connection Error");
		}

		public static string GetConnectionErrorMessage(int errorCode)
		{
			switch (errorCode)
			{
				case 0:
					return ErrorCodes.getErrorString(ErrorCodes.ErrorCode.LOGIN_INVALID_SESSION);
				case 2:
					return ErrorCodes.getErrorString(ErrorCodes.ErrorCode.CONNECTION_TIMED_OUT);
				default:
					return ErrorCodes.getErrorString(ErrorCodes.ErrorCode.CONNECTION_NO_SERVER);
			}
		}

		/// <summary>
		/// Every server reply passes here after its own handler. While in a world, a failed
		/// request opens the connection error popup and an ended session the session error.
		/// </summary>
		public void CallBackFunction(Response response)
		{
			if (!DoneUnityLogin)
			{
				return;
			}
			if (response.status != 200)
			{
				if (!InterfaceMgr.Instance.isConnectionErrorWindow())
				{
					InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_ConnectionErrorPopup());
				}
				return;
			}
			Common_ReturnData data = response.ReturnedObject as Common_ReturnData;
			if (data != null && !data.Success && (data.m_errorCode == ErrorCodes.ErrorCode.LOGIN_INVALID_SESSION || data.m_errorCode == ErrorCodes.ErrorCode.CONNECTION_SESSION_ENDED))
			{
				setPendingSessionExpiredStat(0);
			}
		}

		public void setServerDownTime(DateTime downTime)
		{
			serverDownTime = downTime;
		}

		/// <summary>
		/// On a domination world the server's down time is the end of the world.
		/// </summary>
		public TimeSpan getDominationTimeLeft()
		{
			if (serverDownTime == DateTime.MaxValue)
			{
				return TimeSpan.MaxValue;
			}
			return serverDownTime - VillageMap.getCurrentServerTime();
		}

		public static string getSettingsPath(bool create)
		{
			string path = UnityEngine.Application.persistentDataPath;
			if (create)
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}

		#endregion

		#region Frame

		/// <summary>
		/// Once per frame in a world: a pending session error, the map on show, and once a second
		/// the incoming attacks and the regular server tick.
		/// </summary>
		public void run()
		{
			if (pendingSessionExpiredStat >= 0)
			{
				sessionExpired(pendingSessionExpiredStat);
				return;
			}

			switch (GameDisplayMode)
			{
				case GameDisplays.DISPLAY_WORLD:
					World.Update();
					GFX.render(true);
					break;
				case GameDisplays.DISPLAY_VILLAGE:
					if (currentVillage != null)
					{
						currentVillage.update();
					}
					break;
				case GameDisplays.DISPLAY_CASTLE:
				case GameDisplays.DISPLAY_BATTLE:
					CastleMap castle = activeCastle();
					if (castle != null)
					{
						castle.update();
					}
					break;
			}

			DateTime now = DateTime.Now;
			if ((now - lastSecondTick).TotalSeconds >= 1.0)
			{
				lastSecondTick = now;
				World.updatePeople();
				World.updateTraders();
				long highest = -1;
				incomingArmies = World.countIncomingAttacks(ref highest);
				if (highest > highestIncomingArmy)
				{
					NewArmiesSeen = true;
				}
				highestIncomingArmy = highest;
			}
			if (commonRemoteRunning && (now - lastFullTick).TotalSeconds >= FULL_TICK_SECONDS)
			{
				lastFullTick = now;
				World.doFullTick(false, 1);
			}
		}

		public void forceFullTick()
		{
			lastFullTick = DateTime.Now;
			World.doFullTick(false, 2);
		}

		private CastleMap activeCastle()
		{
			if (GameDisplayMode == GameDisplays.DISPLAY_BATTLE)
			{
				return CastleBattle;
			}
			if (displaySubMode == GameDisplaySubModes.SUBMODE_CASTLE_ATTACKER_SETUP)
			{
				return CastleAttackerSetup;
			}
			return Castle;
		}

		/// <summary>
		/// Hands this frame's touches to the input state of the map on show, which says which
		/// state handles the next frame.
		/// </summary>
		public void manageInput(TouchInputState input)
		{
			// The maps take input only once a world has loaded.
			if (!DoneUnityLogin)
			{
				return;
			}
			pinch.ProcessInput(input);
			switch (GameDisplayMode)
			{
				case GameDisplays.DISPLAY_WORLD:
					WorldInputState nextWorld = worldInput.handleInput(World, input, pinch);
					if (nextWorld != null)
					{
						worldInput.exitState(World, input);
						worldInput = nextWorld;
						worldInput.enterState(World, input);
					}
					break;
				case GameDisplays.DISPLAY_VILLAGE:
					if (currentVillage != null)
					{
						VillageInputState nextVillage = villageInput.handleInput(currentVillage, input, pinch);
						if (nextVillage != null)
						{
							villageInput.exitState(currentVillage, input);
							villageInput = nextVillage;
							villageInput.enterState(currentVillage, input);
						}
					}
					break;
				case GameDisplays.DISPLAY_CASTLE:
				case GameDisplays.DISPLAY_BATTLE:
					CastleInputState nextCastle = castleInput.handleInput(activeCastle(), input, pinch);
					if (nextCastle != null)
					{
						castleInput.exitState(activeCastle(), input);
						castleInput = nextCastle;
						castleInput.enterState(activeCastle(), input);
					}
					break;
			}
		}

		/// <summary>
		/// Main tabs: 0 world, 1 village, 2 capital; any other tab leaves the display as it is.
		/// </summary>
		public void mainTabChange(int tab)
		{
			switch (tab)
			{
				case 0:
					GameDisplayMode = GameDisplays.DISPLAY_WORLD;
					displaySubMode = GameDisplaySubModes.SUBMODE_NONE;
					break;
				case 1:
				case 2:
					GameDisplayMode = GameDisplays.DISPLAY_VILLAGE;
					displaySubMode = GameDisplaySubModes.SUBMODE_NONE;
					if (currentVillage == null || currentVillage.VillageID != InterfaceMgr.Instance.OwnSelectedVillage)
					{
						downloadCurrentVillage();
					}
					break;
			}
		}

		/// <summary>
		/// Village tabs: 0 the village itself, 1 its castle, set up for defence.
		/// </summary>
		public void villageTabChange(int tab)
		{
			if (tab == 1)
			{
				GameDisplayMode = GameDisplays.DISPLAY_CASTLE;
				displaySubMode = GameDisplaySubModes.SUBMODE_CASTLE_DEFENDER_SETUP;
			}
			else
			{
				GameDisplayMode = GameDisplays.DISPLAY_VILLAGE;
				displaySubMode = GameDisplaySubModes.SUBMODE_NONE;
			}
		}

		#endregion

		#region Villages and castles

		/// <summary>
		/// Loads the selected own village and its castle; Village changes to it when its buildings
		/// arrive.
		/// </summary>
		public void downloadCurrentVillage()
		{
			int villageID = InterfaceMgr.Instance.OwnSelectedVillage;
			if (villageID < 0)
			{
				return;
			}
			if (!villages.ContainsKey(villageID))
			{
				villages[villageID] = new VillageMap(villageID);
			}
			RemoteServices.Instance.set_GetVillageBuildingsList_UserCallBack(villageBuildingsListCallback);
			RemoteServices.Instance.GetVillageBuildingsList(villageID, true, false);
			RemoteServices.Instance.set_GetCastle_UserCallBack(getCastleCallback);
			RemoteServices.Instance.GetCastle(villageID);
		}

		private void villageBuildingsListCallback(GetVillageBuildingsList_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				return;
			}
			VillageMap village = getVillage(returnData.villageID);
			if (village == null)
			{
				village = new VillageMap(returnData.villageID);
				villages[returnData.villageID] = village;
			}
			village.importVillageBuildings(returnData.villageBuildings, returnData.fullUpdate);
			village.importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
			if (returnData.villageID == InterfaceMgr.Instance.OwnSelectedVillage)
			{
				currentVillage = village;
				// A village converted to another type has come back.
				if (convertVillageCallback != null)
				{
					convertVillageCallback();
				}
			}
		}

		private void getCastleCallback(GetCastle_ReturnType returnData)
		{
			if (returnData.Success && returnData.villageID == InterfaceMgr.Instance.OwnSelectedVillage)
			{
				Castle = new CastleMap(returnData.villageID);
				Castle.importCastle(returnData);
			}
		}

		public void flushVillage(int villageID)
		{
			villages.Remove(villageID);
			if (currentVillage != null && currentVillage.VillageID == villageID)
			{
				currentVillage = null;
			}
		}

		/// <summary>
		/// Drops the cached villages but the one on show, which the next screen goes on using.
		/// </summary>
		public void flushVillages()
		{
			villages.Clear();
			if (currentVillage != null)
			{
				villages[currentVillage.VillageID] = currentVillage;
			}
		}

		/// <summary>
		/// Shows another village's castle as the server last saw it, without editing.
		/// </summary>
		public void InitCastleView(byte[] castleMapSnapshot, byte[] castleTroopsSnapshot, int keepLevel, int attackerSetup, int defencesLevel, int villageID, int landType)
		{
			Castle = new CastleMap(villageID);
			Castle.importSnapshot(castleMapSnapshot, castleTroopsSnapshot, keepLevel, defencesLevel, landType);
			GameDisplayMode = GameDisplays.DISPLAY_CASTLE;
			displaySubMode = GameDisplaySubModes.SUBMODE_PREVIEW;
		}

		/// <summary>
		/// Asks the server whether the attack may go ahead; if so the target's castle is set up
		/// for placing the attacking troops.
		/// </summary>
		public void preAttackSetup(int parentAttackingVillage, int attackingVillage, int targetVillage)
		{
			RemoteServices.Instance.set_PreAttackSetup_UserCallBack(preAttackSetupCallback);
			RemoteServices.Instance.PreAttackSetup(parentAttackingVillage, attackingVillage, targetVillage, 0, 0, 0, 0, 0, 0, 0, 0);
		}

		private void preAttackSetupCallback(PreAttackSetup_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
				return;
			}
			CastleAttackerSetup = new CastleMap(returnData.targetVillage);
			CastleAttackerSetup.importPreAttackSetup(returnData);
			GameDisplayMode = GameDisplays.DISPLAY_CASTLE;
			displaySubMode = GameDisplaySubModes.SUBMODE_CASTLE_ATTACKER_SETUP;
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_ViewTargetCastle(returnData.targetVillage, false));
		}

		/// <summary>
		/// Sets up the replay of a battle from its report.
		/// </summary>
		public void InitBattle(GetReport_ReturnType reportData, ViewBattle_ReturnType battleData)
		{
			CastleBattle = new CastleMap(-1);
			CastleBattle.importBattle(reportData, battleData);
			GameDisplayMode = GameDisplays.DISPLAY_BATTLE;
		}

		#endregion

		public void playInterfaceSound(string tag)
		{
			playInterfaceSound(tag, true);
		}

		/// <summary>
		/// Plays a sound of the interface when effects are on and the audio config gives the tag a
		/// sound; stopOthers first stops the effects still playing.
		/// </summary>
		public void playInterfaceSound(string tag, bool stopOthers)
		{
			if (!Program.mySettings.SFX || AudioEngine.getFilenameFromTag(tag).Length == 0)
			{
				return;
			}
			if (stopOthers)
			{
				AudioEngine.Stop(tag);
			}
			AudioEngine.playInterfaceSound(tag);
		}

		/// <summary>
		/// Replaces each censored word by asterisks, whatever its case.
		/// </summary>
		public string censorString(string text)
		{
			foreach (string word in censoredWords)
			{
				if (string.IsNullOrEmpty(word))
				{
					continue;
				}
				int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
				while (index >= 0)
				{
					text = text.Substring(0, index) + new string('*', word.Length) + text.Substring(index + word.Length);
					index = text.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
				}
			}
			return text;
		}
	}
}
