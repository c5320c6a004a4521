using System;
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.TouchUIComponents;

namespace Kingdoms
{
	/// <summary>
	/// The interface: owns the touch interface with its screen states, the overlay for popups,
	/// popovers and alerts, and the player's selections on the map; holds the layout sizes, all
	/// scaled by UIScale.
	/// </summary>
	public class InterfaceMgr
	{
		public enum Corner
		{
			TOPLEFT,
			TOPRIGHT,
			BOTTOMLEFT,
			BOTTOMRIGHT
		}

		public static class CardsButton
		{
			public const int DONT_SHOW = -1;
		}

		/// <summary>
		/// A row of tabs of which one is current; changing it tells the game engine.
		/// </summary>
		public class TabBar
		{
			private int currentTab;
			private Action<int> onChange;
			private bool questsHighlighted;

			public TabBar(Action<int> onChange)
			{
				this.onChange = onChange;
			}

			public int getCurrentTab()
			{
				return currentTab;
			}

			public void changeTab(int tab)
			{
				currentTab = tab;
				onChange(tab);
			}

			/// <summary>
			/// Marks that a completed quest is waiting to be handed in.
			/// </summary>
			public void newQuestsCompleted(bool completed)
			{
				questsHighlighted = completed;
			}

			public bool QuestsHighlighted
			{
				get { return questsHighlighted; }
			}

			public void update()
			{
			}
		}

		/// <summary>
		/// The clock of the world shown to the player.
		/// </summary>
		public class TopLeftMenu
		{
			public string getServerTime()
			{
				return VillageMap.getCurrentServerTime().ToString("HH:mm:ss");
			}
		}

		public static InterfaceMgr Instance;

		public static UIScalingFactor UIScale = (UIScalingFactor)UIScalingFactor.StoredValue;
		public static bool mouseDownOnDraggable;
		public static CustomTooltip m_currentCustomTooltip = new CustomTooltip();

		public static int padding
		{
			get { return 10 * UIScale; }
		}

		public static int border
		{
			get { return 5 * UIScale; }
		}

		public static int textFieldheight
		{
			get { return 40 * UIScale; }
		}

		public static Size minButtonSize
		{
			get { return new Size(64 * UIScale, 64 * UIScale); }
		}

		public static Size bigButtonSize
		{
			get { return new Size(128 * UIScale, 128 * UIScale); }
		}

		public static Size IconSize
		{
			get { return new Size(48 * UIScale, 48 * UIScale); }
		}

		public static Size MicroIconSize
		{
			get { return new Size(24 * UIScale, 24 * UIScale); }
		}

		public static Size CardArtSize
		{
			get { return new Size(150 * UIScale, 200 * UIScale); }
		}

		/// <summary>
		/// One cell of the button grid: a minimum button and the padding after it.
		/// </summary>
		public static Size smallGridSize
		{
			get { return new Size(minButtonSize.Width + padding, minButtonSize.Height + padding); }
		}

		/// <summary>
		/// Where a minimum button goes in cell (x, y) of the grid counted from a corner of the
		/// screen, or of a panel of the given size; cells start border pixels in from the edges.
		/// </summary>
		public static Point getSmallButtonGridPosition(Corner corner, int x, int y)
		{
			return getSmallButtonGridPosition(corner, x, y, new Size(UnityEngine.Screen.width, UnityEngine.Screen.height));
		}

		public static Point getSmallButtonGridPosition(Corner corner, int x, int y, Size area)
		{
			return getButtonGridRectangle(corner, x, y, minButtonSize, area).Location;
		}

		public static Rectangle getButtonGridRectangle(Corner corner, int x, int y, Size size)
		{
			return getButtonGridRectangle(corner, x, y, size, new Size(UnityEngine.Screen.width, UnityEngine.Screen.height));
		}

		public static Rectangle getButtonGridRectangle(Corner corner, int x, int y, Size size, Size area)
		{
			int left = border + x * smallGridSize.Width;
			int top = border + y * smallGridSize.Height;
			if (corner == Corner.TOPRIGHT || corner == Corner.BOTTOMRIGHT)
			{
				left = area.Width - left - size.Width;
			}
			if (corner == Corner.BOTTOMLEFT || corner == Corner.BOTTOMRIGHT)
			{
				top = area.Height - top - size.Height;
			}
			return new Rectangle(left, top, size.Width, size.Height);
		}

		/// <summary>
		/// The rectangle covering the cells (X, Y, Width, Height) of a grid of the given cell size,
		/// counted from a corner of the screen.
		/// </summary>
		public static Rectangle getButtonGridRectangle(Corner corner, Rectangle cells, Size cellSize)
		{
			Size size = new Size(cells.Width * cellSize.Width - padding, cells.Height * cellSize.Height - padding);
			return getButtonGridRectangle(corner, cells.X, cells.Y, size);
		}

		private TouchInterface touchInterface;
		private TouchOverlay touchOverlay = new TouchOverlay();
		private GreyOutPanel greyOutPanel;
		private PlayCardsWindow cardWindow;
		private TabBar mainTabBar;
		private TabBar villageTabBar;
		private TopLeftMenu topLeftMenu = new TopLeftMenu();
		private List<FullWidthAlert> alerts = new List<FullWidthAlert>();
		private Dictionary<long, object> reportData = new Dictionary<long, object>();

		public List<int> newAchievements = new List<int>();

		public int OwnSelectedVillage = -1;
		public int SelectedVillage = -1;
		public int ChildVillageID = -1;
		public int SelectedVassalVillage = -1;
		public int StockExchangeBuyingVillage = -1;
		public int WorldMapMode = 0;
		public int SelectedResearchCategory = 0;
		public int BuyOfferMultiple = 1;
		public int OpenPackMultiple = 1;
		public long MapSelectedArmy = -1;
		public long MapSelectedReinforcement = -1;
		public long MapSelectedPerson = -1;
		public long MapSelectedTrader = -1;
		public bool cameraCentredOnVillage;
		public string currentWorldName = string.Empty;

		public InterfaceMgr()
		{
			Instance = this;
			mainTabBar = new TabBar(tab => GameEngine.Instance.mainTabChange(tab));
			villageTabBar = new TabBar(tab => GameEngine.Instance.villageTabChange(tab));
			touchOverlay.Size = new Size(UnityEngine.Screen.width, UnityEngine.Screen.height);
			touchOverlay.init();
		}

		/// <summary>
		/// The panel the game is drawn in; Program sizes it to the screen.
		/// </summary>
		public CustomSelfDrawPanel ParentForm
		{
			get { return GameEngine.Instance.GFX; }
		}

		/// <summary>
		/// The screen-state machine, built and laid out on first use; it starts in the Init state.
		/// </summary>
		public TouchInterface GetTouchInterface()
		{
			if (touchInterface == null)
			{
				touchInterface = new TouchInterface();
				touchInterface.init();
			}
			return touchInterface;
		}

		public TouchOverlay getTouchOverlay()
		{
			return touchOverlay;
		}

		public TabBar getMainTabBar()
		{
			return mainTabBar;
		}

		public TabBar getVillageTabBar()
		{
			return villageTabBar;
		}

		public TopLeftMenu getTopLeftMenu()
		{
			return topLeftMenu;
		}

		public void changeTab(int tab)
		{
			mainTabBar.changeTab(tab);
		}

		/// <summary>
		/// Lays the overlay and the screens out again for the new screen size.
		/// </summary>
		public void ResolutionChangedUnity()
		{
			touchOverlay.Size = new Size(UnityEngine.Screen.width, UnityEngine.Screen.height);
			touchOverlay.init();
			if (touchInterface != null)
			{
				touchInterface.init();
			}
		}

		/// <summary>
		/// Popups of the login screens and of the game are CSD controls of the overlay, which the
		/// panel lists update every frame; nothing is left to do here.
		/// </summary>
		public void updateLoginPopups()
		{
		}

		public void updatePopups()
		{
		}

		#region Prize wheels

		private WheelSelectPopup wheelSelectPopup;
		private WheelPopup wheelPopup;

		public WheelSelectPopup openWheelSelectPopup()
		{
			wheelSelectPopup = new WheelSelectPopup();
			getTouchOverlay().GetPopup(wheelSelectPopup, true).hideCloseButton();
			return wheelSelectPopup;
		}

		public WheelPopup openWheelPopup(int wheelType)
		{
			wheelPopup = new WheelPopup(wheelType);
			getTouchOverlay().GetPopup(wheelPopup, false).hideCloseButton();
			return wheelPopup;
		}

		public void closeWheelSelectPopup()
		{
			if (wheelSelectPopup != null)
			{
				getTouchOverlay().HidePopup();
				wheelSelectPopup = null;
			}
		}

		public void closeWheelPopup()
		{
			if (wheelPopup != null)
			{
				getTouchOverlay().HidePopup();
				wheelPopup = null;
			}
		}

		#endregion

		#region Alerts and popovers

		public void showAlert(string message)
		{
			addAlert(new FullWidthAlert(message));
		}

		public void showAlert(string message, float duration)
		{
			addAlert(new FullWidthAlert(message, duration));
		}

		/// <summary>
		/// Alerts stack downwards from below the top row of buttons, newest last.
		/// </summary>
		private void addAlert(FullWidthAlert alert)
		{
			alert.Position = new Point(0, minButtonSize.Height + border + alerts.Count * alert.Height);
			alerts.Add(alert);
			touchOverlay.addControl(alert);
		}

		public void hideAlert(FullWidthAlert alert)
		{
			alerts.Remove(alert);
			touchOverlay.removeControl(alert);
			for (int i = 0; i < alerts.Count; i++)
			{
				alerts[i].Position = new Point(0, minButtonSize.Height + border + i * alerts[i].Height);
			}
		}

		public Popover getPopover(Rectangle target)
		{
			return touchOverlay.GetPopOver(target);
		}

		public Popover getPopover(Rectangle target, bool closeOnTap)
		{
			return touchOverlay.GetPopOver(target, closeOnTap);
		}

		public void closePopover()
		{
			touchOverlay.HidePopOver();
		}

		/// <summary>
		/// Closes the popups left open, so the screen underneath takes input again.
		/// </summary>
		public void reactiveMainWindow()
		{
			touchOverlay.HideAllPopups();
		}

		public bool isOverDXScreen(Point position)
		{
			return !GetTouchInterface().IsOverUI(position) && !touchOverlay.IsOverPopup(position) && !touchOverlay.IsOverPopover(position);
		}

		public bool isConnectionErrorWindow()
		{
			return touchInterface != null && touchInterface.currentState is ScreenState_ConnectionErrorPopup;
		}

		public void closeConnectionErrorWindow()
		{
			if (isConnectionErrorWindow())
			{
				touchInterface.TapOutOfMenu();
			}
		}

		public GreyOutPanel getGreyOutWindow()
		{
			return greyOutPanel;
		}

		public bool isGreyOutWindow()
		{
			return greyOutPanel != null && greyOutPanel.Visible;
		}

		public void closeGreyOut()
		{
			if (greyOutPanel != null)
			{
				greyOutPanel.Visible = false;
			}
		}

		#endregion

		#region Selection

		/// <summary>
		/// Makes one of the player's villages the selected one, optionally moving the map over it.
		/// </summary>
		public void selectUserVillage(int villageID, bool centre)
		{
			OwnSelectedVillage = villageID;
			SelectedVillage = villageID;
			cameraCentredOnVillage = false;
			if (centre)
			{
				centerOnVillage();
			}
		}

		public void centerOnVillage()
		{
			GameEngine.Instance.World.centerOverVillage(OwnSelectedVillage);
			cameraCentredOnVillage = true;
		}

		public int getSelectedMenuVillage()
		{
			return OwnSelectedVillage;
		}

		/// <summary>
		/// Keeps the selection on a village the player still owns, else the first one owned.
		/// </summary>
		public void validateUserVillage()
		{
			WorldMap world = GameEngine.Instance.World;
			if (!world.isUserVillage(OwnSelectedVillage) && !world.isCapital(OwnSelectedVillage))
			{
				List<int> villages = world.getUserVillageIDList();
				selectUserVillage(villages.Count > 0 ? villages[0] : -1, false);
			}
		}

		/// <summary>
		/// With a capital selected, selects the player's village under it; else the first village
		/// the player owns.
		/// </summary>
		public void selectVillageChildBestGuess()
		{
			WorldMap world = GameEngine.Instance.World;
			int child = -1;
			if (world.isCapital(OwnSelectedVillage))
			{
				child = world.getPlayerChildVillageFromCapital(OwnSelectedVillage);
			}
			if (child < 0)
			{
				List<int> villages = world.getUserVillageIDList();
				child = villages.Count > 0 ? villages[0] : -1;
			}
			selectUserVillage(child, false);
		}

		public bool isSelectedVillageACapital()
		{
			return isSelectedVillageACapital(OwnSelectedVillage);
		}

		public bool isSelectedVillageACapital(int villageID)
		{
			return GameEngine.Instance.World.isCapital(villageID);
		}

		public bool isSelectedVillageAParishCapital()
		{
			return GameEngine.Instance.World.isRegionCapital(OwnSelectedVillage);
		}

		public bool isSelectedVillageACountyCapital()
		{
			return GameEngine.Instance.World.isCountyCapital(OwnSelectedVillage);
		}

		public bool isSelectedVillageAProvinceCapital()
		{
			return GameEngine.Instance.World.isProvinceCapital(OwnSelectedVillage);
		}

		public bool isSelectedVillageACountryCapital()
		{
			return GameEngine.Instance.World.isCountryCapital(OwnSelectedVillage);
		}

		/// <summary>
		/// A capital belongs to the player elected to lead it.
		/// </summary>
		public bool isPlayerElectedLeaderOfSelectedVillage()
		{
			return GameEngine.Instance.World.getVillageUserID(OwnSelectedVillage) == RemoteServices.Instance.UserID;
		}

		/// <summary>
		/// Opens the map popover for the tapped village, which a tap elsewhere on the map closes
		/// again; the player's own villages are selected instead.
		/// </summary>
		public void displaySelectedVillagePanel(int villageID, bool doubleClick, bool fromMap, bool showRename, bool selectOnly)
		{
			SelectedVillage = villageID;
			ScreenState state = GameEngine.Instance.World.getMapObjectPopover(villageID);
			if (state != null)
			{
				GetTouchInterface().ChangeStateReversible(state);
			}
			else if (GameEngine.Instance.World.isUserVillage(villageID))
			{
				selectUserVillage(villageID, false);
			}
		}

		/// <summary>
		/// The village panel closes but the village stays selected.
		/// </summary>
		public void closeSelectedVillagePanelButNotSelect()
		{
			closePopover();
		}

		public void closeSelectedVillagePanel()
		{
			SelectedVillage = -1;
			closePopover();
		}

		public void closeFilterPanel()
		{
			closePopover();
		}

		public void displayArmySelectPanel(long armyID)
		{
			GetTouchInterface().ChangeStateReversible(new ScreenState_SelectArmy(armyID));
		}

		public void displayReinforcementSelectPanel(long armyID)
		{
			MapSelectedReinforcement = armyID;
		}

		public void displayTraderInfoPanel(long traderID)
		{
			MapSelectedTrader = traderID;
			GetTouchInterface().ChangeStateReversible(new ScreenState_SelectTrader(traderID));
		}

		public void displayPersonInfoPanel(long personID)
		{
			MapSelectedPerson = personID;
			GetTouchInterface().ChangeStateReversible(new ScreenState_SelectMonk(personID));
		}

		public void closeArmySelectedPanel()
		{
			MapSelectedArmy = -1;
		}

		public void closeReinforcementSelectedPanel()
		{
			MapSelectedReinforcement = -1;
		}

		public void closeTraderInfoPanel()
		{
			MapSelectedTrader = -1;
		}

		public void closePersonInfoPanel()
		{
			MapSelectedPerson = -1;
		}

		public void clearAndCloseUserInfo()
		{
			closePopover();
		}

		public void showUserInfoScreen(WorldMap.CachedUserInfo info)
		{
			GetTouchInterface().ChangeStateReversible(new ScreenState_UserInfo(info.userID));
		}

		/// <summary>
		/// The world map modes pick a target village for the action under way; -1 clears it.
		/// </summary>
		public void setTradeWithVillage(int villageID)
		{
			SelectedVillage = villageID;
		}

		public void setStockExchangeSidePanelVillage(int villageID)
		{
			SelectedVillage = villageID;
		}

		public void setAttackTargetSidePanelVillage(int villageID)
		{
			SelectedVillage = villageID;
		}

		public void setScoutTargetSidePanelVillage(int villageID)
		{
			SelectedVillage = villageID;
		}

		/// <summary>
		/// A village picked as the target of reinforcements opens the send screen from the
		/// player's selected village.
		/// </summary>
		public void setReinforcementTargetSidePanelVillage(int villageID)
		{
			SelectedVillage = villageID;
			if (villageID >= 0)
			{
				GetTouchInterface().ChangeStateReversible(new ScreenState_Reinforce(OwnSelectedVillage, villageID));
			}
		}

		public void setVassalSelectSidePanelVillage(int villageID)
		{
			SelectedVillage = villageID;
		}

		public void setMonkSelectSidePanelVillage(int villageID)
		{
			SelectedVillage = villageID;
		}

		/// <summary>
		/// The vassal the player attacks from; -1 attacks from the player's own village.
		/// </summary>
		public void setVassalAttackMode(int vassalVillageID)
		{
			SelectedVassalVillage = vassalVillageID;
		}

		#endregion

		#region World and game notifications

		public void setWorldName(string worldName)
		{
			currentWorldName = worldName;
		}

		/// <summary>
		/// Names the player's selected village in the world once the world has loaded: the last
		/// one selected if still owned, else the first.
		/// </summary>
		public void setupVillageName()
		{
			validateUserVillage();
		}

		/// <summary>
		/// The touch screens draw rank, honour, research, quests and faction details from the world
		/// map each time they show; nothing is held here to refresh.
		/// </summary>
		public void setRank(int rank)
		{
		}

		public void setHonour(double honour, int rank)
		{
		}

		public void researchDataChanged(ResearchData researchData)
		{
		}

		public void reloadQuestPanel()
		{
		}

		/// <summary>
		/// The world map's download fetches the faction data here, its invites among them.
		/// </summary>
		public void downCurrentFactionInfo()
		{
			GameEngine.Instance.factionManager.getFactionData();
		}

		public void flushParishFrontPageInfo(int villageID)
		{
		}

		public void castleBattleTimes(DateTime lastCastleTime, DateTime lastTroopTime)
		{
		}

		public void leaderboardSearchComplete(LeaderBoardSearchResults results)
		{
		}

		/// <summary>
		/// New achievements wait here until the world screen shows them.
		/// </summary>
		public void processAchievements(List<int> achievements)
		{
			if (achievements != null)
			{
				newAchievements.AddRange(achievements);
			}
		}

		/// <summary>
		/// In the tutorial the player's first army is shown when it sets off.
		/// </summary>
		public void selectTutorialArmy()
		{
			foreach (WorldMap.LocalArmyData army in GameEngine.Instance.World.getArmyArray())
			{
				if (army.userID == RemoteServices.Instance.UserID)
				{
					displayArmySelectPanel(army.armyID);
					return;
				}
			}
		}

		/// <summary>
		/// The cards button opens the cards screen rather than a bar drawn in the map.
		/// </summary>
		public void SetUnityCardsButtonAndRightConnector()
		{
			drawCardBar = false;
			GameEngine.Instance.GFX.drawOverLayTexture = false;
		}

		private bool drawCardBar;
		private bool playbackBarActive;

		public void updateDXCardBar()
		{
		}

		public void updateDXPlaybackBar()
		{
		}

		public bool clickDXCardBar(Point position)
		{
			return drawCardBar;
		}

		/// <summary>
		/// While the world history plays back, a tap on the map pauses or resumes it.
		/// </summary>
		public bool clickDXPlaybackBar(Point position)
		{
			if (playbackBarActive)
			{
				GameEngine.Instance.World.togglePlaybackPause();
			}
			return playbackBarActive;
		}

		public void togglePlaybackBarDXActive(bool active)
		{
			playbackBarActive = active;
			GameEngine.Instance.GFX.drawPlaybackTexture = active;
		}

		/// <summary>
		/// The royal towers each house holds, with End World, Find Royal Towers and Glory Race.
		/// </summary>
		public void showRoyalTowerPanel()
		{
			GetTouchInterface().ChangeStateReversible(new ScreenState_EndWorld());
		}

		public void openPlayCardsWindow(int category)
		{
			cardWindow = new PlayCardsWindow();
			GetTouchInterface().ChangeStateReversible(new ScreenState_Cards(category));
		}

		public PlayCardsWindow getCardWindow()
		{
			return cardWindow;
		}

		/// <summary>
		/// A number typed into the floating input goes to the screen that asked for it.
		/// </summary>
		public void closeTextInput(int value)
		{
			ScreenState_IntRequester requester = GetTouchInterface().currentState as ScreenState_IntRequester;
			if (requester != null)
			{
				requester.ReceiveInt(value);
			}
		}

		#endregion

		#region Reports

		/// <summary>
		/// Battle data already downloaded for a report, kept so the battle replays without asking
		/// the server again.
		/// </summary>
		public void setReportData(object data, long reportID)
		{
			reportData[reportID] = data;
		}

		public object getReportData(long reportID)
		{
			object data;
			reportData.TryGetValue(reportID, out data);
			return data;
		}

		/// <summary>
		/// The server marks a report read when its battle is fetched; the reports screen asks for
		/// the list again each time it opens.
		/// </summary>
		public void setReportAlreadyRead(long reportID)
		{
		}

		public void deleteReport(long reportID)
		{
			reportData.Remove(reportID);
			ReportsManager.instance.deleteReport(reportID);
		}

		#endregion
	}

	/// <summary>
	/// The scale of the interface: 1 on a standard screen, 2 on a retina one, or what the player
	/// chose and stored. Sizes multiplied by it stay whole pixels.
	/// </summary>
	public struct UIScalingFactor
	{
		private const string KEY = "MYSETTINGS_UIScale";

		private float value;

		public static float DEFAULT
		{
			get { return Kingdoms.Unity.Helper.PlatformSettings.RetinaDisplay ? 2f : 1f; }
		}

		public static float StoredValue
		{
			get { return UnityEngine.PlayerPrefs.GetFloat(KEY, DEFAULT); }
			set { UnityEngine.PlayerPrefs.SetFloat(KEY, value); }
		}

		public static explicit operator UIScalingFactor(float value)
		{
			UIScalingFactor factor = new UIScalingFactor();
			factor.value = value;
			return factor;
		}

		public static implicit operator float(UIScalingFactor factor)
		{
			return factor.value;
		}

		public static int operator *(int size, UIScalingFactor factor)
		{
			return (int)(size * factor.value);
		}

		public static int operator *(UIScalingFactor factor, int size)
		{
			return (int)(size * factor.value);
		}

		public static float operator *(float size, UIScalingFactor factor)
		{
			return size * factor.value;
		}

		public static float operator *(UIScalingFactor factor, float size)
		{
			return size * factor.value;
		}

		public static Size operator *(Size size, UIScalingFactor factor)
		{
			return new Size((int)(size.Width * factor.value), (int)(size.Height * factor.value));
		}

		public static Point operator *(Point point, UIScalingFactor factor)
		{
			return new Point((int)(point.X * factor.value), (int)(point.Y * factor.value));
		}
	}
}
