/*
 * Village tutorial step that shows the research menu read-only and asks the player to leave it.
 * Instead of wiring a button, EnterState registers a back state: quest reward 10004, which then
 * leads to the switch-to-world step. ExitState hides the advisor and menu and re-enables info
 * popups.
 */
using CommonTypes;
using Kingdoms;
using UnityEngine;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEResearchPanelLeave : ScreenState
    {
        private ResearchTileMenu researchMenu;

        public ScreenState_FTUEResearchPanelLeave()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            makeSureVillageIsShowing();

            researchMenu = panel.researchMenu;
            enableDockedMenu(researchMenu, false);
            researchMenu.populateMenu(4, true);
            TouchResourceCircle.AllInfoPopupsDisabled = true;

            ScreenState postRewardScreen = new ScreenState_FTUESwitchToWorld();
            ScreenState rewardScreen = new ScreenState_GetQuestReward(postRewardScreen, 10004);
            // The back state is the only onward route that this state sets up.
            SetBackState(rewardScreen);

            panel.showTutorialGuy(SK.Text("Touch_FTUEExitMenu", "Tap anywhere above the menu to go back to your village"));
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.hideTutorialGuy();

            panel.researchMenu.Hide();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }
    }
}
