/*
 * Runs the world-map screen state of the touch interface. EnterState shows the world controls and
 * attaches their click handlers, ExitState hides them and clears every handler it set, and
 * PerTickUpdate runs each tick while the state is active. On each tick it refreshes the resource
 * displays and flashes the rank-up button once the current honour reaches the next target. It also
 * switches the selected-village overlay between the world name and the selected village, depending
 * on map zoom. Button handlers move to other screen states, either through ChangeState or through
 * ChangeStateReversible.
 */
using System;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_WorldNormal : ScreenState_Global
    {
        private CSDExtendingPanel newAchievementPopup = null;
        private bool isWaitingAchievementPopup = false;
        private System.Diagnostics.Stopwatch popupStopwatch = new System.Diagnostics.Stopwatch();
        private const float NEW_ACHIEVEMENT_TIME = 3f;

        /// <summary>
        /// Rank indices into the ranks_HonourPerLevel table. PerTickUpdate replaces the table's
        /// honour target for these two ranks.
        /// </summary>
        private const int RANK_KING = 21;
        private const int RANK_CROWN_PRINCE = 22;
        /// <summary>
        /// At King rank, sub-levels from this value upward use the fixed target
        /// KING_SUBLEVEL_HONOUR_TARGET instead of the table entry.
        /// </summary>
        private const int KING_SUBLEVEL_LIMIT = 24;
        private const int KING_SUBLEVEL_HONOUR_TARGET = 10000000;
        /// <summary>
        /// In PerTickUpdate, a world zoom at or below this value counts as the whole-world view, so
        /// the overlay shows the world name rather than a village.
        /// </summary>
        private const double COMPONENT_MAP_DISPLAY_ZOOM = 6.0;
        /// <summary>
        /// Value of LocalWorldData.Alternate_Ruleset that picks the domination age image. It is
        /// checked before any of the age flags.
        /// </summary>
        private const int DOMINATION_RULESET = 1;

        private const int ACHIEVEMENT_LEVEL_BITMASK = 0x70000000;
        private const int ACHIEVEMENT_LEVEL_BRONZE = 0x10000000;
        private const int ACHIEVEMENT_LEVEL_SILVER = 0x20000000;
        private const int ACHIEVEMENT_LEVEL_GOLD = 0x40000000;
        private const int ACHIEVEMENT_LEVEL_RUBY = 0x50000000;
        private const int ACHIEVEMENT_LEVEL_EMERALD = 0x60000000;
        private const int ACHIEVEMENT_LEVEL_DIAMOND = 0x70000000;

        public ScreenState_WorldNormal()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            //make sure everything is set for displaying world capitals properly:
            InterfaceMgr.Instance.setVassalAttackMode(-1);
            
            enableGlobalButtons(panel);
            enableControl(panel.castleButton);
            enableControl(panel.villageButton);
            enableControl(panel.centerOnVillageButton);
            enableControl(panel.gloryButton);
            enableControl(panel.rankupButton);
            enableControl(panel.worldResources);
            enableControl(panel.worldShortcuts);

            // The village and castle buttons sit side by side in the bottom-left grid, at columns
            // 0 and 1 of row 0.
            panel.villageButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);
            panel.castleButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 1, 0);

            panel.selectedVillageOverlay.Visible = true;
            panel.selectedVillageOverlay.updateVillageNameAndDescription(InterfaceMgr.Instance.OwnSelectedVillage);
            panel.popupBgd.Visible = false;

            // Every click delegate set in EnterState is set back to null in ExitState, so a hidden
            // button cannot fire this state's handler.
            panel.gloryButton.setClickDelegate(openPolitics);
            panel.rankupButton.setClickDelegate(openRank);
            panel.filterButton.setClickDelegate(openMapFilters);

            //handle whether we should show the parish button or not;
            if (!InterfaceMgr.Instance.isSelectedVillageACountryCapital())
            {
                enableControl(panel.parishButton);
                panel.parishButton.setClickDelegate(goUpALevel);
                if (InterfaceMgr.Instance.isSelectedVillageAParishCapital())
                    panel.parishButton.addLabel(CommonTypes.SK.Text("GENERIC_County", "County"));
                else if (InterfaceMgr.Instance.isSelectedVillageACountyCapital())
                    panel.parishButton.addLabel(CommonTypes.SK.Text("GENERIC_Province", "Province"));
                else if (InterfaceMgr.Instance.isSelectedVillageAProvinceCapital())
                    panel.parishButton.addLabel(CommonTypes.SK.Text("GENERIC_Country", "Country"));
                else
                    panel.parishButton.addLabel(CommonTypes.SK.Text("GENERIC_Parish", "Parish"));
            }
            panel.villageButton.setClickDelegate(switchToVillage);
            panel.castleButton.setClickDelegate(switchToCastle);
            panel.centerOnVillageButton.setClickDelegate(centerOnVillage);
            // Builds or hides the age badge before the world view is restored.
            initialiseAgeIndicator(panel);

            //If the world has loaded, then we need to make sure that the
            //world (GE and rendering) are set back at the right point!
            //Remember that we might come here from coming back from the
            //Marketplace / marauding. If thats the case, and we havent
            //entered a world, then the render view of the GE is at a
            //bad point - so set it back!
            //Also, this is needed to make sure that the VM renders correctly
            //after an attack.
            makeSureWorldIsShowing();
        }

        private void createTutorialArmy()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUETriggerAttack());
        }


        /// <summary>
        /// Opens politics as a reversible state, so leaving politics can come back here.
        /// </summary>
        private void openPolitics()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Politics());
        }

        /// <summary>
        /// Looks up the parent of the selected village and opens the capital view with both the
        /// village and that parent. This uses a plain ChangeState, not a reversible one.
        /// </summary>
        private void goUpALevel()
        {
            int villageParent = GameEngine.Instance.World.getVillageParent(
                InterfaceMgr.Instance.OwnSelectedVillage);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.OwnSelectedVillage,villageParent));
        }

        /// <summary>
        /// Public so it can also be called from outside the button handler.
        /// </summary>
        public void centerOnVillage()
        {
            InterfaceMgr.Instance.centerOnVillage();
        }

        /// <summary>
        /// Undoes EnterState. It also hides the filter button, even though EnterState only attaches
        /// a delegate to it.
        /// </summary>
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.castleButton.Visible = false;
            panel.villageButton.Visible = false;
            panel.centerOnVillageButton.Visible = false;
            panel.parishButton.Visible = false;
            panel.gloryButton.Visible = false;
            panel.rankupButton.Visible = false;
            panel.filterButton.Visible = false;
            panel.worldResources.Visible = false;
            panel.worldShortcuts.Visible = false;
            panel.currentAgeIndicator.Visible = false;

            panel.selectedVillageOverlay.Visible = false;
            // Setting SHOWING_INFO here means the first zoomed-in tick after the next EnterState
            // reloads the selected village's name and description.
            panel.selectedVillageOverlay.State = SelectedVillageOverlay.OverlayState.SHOWING_INFO;

            panel.gloryButton.setClickDelegate(null);
            panel.rankupButton.setClickDelegate(null);
            panel.filterButton.setClickDelegate(null);

            hideGlobalButtons(panel);
            panel.villageButton.setClickDelegate(null);
            panel.castleButton.setClickDelegate(null);
            panel.centerOnVillageButton.setClickDelegate(null);
            panel.parishButton.setClickDelegate(null);
            panel.currentAgeIndicator.setClickDelegate(null);

            //Always close any open popovers when leaving this state.
            InterfaceMgr.Instance.closePopover();
            
        }

        private ScreenState getAchievementStatesIfAvailable()
        {
            ScreenState result = null;
            if (InterfaceMgr.Instance.newAchievements != null && InterfaceMgr.Instance.newAchievements.Count > 0)
            {
                result = new ScreenState_WorldNormal();
                foreach (int a in InterfaceMgr.Instance.newAchievements)
                    result = new ScreenState_AchievementUnlocked(a, result);
                InterfaceMgr.Instance.newAchievements.Clear();
            }
            return result;
        }

        private int getNewAchievement()
        {
            if (InterfaceMgr.Instance.newAchievements != null && InterfaceMgr.Instance.newAchievements.Count > 0)
            {
                int result = InterfaceMgr.Instance.newAchievements[0];
                InterfaceMgr.Instance.newAchievements.RemoveAt(0);
                return result;
            }
            return -1;
        }

        /// <summary>
        /// Called every tick while this state is active. Nothing is cached between ticks: the
        /// button flash and the overlay are both recomputed from the current world data.
        /// </summary>
        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            panel.updateResourceDisplay(panel.worldResources);
            panel.updateResourceDisplay(panel.worldShortcuts);
            
            // see what we need to flash
            double currentHonour = GameEngine.Instance.World.getCurrentHonour();
            int rank = GameEngine.Instance.World.getRank();
            int rankSubLevel = GameEngine.Instance.World.getRankSubLevel();
            // The target comes from the table indexed by rank, unless the rank overrides it. For
            // example, rank 21 at sub-level 24 or higher uses 10,000,000, while at sub-level 23 it
            // keeps the table value. Rank 22 computes its target from the sub-level through
            // calcHonourForCrownPrince.
            int nextLevelUpTarget = GameEngine.Instance.LocalWorldData.ranks_HonourPerLevel[rank];
            if (rank == RANK_CROWN_PRINCE)
                nextLevelUpTarget = (int)CommonTypes.Rankings.calcHonourForCrownPrince(rankSubLevel);
            else if (rank == RANK_KING && rankSubLevel >= KING_SUBLEVEL_LIMIT) // King level 24 requires 10 Mil
                nextLevelUpTarget = KING_SUBLEVEL_HONOUR_TARGET;
            int rankLevel = GameEngine.Instance.LocalWorldData.ranks_Levels[rank];
            // The badge count and the flashing are set on every tick, so the button stops flashing
            // as soon as honour drops below the target or the target rises.
            if (currentHonour >= nextLevelUpTarget)
            {
                panel.rankupButton.addNotifications(1);
                panel.rankupButton.startFlashing();
            }
            else
            {
                panel.rankupButton.addNotifications(0);
                panel.rankupButton.stopFlashing();
            }

            //Don't want to show any villages here when the whole world is displayed.
            if (GameEngine.Instance.World.WorldZoom <= COMPONENT_MAP_DISPLAY_ZOOM)
            {
                // While zoomed out, the overlay is forced to SHOWING_INFO and shows the world name
                // with the server time. On the next zoomed-in tick this lets the branch below run
                // once.
                panel.selectedVillageOverlay.State = 
                    SelectedVillageOverlay.OverlayState.SHOWING_INFO;
                panel.selectedVillageOverlay.ResetName(
                    //world name is always up-to-date.
                    InterfaceMgr.Instance.currentWorldName, 
                    InterfaceMgr.Instance.getTopLeftMenu().getServerTime());
            }
            else if(panel.selectedVillageOverlay.State != 
                SelectedVillageOverlay.OverlayState.VILLAGE_LIST_UP &&
                panel.selectedVillageOverlay.State ==
                SelectedVillageOverlay.OverlayState.SHOWING_INFO)
            { //need to check to see if it is showing information, then
                //show the village list here.
                String i = GameEngine.Instance.World.getVillageNameOrType(
                    InterfaceMgr.Instance.OwnSelectedVillage);
                String ii = GameEngine.Instance.World.getVillageDescription(
                    InterfaceMgr.Instance.OwnSelectedVillage);
                panel.selectedVillageOverlay.ResetName(i, ii);
                panel.selectedVillageOverlay.State =
                    SelectedVillageOverlay.OverlayState.VILLAGE_LIST_DOWN;
            }

            // Advisor and quest flashing simply mirrors the current flags on each tick.
            panel.advisorButton.Flashing = GameEngine.Instance.FTUEAdvisors.AnyTasksComplete();
            panel.questButton.Flashing = QuestsHelper.questReadyToHandIn;
            panel.updateSaleButton();
        }

        private int getAchievementRank(int raw_achievementID)
        {
            int result = 0;
            switch (raw_achievementID & ACHIEVEMENT_LEVEL_BITMASK)
            {
                case ACHIEVEMENT_LEVEL_BRONZE: result = 1; break;
                case ACHIEVEMENT_LEVEL_SILVER: result = 2; break;
                case ACHIEVEMENT_LEVEL_GOLD: result = 3; break;
                case ACHIEVEMENT_LEVEL_RUBY: result = 4; break;
                case ACHIEVEMENT_LEVEL_EMERALD: result = 5; break;
                case ACHIEVEMENT_LEVEL_DIAMOND: result = 6; break;
            }
            return result;
        }

        /// <summary>
        /// Rank-up is opened as a reversible state, the same way politics is.
        /// </summary>
        private void openRank()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_RankUp());
        }

        private void openLeaderboards()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_LeaderboardOverview());
        }

        /// <summary>
        /// Village and castle views replace this state outright, not reversibly.
        /// </summary>
        private void switchToVillage()
        {
            ScreenState state = new ScreenState_VillageNormal();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
        }
        private void switchToCastle()
        {
            ScreenState state = new ScreenState_CastleNormal();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
        }

        private void openAgeDescription()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_AgeDescrPopup());
        }

        private void openMapFilters()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_MapFilters());
        }

        
        /// <summary>
        /// On a first-age world the badge is hidden and gets no click delegate. Otherwise its old
        /// contents are cleared before a new image is added, so repeated calls do not stack images.
        /// The image is centred in the indicator: for example, a 100 by 60 indicator with a 40 by
        /// 40 image puts it at (30, 10).
        /// </summary>
        public void initialiseAgeIndicator(TouchInterfacePanel panel)
        {
            if (!GameEngine.Instance.World.FirstAgeWorld)
            {
                panel.currentAgeIndicator.clearControls();
                CSDImage img = new CSDImage();
                img.Image = (UnityImage)getCurrentAgeImage();
                img.Size = InterfaceMgr.minButtonSize;
                img.Position = new Point(panel.currentAgeIndicator.Width / 2 - img.Width / 2, panel.currentAgeIndicator.Height / 2 - img.Height / 2);

                panel.currentAgeIndicator.addControl(img);

                panel.currentAgeIndicator.setClickDelegate(openAgeDescription);
                enableControl(panel.currentAgeIndicator);
            }
            else
            {
                panel.currentAgeIndicator.Visible = false;
            }
        }

        /// <summary>
        /// The checks run from the alternate ruleset down through the seventh age to the second,
        /// and the first match wins. If several age flags are set, the highest one checked is
        /// shown. With no match the result is the first-age image, although initialiseAgeIndicator
        /// only calls this method for worlds that are not first-age.
        /// </summary>
        private AssetLoading.BaseImage getCurrentAgeImage()
        {
            if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == DOMINATION_RULESET)
                return GFXLibrary.age_domination;

            if (GameEngine.Instance.World.SeventhAgeWorld)
            {
                return GFXLibrary.age_seventh;
            }

            if (GameEngine.Instance.World.SixthAgeWorld)
            {
                return GFXLibrary.age_sixth;
            }

            if (GameEngine.Instance.World.FifthAgeWorld)
            {
                return GFXLibrary.age_fifth;
            }
            if (GameEngine.Instance.World.FourthAgeWorld)
            {
                return GFXLibrary.age_fourth;
            }
            if (GameEngine.Instance.World.ThirdAgeWorld)
            {
                return GFXLibrary.age_third;
            }
            if (GameEngine.Instance.World.SecondAgeWorld)
            {
                return GFXLibrary.age_second;
            }
            return GFXLibrary.age_first;
        }
    }
}
