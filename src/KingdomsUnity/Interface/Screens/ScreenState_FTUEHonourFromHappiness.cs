/*
 * Village tutorial step that keeps the popularity menu open and read-only while the advisor
 * explains that popularity raises honour, then hands on to the castle-screen step through
 * showTutorialGuy. PerTickUpdate refreshes the menu reference captured in EnterState on each tick,
 * so EnterState must run before the first tick. ExitState undoes the input and popup suppression
 * and hides the menu and advisor.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEHonourFromHappiness : ScreenState
    {
        /// <summary>
        /// Set in EnterState from the panel; null until then.
        /// </summary>
        private PopularityTileMenu popularityMenu;

        public ScreenState_FTUEHonourFromHappiness()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            popularityMenu = panel.popularityMenu;
            enableDockedMenu(popularityMenu, false);
            popularityMenu.populateMenu(false, null, null, null, null, null, null, null, null);

            TouchResourceCircle.AllInfoPopupsDisabled = true;

            panel.showTutorialGuy(SK.Text("Touch_FTUEHonourFromPopularity", "Higher popularity earns you more honour which helps you rank up faster and access new buildings and research."), new ScreenState_FTUEOpenCastleScreen());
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
            popularityMenu.Refresh();
        }
    }
}
