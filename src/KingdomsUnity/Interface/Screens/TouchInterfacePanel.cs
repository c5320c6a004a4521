/*
 * Builds every control of the touch-screen game interface on one full-screen panel, and drives the
 * tutorial character's speech popovers and the store button's sale flashing. init sizes the panel
 * to the screen and then calls the add*UI builders in a fixed order. Each builder creates its
 * buttons, overlays, resource displays and menus, positions them against the panel's Width and
 * Height, marks them hidden and registers them with addControl. Apart from the tutorial character,
 * nothing in this class makes a control visible again, so showing and hiding them is left to other
 * code through the internal fields. The tutorial methods share TutorialPosition and
 * customTutorialButtonText. The sale methods share saleActive and saleFlashingCounter:
 * setSaleActive arms the counter, and repeated updateSaleButton calls step through it.
 */
using System;
using System.Drawing;

using KingdomsUnity;
using Kingdoms;
using static Kingdoms.InterfaceMgr;

using UnityEngine;

using AssetLoading;

using CommonTypes;

using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents.InGameOverlays;

using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Messaging;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Other;

using KingdomsUnity.Interface.TouchUIComponents.HorizontalMenus;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;

namespace KingdomsUnity.Interface.Screens
{
    /// <summary>
    /// Each pixel figure in the layout code is multiplied by UIScale, so the recurring 430 *
    /// UIScale strip height comes to 860 pixels when UIScale is 2.
    /// </summary>
    public class TouchInterfacePanel : CustomSelfDrawPanel
    {

        /// <summary>
        /// When true, the nextState overload of showTutorialGuy attaches a skip handler instead of
        /// a continue handler. hideTutorialGuy sets it back to false, so it only lasts until the
        /// tutorial guy is dismissed.
        /// </summary>
        public bool customTutorialButtonText;

        /// <summary>
        /// Set by setSaleActive and never cleared in this class. While it is false,
        /// updateSaleButton returns at once and the store button keeps its normal look.
        /// </summary>
        private bool saleActive;
        /// <summary>
        /// Counts updateSaleButton steps since the sale was armed. Its parity picks the label
        /// shown, and once it passes 6 the flashing stops.
        /// </summary>
        private int saleFlashingCounter;

        //Generic
        internal CSDImage popupBgd = new CSDImage();
        /// <summary>
        /// Used by addLoginUI, which sizes it to its image size times UIScale and centres it near
        /// the top.
        /// </summary>
        internal CSDImage shkLogo = new CSDImage();
        /// <summary>
        /// Holds the tutorial character picture, a 256 * UIScale square. getTutorialPositioning
        /// shows it, hides it or moves it depending on TutorialPosition.
        /// </summary>
        internal CSDImage tutorialCharacter = new CSDImage();
        /// <summary>
        /// The two BOTTOM_ values show the full character in a lower corner. Each MINI_ value hides
        /// the character and anchors the popover to a point on the top or bottom edge of the
        /// screen.
        /// </summary>
        public enum TutorialGuyPosition
        {
            BOTTOM_LEFT,
            BOTTOM_RIGHT,
            MINI_AT_TOP,
            MINI_AT_BOTTOM,
            MINI_TOP_RIGHT,
            MINI_BOTTOM_RIGHT
        };
        /// <summary>
        /// Read by getTutorialPositioning each time a tutorial popover opens. hideTutorialGuy
        /// resets it to BOTTOM_LEFT, so a different position has to be set again before every
        /// showTutorialGuy call that needs it.
        /// </summary>
        public TutorialGuyPosition TutorialPosition;

        /// <summary>
        /// Hidden image, three minimum buttons wide, centred at the bottom of the screen. It is
        /// built in addInGameUI with the confirm-button style.
        /// </summary>
        internal CSDImage buttonAnchor = new CSDImage();

        /// <summary>
        /// These overlays are built in addInGameUI and addGlobalUI. Apart from the build-time
        /// overlay, which spans the whole panel, each one positions itself from its own size.
        /// </summary>
        internal VillageBuildTimeOverlay buildTimeOverlay;
        internal SelectedVillageOverlay selectedVillageOverlay;
        internal SelectCountyOverlay selectCountyOverlay;

        /// <summary>
        /// Every button in this group is made by addButton. Each one starts hidden and sits in a
        /// cell of the corner grid.
        /// </summary>
        internal TouchSmallButton languageButton;
        internal TouchSmallButton storeButton;
        internal TouchSmallButton cardsButton;
        internal TouchSmallButton adsButton;
        internal TouchSmallButton spinButton;
        internal TouchSmallButton veteranButton;
        internal TouchSmallButton questButton;
        internal TouchSmallButton advisorButton;
        internal TouchSmallButton menuButton;
        internal TouchSmallButton villageButton;
        internal TouchSmallButton townButton;
        internal TouchSmallButton castleButton;
        internal TouchSmallButton worldButton;
        internal TouchSmallButton hideUIButton;
        internal TouchSmallButton centerOnVillageButton;
        internal TouchSmallButton parishButton;
        internal TouchSmallButton deselectVassal;

        /// <summary>
        /// Menu fields below are created hidden in addGlobalUI, addWorldMapUI or addVillageUI.
        /// Full-height list menus get a width and Screen.height but no position. Tile menus are
        /// either bottom strips 430 * UIScale tall or positioned from their own height.
        /// </summary>
        internal DebugLoginMenu debugLoginMenu;
        internal DebugFTUEMenu debugFTUEMenu;
        internal SupportMenu supportMenu;
        internal SettingsListMenu settingsMenu;
        internal StoreTileMenu storeMenu;
        internal CardsTileMenu cardsMenu;
        internal ViewCardMenu viewCardMenu;
        internal MailboxesListMenu mailboxesMenu;
        internal DraftMailMenu draftMailMenu;
        internal AttacksListMenu attacksMenu;
        internal QuestListMenu questMenu;
        internal VillageList villageList;
        internal SearchUserList searchUserList;
        internal SearchTargetList searchTargetList;
        internal VassalList vassalList;
        internal LeaderboardMenu leaderboard;
        internal LeaderboardBestRankings leaderboardBestRankings;
        internal LeaderboardsTileMenu leaderboardOverview;
        internal PremiumControlsMenu premiumMenu;
        internal ConvertVillageTileMenu convertVillageMenu;
        internal TradeMenu tradeMenu;
        internal VillageOverviewTileMenu villageOverviewMenu;
        internal MapFilterListMenu mapFilterMenu;
        internal UserAchievements userAchievementsMenu;
        internal UserQuestsCompleted userQuestsCompleted;
        internal VeteranLevelTileMenu veteranLevelMenu;
        internal AvatarEditorMenu avatarMenu;
        internal AvatarColourMenu avatarColourMenu;
        internal MainMenu mainMenu;
        internal ReportsMenu reportsMenu;
        internal ReportsFilteringMenu reportsFilteringMenu;
        internal ReportsCapturingMenu reportsCapturingMenu;
        internal InvitesMenu invitesMenu;
        internal FactionListMenu factionInvitesMenu;
        internal SinglePackRevealPanel singlePackRevealPanel;
        internal AdvisorMenu advisorMenu;
        internal Store_MainMenu storeMenu_MainMenu;
        internal Store_BuyCrownsMenu storeMenu_BuyCrowns;
        internal Store_BuyPacksMenu storeMenu_BuyPacks;
        internal Store_OpenPacksMenu storeMenu_OpenPacks;
        internal Store_PremiumTokens storeMenu_PremiumTokens;
        internal Store_VeteranMenu storeMenu_VeteranLevels;
        internal Store_ViewPremiumOffer storeMenu_ViewPremiumOffer;
        internal MailboxMenu mailboxMenu;
        internal ViewThreadMenu viewThreadMenu;
        internal ManageMailUsersMenu manageMailUsersMenu;
        internal AttachmentsListMenu attachmentMenu;
        internal ContestMenu contestMenu;
        internal ContestHistoryMenu contestHistoryMenu;
        internal TouchMilestoneMenu milestonesMenu;
        internal ShieldEditorMenu shieldEditorMenu;
        internal SelectTradeTargetMenu selectTradeTargetMenu;
        internal ManageDiplomacyMenu manageDiplomacyMenu;
        internal FactionMembersMenu factionMembersMenu;
        internal FindRoyalTowersMenu findRoyalTowersMenu;

        /// <summary>
        /// Pixels kept clear at each side of screens with a notch; none on this screen.
        /// </summary>
        public static int Safe_xOffset = 0;

        /// <summary>
        /// researchButton is built in addGlobalUI. The other three are built in addWorldMapUI, in
        /// the bottom-right grid.
        /// </summary>
        internal TouchSmallButton researchButton;
        internal TouchSmallButton rankupButton;
        internal TouchSmallButton gloryButton;
        internal TouchSmallButton filterButton;

        /// <summary>
        /// All of these are built in addWorldMapUI. politicsMenu takes its width from maxMenuWidth,
        /// and the rest are bottom strips or positioned from their own height.
        /// </summary>
        internal PoliticsMenu politicsMenu;
        internal FactionsTileMenu factionsMenu;
        internal MembersTileMenu membersMenu;
        internal HouseApplicationMenu houseapplicationsMenu;
        internal HouseMembershipMenu houseMembershipMenu;
        internal ResearchTileMenu researchMenu;
        internal ResearchTreeMenu researchTreeMenu;
        internal RankupTileMenu rankupMenu;


        //Village UI
        internal TouchSmallButton happinessButton;
        /// <summary>
        /// Village and parish buttons built by addVillageUI, all in the bottom-right grid, where
        /// several of them share a cell.
        /// </summary>
        internal TouchSmallButton honourButton;
        internal TouchSmallButton banquetButton;
        internal TouchSmallButton buildButton;
        internal TouchSmallButton recruitButton;
        internal TouchSmallButton vassalButton;
        internal TouchSmallButton villageSettingsButton;
        internal TouchSmallButton taxButton;
        internal TouchSmallButton capitalResourcesButton;
        internal TouchSmallButton voteButton;
        internal TouchSmallButton parishWallButton;
        internal TouchSmallButton contactCapitalLeaderButton;
        internal TouchSmallButton sendProclamation;

        //village tilemenus
        internal VillagePlacementControls villagePlacementHighlight;

        /// <summary>
        /// Village and capital menus built by addVillageUI. Most are full-width strips 430 *
        /// UIScale tall pinned to the bottom of the screen.
        /// </summary>
        internal CapitalBuildTileMenu capitalBuildMenu;
        internal VillageBuildTileMenu villageBuildMenu;
        internal RecruitTileMenu recruitMenu;
        internal PopularityTileMenu popularityMenu;
        internal BanquetTileMenu banquetMenu;
        internal HonourTileMenu honourMenu;
        internal VillageSettingsMenu villageSettingsMenu;
        internal VotingListMenu votingMenu;
        internal DonationTileMenu donationMenu;
        internal ParishWallListMenu parishWallMenu;
        internal BuyVillageTileMenu buyVillageMenu;

        //Tactical Map UI
        internal TouchSmallButton toggleWalls;
        /// <summary>
        /// Castle-map buttons built by addCastleUI. Several share grid cells with each other and
        /// with the battle buttons.
        /// </summary>
        internal TouchSmallButton skipBattle;
        internal TouchSmallButton attackCastleButton;
        internal TouchSmallButton scoutCastleButton;
        internal TouchSmallButton editCastleButton;
        internal TouchSmallButton deleteButton;
        internal TouchSmallButton buildWallsButton;
        internal TouchSmallButton buildDefencesButton;
        internal TouchSmallButton pickTroopsButton;
        internal TouchSmallButton repairButton;
        internal TouchSmallButton underConstructionButton;
        internal TouchSmallButton commitBuildCommitButton;
        internal TouchSmallButton cancelBuildCommitButton;
        internal TouchSmallButton castlePresetButton;
        internal TouchSmallButton troopPresetButton;

        //Castle menus
        internal BuildingPlacementControls castlePlacementHighlight;

        /// <summary>
        /// Castle editing and troop placement menus built by addCastleUI. Most are bottom-aligned
        /// using their own constructed height.
        /// </summary>
        internal CastleBuildTileMenu castleBuildMenu;
        internal PaintCastleMenu paintMenu;
        internal PlaceCastleConstructionMenu placementMenu;
        internal DeleteCastleMenu deleteMenu;
        internal PlaceTroopsMenu placeTroopsMenu;
        internal PlaceOilPotsMenu oilPotsMenu;
        internal RegimentMenu regimentMenu;
        internal CastlePresetsMenu presetsMenu;
        //Battle
        internal TouchSmallButton pausebtn;
        /// <summary>
        /// Battle buttons, also built in addCastleUI. They reuse cells taken by castle buttons:
        /// pausebtn shares bottom-right (0,0), and changespeedbtn shares (0,1).
        /// </summary>
        internal TouchSmallButton changespeedbtn;
        internal TouchSmallButton hideBattleUIButton;

        //World menus
        internal TouchLoginBox loginBox;
        /// <summary>
        /// Both are built in addLoginUI. The world picker is a full-width strip 430 * UIScale tall
        /// at the bottom of the screen.
        /// </summary>
        internal PickWorldTileMenu pickWorldMenu;

        //login
        internal TouchSmallButton cancelLoginButton;


        /// <summary>
        /// Resource bars pinned to the top-right corner. villageResources, villageState and
        /// capitalResources are built in addVillageUI, the world pair in addWorldMapUI and
        /// castleResources in addCastleUI.
        /// </summary>
        internal TouchResourceDisplay villageResources;
        internal TouchResourceDisplay villageState;
        internal TouchResourceDisplay worldResources;
        internal TouchResourceDisplay worldShortcuts;
        internal TouchResourceDisplay castleResources;
        internal TouchResourceDisplay capitalResources;
        /// <summary>
        /// A wide round button stacked under the world shortcut bar, built in addWorldMapUI.
        /// </summary>
        internal CSDButton currentAgeIndicator;

        /// <summary>
        /// Creates no controls. Every button, menu and display field stays null until init runs, so
        /// methods such as setSaleActive and updateSaleButton need init first.
        /// </summary>
        public TouchInterfacePanel()
        {
        }

        /// <summary>
        /// Returns the width used by the wider list menus. It is capped at 900 * UIScale and also
        /// held at least two minimum button widths narrower than the screen.
        /// </summary>
        private int maxMenuWidth()
        {
            // For example, with UIScale 1 and 120-pixel buttons, a 1280-wide screen gives min(900,
            // 1040) = 900, while a 1000-wide screen gives min(900, 760) = 760.
            return Math.Min(900 * UIScale, Screen.width - minButtonSize.Width * 2);
        }

        /// <summary>
        /// Lays out the whole interface for the current screen size. Each field is reassigned to a
        /// fresh control on every call.
        /// </summary>
        public void init()
        {
			// This has to come before the builders, because they read Width, Height and Size to
			// centre and stretch controls. buildTimeOverlay and popupBgd, for example, copy Size
			// directly.
			Size = new System.Drawing.Size (Screen.width, Screen.height);

            clearControls();

            // Builders run in this order, and each one registers its controls with addControl as
            // it goes. Layout dependencies such as stacked resource bars stay inside a single
            // builder.
            addInGameUI();
            addGlobalUI();
            addLoginUI();
            addWorldMapUI();
            addVillageUI();
            addCastleUI();

            // The tutorial character is registered after everything the builders add. It starts
            // hidden in the bottom-left position that getTutorialPositioning uses for BOTTOM_LEFT.
            tutorialCharacter.Image = GFXLibrary.TutorialCharacter;
            tutorialCharacter.Size = new Size(256 * UIScale, 256 * UIScale);
            // The added border pushes the image partly below the screen. With UIScale 2, a
            // 1536-high screen and a border of 10, the top is at 1536 - 512 + 10 = 1034, and the
            // bottom ends 10 pixels past the edge.
            tutorialCharacter.Position = new Point(border, Screen.height - tutorialCharacter.Height + border);
            tutorialCharacter.Visible = false;

            addControl(tutorialCharacter);
        }

        /// <summary>
        /// Creates the build-time overlay and the confirm-style button anchor, both hidden.
        /// </summary>
        private void addInGameUI()
        {
            buildTimeOverlay = new VillageBuildTimeOverlay();
            // The overlay copies the panel's full size at the origin, which depends on init having
            // set Size first.
            buildTimeOverlay.Size = Size;
            buildTimeOverlay.Position = Point.Empty;
            buildTimeOverlay.Visible = false;
            addControl(buildTimeOverlay);

            buttonAnchor.Image = AssetLoader.styleManager.ButtonConfirm();
            // For example, 100 by 80 minimum buttons give a 300 by 80 anchor.
            buttonAnchor.Size = new Size(minButtonSize.Width * 3, minButtonSize.Height);
            addControl(buttonAnchor);
            // The anchor is centred horizontally and sits one border above the bottom. On a 1280
            // by 720 panel with the 300 by 80 anchor and a border of 10, it lands at (490, 630).
            buttonAnchor.Position = new Point(Width / 2 - buttonAnchor.Width / 2, Height - buttonAnchor.Height - border);
            buttonAnchor.Visible = false;
        }

        /// <summary>
        /// Shared factory for every small corner button: it builds the button with its icon and
        /// label, places it in the grid, hides it and registers it.
        /// </summary>
        private TouchSmallButton addButton(BaseImage icon, string label, Corner corner, int x, int y){
            TouchSmallButton ret = new TouchSmallButton(icon, label);
			// Grid cells are counted from the given corner. Buttons given the same corner, x and y
			// overlap exactly, so only one of them should be visible at a time.
			ret.Position = getSmallButtonGridPosition (corner, x, y);
			ret.Visible = false;
            addControl(ret);
            return ret;
        }

        /// <summary>
        /// Builds the logo, login box, world picker and cancel button, all hidden.
        /// </summary>
        private void addLoginUI()
        {
            //Add our login UI components

			shkLogo.Image = GFXLibrary.TouchLogo;
			shkLogo.Size =shkLogo.Image.Size * UIScale;
			// The logo is centred horizontally, then moved left by padding, and placed padding
			// below the top.
			shkLogo.Position = new Point (Width / 2 - shkLogo.Width / 2 - padding, padding);
            shkLogo.Visible = false;

            loginBox = new TouchLoginBox();
			// The login box is centred on the panel and then lowered by one minimum button height.
			loginBox.Position = new Point (Width / 2 - loginBox.Width / 2, Height / 2 - loginBox.Height / 2 + minButtonSize.Height);
            loginBox.Visible = false;
            addControl(loginBox);

			pickWorldMenu = new PickWorldTileMenu ();
			// The world picker spans the full width and is 430 * UIScale tall, placed so its
			// bottom edge meets the bottom of the screen.
			pickWorldMenu.Size = new Size(Screen.width, (430 * UIScale));
            pickWorldMenu.Position = new Point(0, Screen.height - 430 * UIScale);
            pickWorldMenu.Visible = false;
            addControl(pickWorldMenu);

            // Shares bottom-left (0,0) with castleButton, worldButton, deselectVassal and
            // cancelBuildCommitButton.
            cancelLoginButton = addButton(GFXLibrary.TouchCross, SK.Text("GENERIC_Cancel", "Cancel"), Corner.BOTTOMLEFT, 0 , 0);
        }

        /// <summary>
        /// Builds the castle editing, attack and battle controls and the castle resource bar, all
        /// hidden.
        /// </summary>
        private void addCastleUI()
        {
            castlePlacementHighlight = new BuildingPlacementControls();
            castlePlacementHighlight.Visible = false;
            addControl(castlePlacementHighlight);

            // Bottom-right (0,0) is shared by editCastleButton, scoutCastleButton,
            // buildWallsButton and pausebtn. Likewise (0,1) holds attackCastleButton, repairButton
            // and changespeedbtn, and (1,0) holds toggleWalls and buildDefencesButton.
            editCastleButton = addButton(GFXLibrary.TouchCardCategory_CastleConstruction,SK.Text("Touch_BtnModify", "Modify"), Corner.BOTTOMRIGHT, 0 , 0);
            attackCastleButton = addButton(GFXLibrary.tab_5_normal,SK.Text("GENERIC_Attack", "Attack"), Corner.BOTTOMRIGHT, 0 , 1);
            scoutCastleButton = addButton(GFXLibrary.tab_5_normal, SK.Text("GENERIC_Scout", "Scout"), Corner.BOTTOMRIGHT, 0, 0);
            toggleWalls = addButton(GFXLibrary.TouchRaiseWalls,SK.Text("Touch_BtnToggle", "Toggle"), Corner.BOTTOMRIGHT, 1 , 0);
            repairButton = addButton(GFXLibrary.TouchRaze,SK.Text("CastleMapPanel_Repair", "Repair"), Corner.BOTTOMRIGHT, 0 , 1);
            // This label starts as the literal "--hrs" text rather than a localized string. It
            // shares bottom-right (1,1) with skipBattle.
            underConstructionButton = addButton(GFXLibrary.TouchUnderConstruction, "--hrs", Corner.BOTTOMRIGHT, 1 , 1);
            buildWallsButton = addButton(GFXLibrary.TouchCastle_Walls,SK.Text("Touch_Walls", "Walls"), Corner.BOTTOMRIGHT, 0 , 0);
            buildDefencesButton = addButton(GFXLibrary.TouchCastle_Towers, SK.Text("Touch_BtnDefence", "Defence"), Corner.BOTTOMRIGHT, 1 , 0);
            pickTroopsButton = addButton(GFXLibrary.VillageTabBar_7_Normal,SK.Text("SelectArmyPanel_Army", "Army"), Corner.BOTTOMRIGHT, 2 , 0);
            deleteButton = addButton(GFXLibrary.TouchEraser,SK.Text("GENERIC_Delete", "Delete"), Corner.BOTTOMRIGHT, 3 , 0);
            commitBuildCommitButton = addButton(GFXLibrary.TouchTick,SK.Text("GENERIC_Save", "Save"), Corner.BOTTOMLEFT, 1 , 0);
        	// Only the save button gets the confirm colour. The revert button beside it keeps the
        	// default style.
        	commitBuildCommitButton.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
        	cancelBuildCommitButton = addButton(GFXLibrary.TouchCross,SK.Text("Touch_BtnRevert", "Revert"), Corner.BOTTOMLEFT, 0 , 0);
            pausebtn = addButton(GFXLibrary.TouchPause, SK.Text("CastleMapBattle_Pause", "Pause"), Corner.BOTTOMRIGHT, 0, 0);
            hideBattleUIButton = addButton(GFXLibrary.TouchPreview, SK.Text("TOUCH_Z_HideUI", "Hide UI"), Corner.BOTTOMLEFT, 1, 0);
            // The speed button's label starts as the literal "x1".
            changespeedbtn = addButton(GFXLibrary.TouchPlay, "x1", Corner.BOTTOMRIGHT, 0, 1);
            skipBattle = addButton(GFXLibrary.TouchButtonSquare,SK.Text("Touch_BtnSkip", "Skip"), Corner.BOTTOMRIGHT, 1 , 1);
            // The two preset buttons stack in the top-right corner, with troop presets at row 0
            // and castle presets at row 1.
            castlePresetButton = addButton(GFXLibrary.TouchCardCategory_CastleConstruction, SK.Text("GENERIC_Presets", "Presets"), Corner.TOPRIGHT, 0 , 1);
            troopPresetButton = addButton(GFXLibrary.VillageTabBar_7_Normal, SK.Text("GENERIC_Presets", "Presets"), Corner.TOPRIGHT, 0 , 0);

            deleteMenu = new DeleteCastleMenu();
            // Bottom-aligned using the Height the menu's constructor gave it. The same pattern is
            // used for placeTroopsMenu, oilPotsMenu and regimentMenu.
            deleteMenu.Position = new Point(0, Screen.height - deleteMenu.Height);
            addControl(deleteMenu);
            deleteMenu.Visible = false;

            placementMenu = new PlaceCastleConstructionMenu();
            // Its top edge sits exactly at the bottom of the screen, so at this position the menu
            // lies wholly below the visible area. The same holds for paintMenu.
            placementMenu.Position = new Point(0, Screen.height);
            addControl(placementMenu);
            placementMenu.Visible = false;

            // The paint menu receives whatever GameEngine.Instance.Castle holds when this builder
            // runs.
            paintMenu = new PaintCastleMenu(GameEngine.Instance.Castle);
            paintMenu.Position = new Point(0, Screen.height);
            addControl(paintMenu);
            paintMenu.Visible = false;

            castleBuildMenu = new CastleBuildTileMenu();
            // Full-width strip 430 * UIScale tall, pinned to the bottom. With UIScale 2 and a
            // 1536-high screen it spans y = 676 to 1536.
            castleBuildMenu.Size = new Size(Screen.width, 430 * UIScale);
            castleBuildMenu.Position = new Point(0, Screen.height - 430 * UIScale);
            addControl(castleBuildMenu);
            castleBuildMenu.Visible = false;

            placeTroopsMenu = new PlaceTroopsMenu();
            placeTroopsMenu.Position = new Point(0, Screen.height - placeTroopsMenu.Height);
            addControl(placeTroopsMenu);
            placeTroopsMenu.Visible = false;

            oilPotsMenu = new PlaceOilPotsMenu();
            oilPotsMenu.Position = new Point(0, Screen.height - oilPotsMenu.Height);
            addControl(oilPotsMenu);
            oilPotsMenu.Visible = false;

            regimentMenu = new RegimentMenu();
            regimentMenu.Position = new Point(0, Screen.height - regimentMenu.Height);
            addControl(regimentMenu);
            regimentMenu.Visible = false;

            presetsMenu = new CastlePresetsMenu();
            // Full screen height and 800 * UIScale wide. No position is set here.
            presetsMenu.Size = new Size(800 * UIScale, Screen.height);
            presetsMenu.Visible = false;
            addControl(presetsMenu);

            // The castle bar lists five resources in this order.
            castleResources = new TouchResourceDisplay(new GameResource[] { GameResource.CASTLE_ENCLOSED, GameResource.WOOD, GameResource.STONE, GameResource.IRON, GameResource.PITCH });
            // Adding border places the bar's right edge one border past the panel's right edge.
            // The village bars in addVillageUI subtract border instead.
            castleResources.X = Width - castleResources.Width + border;
            castleResources.Y = border;
            castleResources.Visible = false;
            // Called after X and Y are set, just as for every other resource bar.
            castleResources.ExtendOffScreen();
            addControl(castleResources);
        }

        /// <summary>
        /// Builds the controls shared by every view: overlays, the dimming background, the top-left
        /// and bottom-left buttons, and the mail, report, store, settings and profile menus.
        /// </summary>
        private void addGlobalUI()
        {
            selectedVillageOverlay = new SelectedVillageOverlay();
            // The overlay starts with empty names and in its lowered state before it is
            // positioned.
            selectedVillageOverlay.ResetName("", "");
            selectedVillageOverlay.SetPositionDown();
            // Centred horizontally and bottom-aligned using the overlay's own height.
            selectedVillageOverlay.Position = new Point(Width / 2 - selectedVillageOverlay.Width / 2, Screen.height - selectedVillageOverlay.Height);
            selectedVillageOverlay.Visible = false;
            addControl(selectedVillageOverlay);

            selectCountyOverlay = new SelectCountyOverlay();
			// The county overlay goes in the top-right corner, inset by padding on both sides.
			selectCountyOverlay.Position = new Point (Width - selectCountyOverlay.Width - padding, padding);
            selectCountyOverlay.Visible = false;
            addControl(selectCountyOverlay);

			// A dark tint covering the whole panel, built hidden.
			popupBgd.Image = AssetLoader.styleManager.DarkTint();
			popupBgd.Size = Size;
            popupBgd.Visible = false;
            addControl(popupBgd);

            // languageButton and menuButton both sit in top-left (0,0). storeButton at (1,0) is
            // the button that setSaleActive and updateSaleButton relabel.
            languageButton = addButton(GFXLibrary.flag_en, SK.Text("Touch_BtnLanguage", "Language"), Corner.TOPLEFT, 0, 0);
            menuButton = addButton(GFXLibrary.TouchMenu, SK.Text("Touch_BtnMenu", "Menu"), Corner.TOPLEFT, 0, 0);
            storeButton = addButton(GFXLibrary.TouchBasket, SK.Text("Touch_BtnStore", "Store"), Corner.TOPLEFT, 1, 0);
            questButton = addButton(GFXLibrary.tab_quest_normal, SK.Text("GENERIC_Quests", "Quests"), Corner.TOPLEFT, 0, 1);
            cardsButton = addButton(GFXLibrary.card_circles_card, SK.Text("GENERIC_Cards", "Cards"), Corner.TOPLEFT, 1, 1);
            researchButton = addButton(GFXLibrary.tab_3_normal, SK.Text("GENERIC_Research", "Research"), Corner.TOPLEFT, 0, 2);
            advisorButton = addButton(GFXLibrary.TouchAdvisors, SK.Text("Touch_BtnAdvisors", "Advisors"), Corner.TOPLEFT, 1, 2);
            spinButton = addButton(GFXLibrary.TouchWheelspin, SK.Text("GENERIC_Prizes", "Prizes"), Corner.TOPLEFT, 0, 3);
            veteranButton = addButton(GFXLibrary.TouchBasket, SK.Text("TOUCH_X_Free", "Free!"), Corner.TOPLEFT, 2, 0);
            // Bottom-left (0,0) is shared by castleButton and worldButton, and (0,1) by
            // parishButton and townButton.
            castleButton = addButton(GFXLibrary.VillageTabBar_2_Normal, SK.Text("Touch_Castle", "Castle"), Corner.BOTTOMLEFT, 0, 0);
            villageButton = addButton(GFXLibrary.tab_village_normal, SK.Text("GENERIC_Village", "Village"), Corner.BOTTOMLEFT, 1, 0);
            worldButton = addButton(GFXLibrary.tab_world_normal, SK.Text("Touch_BtnWorld", "World"), Corner.BOTTOMLEFT, 0, 0);
            parishButton = addButton(GFXLibrary.tab_capital_normal, SK.Text("GENERIC_Parish", "Parish"), Corner.BOTTOMLEFT, 0, 1);
            townButton = addButton(GFXLibrary.tab_capital_normal, SK.Text("Touch_TownBuildings", "Town"), Corner.BOTTOMLEFT, 0, 1);
            hideUIButton = addButton(GFXLibrary.TouchCross, SK.Text("TOUCH_Y_HidButtons", "Hide Buttons"), Corner.BOTTOMLEFT, 2, 0);
            hideUIButton.Visible = false;
            deselectVassal = addButton(GFXLibrary.TouchCross,SK.Text("Touch_BtnDeselect", "Deselect"), Corner.BOTTOMLEFT, 0 , 0);
            deselectVassal.Visible = false;

            // Mail, report, attack, quest, vassal and leaderboard lists use maxMenuWidth. Invites,
            // settings, support, debug and similar lists use a fixed 600 * UIScale. All of them
            // span Screen.height.
            mailboxesMenu = new MailboxesListMenu();
            mailboxesMenu.Size = new Size(maxMenuWidth(), Screen.height);
            mailboxesMenu.Visible = false;
            addControl(mailboxesMenu);

            draftMailMenu = new DraftMailMenu();
            draftMailMenu.Size = new Size(maxMenuWidth(), Screen.height);
            draftMailMenu.Visible = false;
            addControl(draftMailMenu);


            searchUserList = new SearchUserList();
            searchUserList.Size = new Size(600 * UIScale, Screen.height);
            searchUserList.Visible = false;
            addControl(searchUserList);

            searchTargetList = new SearchTargetList();
            searchTargetList.Size = new Size(600 * UIScale, Screen.height);
            searchTargetList.Visible = false;
            addControl(searchTargetList);

            mainMenu = new MainMenu();
            mainMenu.Size = new Size(600 * UIScale, Screen.height);
            mainMenu.Visible = false;
            addControl(mainMenu);

            reportsMenu = new ReportsMenu();
            reportsMenu.Size = new Size(maxMenuWidth(), Screen.height);
            reportsMenu.Visible = false;
            addControl(reportsMenu);

            reportsFilteringMenu = new ReportsFilteringMenu();
            reportsFilteringMenu.Size = new Size(maxMenuWidth(), Screen.height);
            reportsFilteringMenu.Visible = false;
            addControl(reportsFilteringMenu);

            reportsCapturingMenu = new ReportsCapturingMenu();
            reportsCapturingMenu.Size = new Size(maxMenuWidth(), Screen.height);
            reportsCapturingMenu.Visible = false;
            addControl(reportsCapturingMenu);

            attacksMenu = new AttacksListMenu();
            attacksMenu.Size = new Size(maxMenuWidth(), Screen.height);
            attacksMenu.Visible = false;
            addControl(attacksMenu);

            invitesMenu = new InvitesMenu();
            invitesMenu.Size = new Size(600 * UIScale, Screen.height);
            invitesMenu.Visible = false;
            addControl(invitesMenu);

            factionInvitesMenu = new FactionListMenu();
            factionInvitesMenu.Size = new Size(600 * UIScale, Screen.height);
            factionInvitesMenu.Visible = false;
            addControl(factionInvitesMenu);

            cardsMenu = new CardsTileMenu();
            // Bottom-aligned using the cards menu's own constructed height.
            cardsMenu.Position = new Point(0, Screen.height - cardsMenu.Height);
            cardsMenu.Visible = false;
            addControl(cardsMenu);

            viewCardMenu = new ViewCardMenu();
            // This uses cardsMenu's height, not its own, so cardsMenu has to be built first, and
            // the card viewer's top lines up with the cards menu's top.
            viewCardMenu.Position = new Point(0, Screen.height - cardsMenu.Height);
            viewCardMenu.Visible = false;
            addControl(viewCardMenu);

            storeMenu = new StoreTileMenu();
            storeMenu.Position = new Point(0, Screen.height - storeMenu.Height);
            storeMenu.Visible = false;
            addControl(storeMenu);

            advisorMenu = new AdvisorMenu();
            advisorMenu.Position = new Point(0, Screen.height - advisorMenu.Height);
            advisorMenu.Visible = false;
            addControl(advisorMenu);

            settingsMenu = new SettingsListMenu();
            settingsMenu.Size = new Size(600 * UIScale, Screen.height);
            settingsMenu.Visible = false;
            addControl(settingsMenu);

            supportMenu = new SupportMenu();
            supportMenu.Size = new Size(600 * UIScale, Screen.height);
            supportMenu.Visible = false;
            addControl(supportMenu);

            debugLoginMenu = new DebugLoginMenu();
            debugLoginMenu.Size = new Size(600 * UIScale, Screen.height);
            debugLoginMenu.Visible = false;
            addControl(debugLoginMenu);

            debugFTUEMenu = new DebugFTUEMenu();
            debugFTUEMenu.Size = new Size(600 * UIScale, Screen.height);
            debugFTUEMenu.Visible = false;
            addControl(debugFTUEMenu);

            // A full-screen panel with no explicit position.
            singlePackRevealPanel = new SinglePackRevealPanel();
            singlePackRevealPanel.Size = new Size(Screen.width, Screen.height);
            singlePackRevealPanel.Visible = false;
            addControl(singlePackRevealPanel);

            avatarMenu = new AvatarEditorMenu();
            avatarMenu.Position = new Point(0, Screen.height - avatarMenu.Height);
            avatarMenu.Visible = false;
            addControl(avatarMenu);

            avatarColourMenu = new AvatarColourMenu();
            avatarColourMenu.Position = new Point(0, Screen.height - avatarColourMenu.Height);
            avatarColourMenu.Visible = false;
            addControl(avatarColourMenu);

            premiumMenu = new PremiumControlsMenu();
            premiumMenu.Position = new Point(0, Screen.height - premiumMenu.Height);
            premiumMenu.Visible = false;
            addControl(premiumMenu);

            // Gets InterfaceMgr.Instance.OwnSelectedVillage as it stands at the moment addGlobalUI
            // runs.
            convertVillageMenu = new ConvertVillageTileMenu(InterfaceMgr.Instance.OwnSelectedVillage);
            convertVillageMenu.Size = new Size(Screen.width, 430 * UIScale);
            convertVillageMenu.Visible = false;
            addControl(convertVillageMenu);

            userAchievementsMenu = new UserAchievements();
            userAchievementsMenu.Size = new Size(Screen.width, 430 * UIScale);
            userAchievementsMenu.Visible = false;
            addControl(userAchievementsMenu);

            userQuestsCompleted = new UserQuestsCompleted();
            userQuestsCompleted.Size = new Size(600 * UIScale, Screen.height);
            userQuestsCompleted.Visible = false;
            addControl(userQuestsCompleted);

            // The width is passed to the constructor instead of being set through Size.
            // mailboxMenu, contestMenu and shieldEditorMenu work the same way.
            tradeMenu = new TradeMenu(maxMenuWidth());
            tradeMenu.Visible = false;
            addControl(tradeMenu);

            villageOverviewMenu = new VillageOverviewTileMenu();
            // Fixed at 950 * UIScale. Unlike maxMenuWidth, this is not capped by the screen width.
            villageOverviewMenu.Size = new Size(950 * UIScale, Screen.height);
            villageOverviewMenu.Visible = false;
            addControl(villageOverviewMenu);

            mapFilterMenu = new MapFilterListMenu();
            mapFilterMenu.Size = new Size(600 * UIScale, Screen.height);
            mapFilterMenu.Visible = false;
            addControl(mapFilterMenu);

            // The store sub-menus get no size or position here and keep whatever their
            // constructors set.
            storeMenu_MainMenu = new Store_MainMenu();
            storeMenu_MainMenu.Visible = false;
            addControl(storeMenu_MainMenu);

            storeMenu_BuyCrowns = new Store_BuyCrownsMenu();
            storeMenu_BuyCrowns.Visible = false;
            addControl(storeMenu_BuyCrowns);

            storeMenu_BuyPacks = new Store_BuyPacksMenu();
            storeMenu_BuyPacks.Visible = false;
            addControl(storeMenu_BuyPacks);

            storeMenu_OpenPacks = new Store_OpenPacksMenu();
            storeMenu_OpenPacks.Visible = false;
            addControl(storeMenu_OpenPacks);

            storeMenu_PremiumTokens = new Store_PremiumTokens();
            storeMenu_PremiumTokens.Visible = false;
            addControl(storeMenu_PremiumTokens);

            storeMenu_VeteranLevels = new Store_VeteranMenu();
            storeMenu_VeteranLevels.Visible = false;
            addControl(storeMenu_VeteranLevels);

            storeMenu_ViewPremiumOffer = new Store_ViewPremiumOffer();
            storeMenu_ViewPremiumOffer.Visible = false;
            addControl(storeMenu_ViewPremiumOffer);

            mailboxMenu = new MailboxMenu(maxMenuWidth());
            mailboxMenu.Visible = false;
            addControl(mailboxMenu);

            viewThreadMenu = new ViewThreadMenu();
            viewThreadMenu.Size = new Size(maxMenuWidth(), Screen.height);
            viewThreadMenu.Visible = false;
            addControl(viewThreadMenu);

            manageMailUsersMenu = new ManageMailUsersMenu();
            manageMailUsersMenu.Size = new Size(maxMenuWidth(), Screen.height);
            manageMailUsersMenu.Visible = false;
            addControl(manageMailUsersMenu);

            attachmentMenu = new AttachmentsListMenu();
            attachmentMenu.Size = new Size(600 * UIScale, Screen.height);
            attachmentMenu.Visible = false;
            addControl(attachmentMenu);

            contestMenu = new ContestMenu(maxMenuWidth());
            contestMenu.Visible = false;
            addControl(contestMenu);

            contestHistoryMenu = new ContestHistoryMenu();
            contestHistoryMenu.Size = new Size(600 * UIScale, Screen.height);
            contestHistoryMenu.Visible = false;
            addControl(contestHistoryMenu);

            shieldEditorMenu = new ShieldEditorMenu(maxMenuWidth());
            shieldEditorMenu.Visible = false;
            addControl(shieldEditorMenu);

            milestonesMenu = new TouchMilestoneMenu();
            milestonesMenu.Size = new Size(600 * UIScale, Screen.height);
            milestonesMenu.Visible = false;
            addControl(milestonesMenu);
        }

        /// <summary>
        /// Builds the world-map buttons, the resource and shortcut bars, the age indicator and the
        /// politics, faction, research, leaderboard and trade menus, all hidden.
        /// </summary>
        private void addWorldMapUI()
        {
            // Bottom-right grid: rank (0,0), politics (1,0), home (0,1) and filters (0,2). These
            // cells are shared with village and castle buttons.
            rankupButton = addButton(GFXLibrary.tab_4_normal,SK.Text("UserInfoScreen_Rank", "Rank"), Corner.BOTTOMRIGHT, 0 , 0);
            gloryButton = addButton(GFXLibrary.TouchDiplomacy,SK.Text("Touch_Politics", "Politics"), Corner.BOTTOMRIGHT, 1 , 0);
            centerOnVillageButton = addButton(GFXLibrary.TouchMapTarget,SK.Text("Touch_BtnHome", "Home"), Corner.BOTTOMRIGHT, 0 , 1);
            filterButton = addButton(GFXLibrary.TouchFilter,SK.Text("TOUCH_Y_Filters", "Filters"), Corner.BOTTOMRIGHT, 0 , 2);

            // The world bar shows gold, honour and faith points, then the idle scout, troop,
            // merchant and monk counts.
            worldResources = new TouchResourceDisplay(new GameResource[]{GameResource.GOLD, GameResource.HONOUR,GameResource.FAITHPOINTS,GameResource.IDLE_SCOUTS, GameResource.IDLE_TROOPS, GameResource.IDLE_MERCHANTS, GameResource.IDLE_MONKS});
            worldResources.X = Width - worldResources.Width + border;
            worldResources.Y = border;
            worldResources.Visible = false;
            worldResources.ExtendOffScreen();
            addControl(worldResources);

            worldShortcuts = new TouchResourceDisplay(new GameResource[]{GameResource.ATTACKS,GameResource.REPORTS,GameResource.MAIL});
            worldShortcuts.X = Width - worldShortcuts.Width + border;
            // Stacked one border below the world resource bar, so worldResources must be
            // positioned first.
            worldShortcuts.Y = worldResources.Rectangle.Bottom + border;
            worldShortcuts.Visible = false;
            worldShortcuts.ExtendOffScreen();
            addControl(worldShortcuts);

            currentAgeIndicator = new CSDButton();
            // Width is one and a half minimum buttons, truncated to an int. A 100-pixel button
            // gives 150.
            currentAgeIndicator.SetAsWideCircle((int)(minButtonSize.Width * 1.5f));
            // Stacked one border below the shortcut bar and pushed border past the right edge,
            // like the bars above it. It is drawn at 80% opacity.
            currentAgeIndicator.Position = new Point(Width - currentAgeIndicator.Width + border, worldShortcuts.Rectangle.Bottom + border) ;
            currentAgeIndicator.Alpha = 0.8f;
            currentAgeIndicator.Visible = false;
            addControl(currentAgeIndicator);

			politicsMenu = new PoliticsMenu(maxMenuWidth());
            politicsMenu.Visible = false;
            addControl(politicsMenu);

			// Faction, member and house menus are full-width strips 430 * UIScale tall, placed so
			// their bottom edge meets the bottom of the screen.
			factionsMenu = new FactionsTileMenu();
			factionsMenu.Size = new Size(Screen.width, 430 * UIScale);
			factionsMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            factionsMenu.Visible = false;
            addControl(factionsMenu);

			membersMenu = new MembersTileMenu();
			membersMenu.Size = new Size(Screen.width, 430 * UIScale);
			membersMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            membersMenu.Visible = false;
            addControl(membersMenu);

			houseapplicationsMenu = new HouseApplicationMenu();
			houseapplicationsMenu.Size = new Size(Screen.width, 430 * UIScale);
			houseapplicationsMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            houseapplicationsMenu.Visible = false;
            addControl(houseapplicationsMenu);

			houseMembershipMenu = new HouseMembershipMenu();
			houseMembershipMenu.Size = new Size(Screen.width, 430 * UIScale);
			houseMembershipMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            houseMembershipMenu.Visible = false;
            addControl(houseMembershipMenu);

            researchMenu = new ResearchTileMenu();
            // The research menus are bottom-aligned using their own constructed heights.
            researchMenu.Position = new Point(0, Screen.height - researchMenu.Height);
            researchMenu.Visible = false;
            addControl(researchMenu);

            researchTreeMenu = new ResearchTreeMenu();
            researchTreeMenu.Position = new Point(0, Screen.height - researchTreeMenu.Height);
            researchTreeMenu.Visible = false;
            addControl(researchTreeMenu);

            questMenu = new QuestListMenu();
            questMenu.Size = new Size(maxMenuWidth(), Screen.height);
            questMenu.Visible = false;
            addControl(questMenu);

            villageList = new VillageList();
            villageList.Size = new Size(600 * UIScale, Screen.height);
            villageList.Visible = false;
            addControl(villageList);

            vassalList = new VassalList();
            vassalList.Size = new Size(maxMenuWidth(), Screen.height);
            vassalList.Visible = false;
            addControl(vassalList);

            leaderboard = new LeaderboardMenu();
            leaderboard.Size = new Size(maxMenuWidth(), Screen.height);
            leaderboard.Visible = false;
            addControl(leaderboard);

            leaderboardBestRankings = new LeaderboardBestRankings();
            leaderboardBestRankings.Size = new Size(maxMenuWidth(), Screen.height);
            leaderboardBestRankings.Visible = false;
            addControl(leaderboardBestRankings);

            leaderboardOverview = new LeaderboardsTileMenu();
            leaderboardOverview.Size = new Size(Screen.width, 430 * UIScale);
			leaderboardOverview.Position = new Point(0, Screen.height - (430 * UIScale));
            leaderboardOverview.Visible = false;
            addControl(leaderboardOverview);

            veteranLevelMenu = new VeteranLevelTileMenu();
            veteranLevelMenu.Size = new Size(Screen.width, 430 * UIScale);
			veteranLevelMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            veteranLevelMenu.Visible = false;
            addControl(veteranLevelMenu);

            rankupMenu = new RankupTileMenu();
            rankupMenu.Size = new Size(Screen.width, 430 * UIScale);
			rankupMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            rankupMenu.Visible = false;
            addControl(rankupMenu);

			buyVillageMenu = new BuyVillageTileMenu();
			buyVillageMenu.Size = new Size(Screen.width, 430 * UIScale);
			// Uses the Height just set to 430 * UIScale, which gives the same result as the other
			// strips.
			buyVillageMenu.Position = new Point(0, Screen.height - buyVillageMenu.Height);
			buyVillageMenu.Visible = false;
			addControl(buyVillageMenu);

            // selectTradeTargetMenu and findRoyalTowersMenu receive a fixed 600 * UIScale width in
            // their constructors.
            selectTradeTargetMenu = new SelectTradeTargetMenu(600 * UIScale);
            selectTradeTargetMenu.Visible = false;
            addControl(selectTradeTargetMenu);

            manageDiplomacyMenu = new ManageDiplomacyMenu();
            manageDiplomacyMenu.Size = new Size(600 * UIScale, Screen.height);
            manageDiplomacyMenu.Visible = false;
            addControl(manageDiplomacyMenu);

            factionMembersMenu = new FactionMembersMenu();
            factionMembersMenu.Size = new Size(Screen.width, 430 * UIScale);
            factionMembersMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            factionMembersMenu.Visible = false;
            addControl(factionMembersMenu);

            findRoyalTowersMenu = new FindRoyalTowersMenu(600 * UIScale);
            findRoyalTowersMenu.Visible = false;
            addControl(findRoyalTowersMenu);
        }

        /// <summary>
        /// Builds the village and parish buttons, the placement highlight, three resource bars and
        /// the village tile menus, all hidden.
        /// </summary>
        private void addVillageUI()
        {
            // Bottom-right cells shared here are (0,1) for popularity and vote, (1,1) for honour,
            // banquet and tax, (1,2) for vassal, steward and proclamation, and (0,2) for settings
            // and resources.
            buildButton = addButton(GFXLibrary.TouchUnderConstruction,SK.Text("Touch_Build", "Build"), Corner.BOTTOMRIGHT, 0 , 0);
            recruitButton = addButton(GFXLibrary.VillageTabBar_7_Normal,SK.Text("SelectArmyPanel_Army", "Army"), Corner.BOTTOMRIGHT, 1 , 0);
            happinessButton = addButton(GFXLibrary.TouchHappyPop, SK.Text("TOOLTIPS_VO_POPULARITY", "Popularity"), Corner.BOTTOMRIGHT, 0, 1);
            honourButton = addButton(GFXLibrary.HonourMultiplier, SK.Text("GENERIC_Honour", "Honour"), Corner.BOTTOMRIGHT, 1, 1);
            banquetButton = addButton(GFXLibrary.VillageTabBar_8_Normal, SK.Text("Touch_Banquet", "Banquet"), Corner.BOTTOMRIGHT, 1, 1);
            vassalButton = addButton(GFXLibrary.TouchVassal,SK.Text("GENERIC_Vassal", "Vassal"), Corner.BOTTOMRIGHT, 1 , 2);
            villageSettingsButton = addButton(GFXLibrary.TouchMore,SK.Text("MENU_Settings", "Settings"), Corner.BOTTOMRIGHT, 0 , 2);
            voteButton = addButton(GFXLibrary.VoteIcon,SK.Text("GENERIC_Vote", "Vote"), Corner.BOTTOMRIGHT, 0 , 1);
            taxButton = addButton(GFXLibrary.TouchCardCategory_RecruitCost,SK.Text("Touch_BtnTax", "Tax"), Corner.BOTTOMRIGHT, 1 , 1);
            capitalResourcesButton = addButton(GFXLibrary.TouchCardCategory_Resources,SK.Text("GENERIC_Resources", "Resources"), Corner.BOTTOMRIGHT, 0 , 2);
            contactCapitalLeaderButton = addButton(GFXLibrary.TouchMailIcon, SK.Text("TOUCH_Z_ContactSteward", "Steward"), Corner.BOTTOMRIGHT, 1, 2);
            sendProclamation = addButton(GFXLibrary.TouchMailIcon, SK.Text("TOUCH_Z_SendProclamation", "Proclamation"), Corner.BOTTOMRIGHT, 1, 2);
            parishWallButton = addButton(GFXLibrary.mrhp_reports, SK.Text("Touch_ParishWall", "Wall"), Corner.BOTTOMRIGHT, 0 , 3);
            parishWallButton = addButton(GFXLibrary.mrhp_reports, SK.Text("TOUCH_Z_Activity", "Activity"), Corner.BOTTOMRIGHT, 2 , 0);

            villagePlacementHighlight = new VillagePlacementControls();
            villagePlacementHighlight.Visible = false;
            addControl(villagePlacementHighlight);

            // The village bar shows wood, stone, total food and ale.
            villageResources = new TouchResourceDisplay(new GameResource[] { GameResource.WOOD, GameResource.STONE, GameResource.TOTAL_FOOD, GameResource.ALE });
            // Inset one border from the right edge, where the castle and world bars sit one border
            // beyond it.
            villageResources.X = Width - villageResources.Width  - border;
            villageResources.Y = border;
            villageResources.Visible = false;
            villageResources.ExtendOffScreen();
            addControl(villageResources);

            villageState = new TouchResourceDisplay(new GameResource[] { GameResource.POPULARITY, GameResource.TOTAL_VILLAGERS });
            villageState.X = Width - villageState.Width - border;
            // Stacked one border below villageResources, which therefore has to be placed first.
            villageState.Y = villageResources.Rectangle.Bottom + border;
            villageState.Visible = false;
            villageState.ExtendOffScreen();
            addControl(villageState);

            // Placed at the same top-right spot as villageResources, so only one of the two should
            // be visible at a time.
            capitalResources = new TouchResourceDisplay(new GameResource[] { GameResource.WOOD, GameResource.STONE, GameResource.GOLD, GameResource.FLAGS });
            capitalResources.X = Width - capitalResources.Width - border;
            capitalResources.Y = border;
            capitalResources.Visible = false;
            capitalResources.ExtendOffScreen();
            addControl(capitalResources);

            villageBuildMenu = new VillageBuildTileMenu();
            // The village build, capital build, recruit, popularity, banquet, honour and donation
            // menus are all full-width strips 430 * UIScale tall pinned to the bottom.
            villageBuildMenu.Size = new Size(Screen.width, 430 * UIScale);
            villageBuildMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            villageBuildMenu.Visible = false;
            addControl(villageBuildMenu);

            capitalBuildMenu = new CapitalBuildTileMenu();
            capitalBuildMenu.Size = new Size(Screen.width, 430 * UIScale);
            capitalBuildMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            capitalBuildMenu.Visible = false;
            addControl(capitalBuildMenu);

            recruitMenu = new RecruitTileMenu();
            recruitMenu.Size = new Size(Screen.width, 430 * UIScale);
            recruitMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            recruitMenu.Visible = false;
            addControl(recruitMenu);

            popularityMenu = new PopularityTileMenu();
            popularityMenu.Size = new Size(Screen.width, 430 * UIScale);
            popularityMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            popularityMenu.Visible = false;
            addControl(popularityMenu);

            banquetMenu = new BanquetTileMenu();
            banquetMenu.Size = new Size(Screen.width, 430 * UIScale);
            banquetMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            banquetMenu.Visible = false;
            addControl(banquetMenu);

            honourMenu = new HonourTileMenu();
            honourMenu.Size = new Size(Screen.width, 430 * UIScale);
            honourMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            honourMenu.Visible = false;
            addControl(honourMenu);

            votingMenu = new VotingListMenu();
            votingMenu.Size = new Size(600 * UIScale, Screen.height);
            votingMenu.Visible = false;
            addControl(votingMenu);

            donationMenu = new DonationTileMenu();
            donationMenu.Size = new Size(Screen.width, 430 * UIScale);
            donationMenu.Position = new Point(0, Screen.height - (430 * UIScale));
            donationMenu.Visible = false;
            addControl(donationMenu);

            parishWallMenu = new ParishWallListMenu();
            // The parish wall list is 800 * UIScale wide and full height, like the castle presets
            // menu.
            parishWallMenu.Size = new Size(800 * UIScale, Screen.height);
            parishWallMenu.Visible = false;
            addControl(parishWallMenu);

            villageSettingsMenu = new VillageSettingsMenu();
            villageSettingsMenu.Size = new Size(600 * UIScale, Screen.height);
            villageSettingsMenu.Visible = false;
            addControl(villageSettingsMenu);
        }

        /// <summary>
        /// Restores the default tutorial state: continue wording, bottom-left placement, hidden
        /// character, and the current popover closed through InterfaceMgr.
        /// </summary>
        public void hideTutorialGuy()
        {
            customTutorialButtonText = false;
            TutorialPosition = TutorialGuyPosition.BOTTOM_LEFT;
            tutorialCharacter.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }

        /// <summary>
        /// Places or hides the tutorial character for the current TutorialPosition and returns the
        /// rectangle the speech popover anchors to. As a side effect, it changes
        /// tutorialCharacter's visibility.
        /// </summary>
        private Rectangle getTutorialPositioning()
        {
            // Every enum value is handled below, so Empty is returned only if TutorialPosition
            // holds a value outside the enum.
            Rectangle anchor = Rectangle.Empty;

            switch (TutorialPosition)
            {
                case TutorialGuyPosition.BOTTOM_LEFT:
                    tutorialCharacter.Visible = true;
                    tutorialCharacter.Position = new Point(border, Screen.height - tutorialCharacter.Height + border);
                    // The anchor is one minimum button in size, with its left edge at the
                    // character's horizontal centre and its top padding below the character's top.
                    // With UIScale 2 and a border of 10, the character's left is 10, so the anchor
                    // starts at x = 10 + 256 = 266.
                    anchor = new Rectangle(tutorialCharacter.Rectangle.Left + tutorialCharacter.Width / 2, tutorialCharacter.Rectangle.Top + padding, minButtonSize.Width, minButtonSize.Height);
                    break;
                case TutorialGuyPosition.BOTTOM_RIGHT:
                    tutorialCharacter.Visible = true;
                    // Mirrors BOTTOM_LEFT against the right edge, inset by border, at the same
                    // partly off-screen height.
                    tutorialCharacter.Position = new Point(Screen.width - tutorialCharacter.Width - border, Screen.height - tutorialCharacter.Height + border);
                    anchor = new Rectangle(tutorialCharacter.Rectangle.Left + tutorialCharacter.Width / 2, tutorialCharacter.Rectangle.Top + padding, minButtonSize.Width, minButtonSize.Height);
                    break;
                case TutorialGuyPosition.MINI_AT_TOP:
                    tutorialCharacter.Visible = false;
                    // Mini positions anchor to a zero-size point on the screen edge, with no
                    // character shown.
                    anchor = new Rectangle(Width / 2, 0, 0, 0);
                    break;
                case TutorialGuyPosition.MINI_AT_BOTTOM:
                    tutorialCharacter.Visible = false;
                    anchor = new Rectangle(Width / 2, Height, 0, 0);
                    break;
                case TutorialGuyPosition.MINI_TOP_RIGHT:
                    tutorialCharacter.Visible = false;
                    // For example, a 2048-wide panel with UIScale 2 anchors at x = 2048 - 300 =
                    // 1748 on the top edge.
                    anchor = new Rectangle(Width - 150 * UIScale, 0, 0, 0);
                    break;
                case TutorialGuyPosition.MINI_BOTTOM_RIGHT:
                    tutorialCharacter.Visible = false;
                    anchor = new Rectangle(Width - 150 * UIScale, Height, 0, 0);
                    break;
            }

            return anchor;
        }

        /// <summary>
        /// Opens a tutorial speech popover. When nextState is given, tapping moves to that screen
        /// state, using skip wording if customTutorialButtonText is set and continue wording
        /// otherwise.
        /// </summary>
        public void showTutorialGuy(string text, ScreenState nextState = null)
        {
            Rectangle anchor = getTutorialPositioning();
            // Passes false for the flag that showTutorialGuyClosable passes as true.
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor, false);
            // The layout is told whether a tap target exists. With a null nextState, no tap
            // handler is attached at all.
            TutorialDialoguePopoverLayout layout = new TutorialDialoguePopoverLayout(text, nextState != null);
            popover.AttachLayout(layout);

            if (nextState != null)
            {
                if (customTutorialButtonText)
                    layout.SetSkipOnTap(nextState);
                else
                    layout.SetContinueOnTap(nextState);
            }
        }

        /// <summary>
        /// Works like the nextState overload, but a tap invokes the given click delegate.
        /// </summary>
        public void showTutorialGuy(string text, CSDControl.CSD_ClickDelegate callback)
        {
            Rectangle anchor = getTutorialPositioning();
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor, false);
            TutorialDialoguePopoverLayout layout = new TutorialDialoguePopoverLayout(text, callback != null);
            popover.AttachLayout(layout);
            // Always uses continue wording, whatever customTutorialButtonText says, and is called
            // even when callback is null.
            layout.SetContinueOnTap(callback);
        }

        /// <summary>
        /// Opens a popover with the flag set to true and no follow-on state. Tapping runs
        /// hideTutorialGuy, which also resets TutorialPosition and customTutorialButtonText.
        /// </summary>
        public void showTutorialGuyClosable(string text)
        {
            Rectangle anchor = getTutorialPositioning();
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(anchor, true);
            TutorialDialoguePopoverLayout layout = new TutorialDialoguePopoverLayout(text, false);
            popover.AttachLayout(layout);
            layout.SetCloseOnTap(hideTutorialGuy);
        }

        /// <summary>
        /// Refreshes a resource bar and puts it back against the right edge.
        /// </summary>
        public void updateResourceDisplay(TouchResourceDisplay display)
        {
            display.ShowResources();
            // X is computed after ShowResources so it uses the width the bar has after the
            // refresh. The inset here is 5 * UIScale rather than the border used when the bar was
            // built.
            display.X = Width - display.Width - 5 * UIScale;
            display.ExtendOffScreen();
        }

        /// <summary>
        /// Arms the store button's sale flashing, or jumps a flash that is already running near its
        /// end.
        /// </summary>
        public void setSaleActive()
        {
            // If the flash has already started, the counter jumps to 6 and the button shows the
            // sale look at once. The next updateSaleButton then moves the counter to 7, shows the
            // sale label again, and stops.
            if (saleActive && saleFlashingCounter > 0)
            {
                saleFlashingCounter = 6;
                storeButton.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), ARGBColors.OrangeRed);
                storeButton.addLabel(SK.Text("Touch_BtnSale", "Sale!"));
                return;
            }

            // On the first call, or any call before a step has run, the counter goes back to 0.
            // Nothing changes on screen until updateSaleButton runs.
            saleActive = true;
            saleFlashingCounter = 0;
        }

        /// <summary>
        /// Advances the sale flash by one step per call, switching the store button between its
        /// sale and normal looks.
        /// </summary>
        public void updateSaleButton()
        {
            // Once the counter passes 6, later calls do nothing and the button keeps its last
            // look.
            if (!saleActive || saleFlashingCounter > 6)
                return;

            saleFlashingCounter++;

            // Starting from 0, calls 1 to 7 give counts 1, 2, ..., 7. Odd counts show "Sale!" in
            // orange-red and even counts show "Store", so the sale look appears four times and
            // also ends the sequence at count 7.
            if (saleFlashingCounter % 2 == 0)
            {
                storeButton.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), AssetLoader.styleManager.DarkTextColor());
                storeButton.addLabel(SK.Text("Touch_BtnStore", "Store"));
            }
            else
            {
                storeButton.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), ARGBColors.OrangeRed);
                storeButton.addLabel(SK.Text("Touch_BtnSale", "Sale!"));
            }
        }
    }
}
