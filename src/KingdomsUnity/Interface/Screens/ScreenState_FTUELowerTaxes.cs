/*
 * Village tutorial step that isolates the tax tile's LOWER button and waits until the village tax
 * level reaches 1. Both tax buttons route through increaseTaxes and decreaseTaxes, which change
 * the stats and then repopulate the menu with the same handlers. PerTickUpdate refreshes the menu
 * and, once the level is 1, lifts the isolation. It then moves to quest reward 10008, which leads
 * on to the villagers arriving step.
 */
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUELowerTaxes : ScreenState
    {
        private PopularityTileMenu popularityMenu;

        public ScreenState_FTUELowerTaxes()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            popularityMenu = panel.popularityMenu;
            enableDockedMenu(popularityMenu, false);
            popularityMenu.populateMenu(false, increaseTaxes, decreaseTaxes, null, null, null, null, null, null);

            TouchResourceCircle.AllInfoPopupsDisabled = true;

            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_TOP_RIGHT;
            // decreaseTaxes renews this isolation after each repopulation for as long as the tax
            // level stays above 1.
            CustomSelfDrawPanel.IsolatedControl = popularityMenu.TaxTile.LowerButton;
            panel.showTutorialGuy(SK.Text("Touch_FTUELowerTaxes", "Great, look at our popularity now! Let's raise it some more by adjusting your tax rate. Tap LOWER twice to set MEDIUM BRIBE."));
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.hideTutorialGuy();
            panel.popularityMenu.Hide();

            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        //the population is increasing to a new amount, this is where we catch this and call an update
        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            panel.popularityMenu.Refresh();
            UniversalDebugLog.Log(GameEngine.Instance.Village.m_taxLevel.ToString());

            //once we have lowered the taxes (twice) the player can continue
            if (GameEngine.Instance.Village.m_taxLevel == 1)
            {
                // Reached only when the tax level equals exactly 1; ExitState leaves
                // IsolatedControl alone, so it is cleared here before leaving.
                CustomSelfDrawPanel.IsolatedControl = null;
                ScreenState postRewardScreen = new ScreenState_FTUEVillagersArriving();
                // The reward screen is given the follow-up state, so the chain runs reward 10008,
                // then villagers arriving.
                ScreenState rewardScreen = new ScreenState_GetQuestReward(postRewardScreen, 10008);
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(rewardScreen);
            }
        }

        private void increaseTaxes()
        {
            GameEngine.Instance.Village.changeStats(1, 0, 0);
            // Repopulating passes the same two handlers back in, so the tile's buttons keep
            // working after the rebuild.
            popularityMenu.populateMenu(false, increaseTaxes, decreaseTaxes, null, null, null, null, null, null);
        }

        private void decreaseTaxes()
        {
            GameEngine.Instance.Village.changeStats(-1, 0, 0);
            popularityMenu.populateMenu(false, increaseTaxes, decreaseTaxes, null, null, null, null, null, null);

            //appeasing the advisor - this would activate on the second press and he would say it worked, really not good when the button doesn't work
            if (GameEngine.Instance.Village.m_taxLevel > 1)
                CustomSelfDrawPanel.IsolatedControl = popularityMenu.TaxTile.LowerButton;
        }

    }
}
