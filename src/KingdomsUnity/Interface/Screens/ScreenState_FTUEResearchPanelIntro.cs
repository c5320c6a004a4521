/*
 * Village tutorial step that opens the research menu with populateMenu(4, true) and prompts the
 * player to research ARTS, then checks research data every tick. When the arts level is at least
 * FORMALARMY, or the current research type is ARTS, it moves to the research queue step; the first
 * case also shows a completion alert. ExitState ends tutorial stage 4, hides the arrow, advisor
 * and menu, and restores input and info popups.
 */
using CommonTypes;
using Kingdoms;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEResearchPanelIntro : ScreenState
    {
        private ResearchTileMenu researchMenu;

        public ScreenState_FTUEResearchPanelIntro()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            researchMenu = panel.researchMenu;
            enableDockedMenu(researchMenu, true);
            researchMenu.populateMenu(4, true);

            TouchResourceCircle.AllInfoPopupsDisabled = true;

            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;

            panel.showTutorialGuy(SK.Text("Touch_FTUEResearchArts", "Research ARTS to boost the honour you gain. Honour is used to rank up. Tap the RESEARCH button."));
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.FTUEAdvisors.EndFTUEStage(4);

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();

            ignoreDXInput = false;

            panel.hideTutorialGuy();
            panel.researchMenu.Hide();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            //if we are on level 2 of arts then this research is cmpeleted - forward to the next screen
            int artsLevel = GameEngine.Instance.World.userResearchData.Research_Arts;

            // The level is checked before the research type, so an arts level that is already
            // reached gets the "complete" alert even if ARTS is also being researched.
            if (artsLevel >= (int)ResearchInformation.ArtsLevel.FORMALARMY)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_Complete", "complete"));
                onResearchStarted();
            }
            //or if we have already started research then we need to do the same - this screen should have been skipped..
            else if (GameEngine.Instance.World.userResearchData.researchingType == (int)ResearchInformation.ResearchType.ARTS)
            {
                onResearchStarted();
            }
        }

        /// <summary>
        /// Shared by both branches; it starts no research itself and only changes to the queue
        /// step.
        /// </summary>
        private void onResearchStarted()
        {
            ScreenState nextScreen = new ScreenState_FTUEResearchPanelQueue();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextScreen);
        }
    }
}
