/*
 * Village tutorial step that ends tutorial stage 7 on entry and shows the popularity menu
 * read-only, with an upward arrow at its population change readout. It refreshes the menu every
 * tick so the rising population shows. The advisor text hands on to the honour-from-happiness step
 * through showTutorialGuy. ExitState restores input and info popups and hides the arrow, advisor
 * and menu.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEVillagersArriving : ScreenState
    {
        private PopularityTileMenu popularityMenu;

        public ScreenState_FTUEVillagersArriving()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.FTUEAdvisors.EndFTUEStage(7);

            ignoreDXInput = true;

            makeSureVillageIsShowing();

            popularityMenu = panel.popularityMenu;
            enableDockedMenu(popularityMenu, false);
            popularityMenu.populateMenu(false, null, null, null, null, null, null, null, null);

            TouchResourceCircle.AllInfoPopupsDisabled = true;

            panel.showTutorialGuy(SK.Text("Touch_FTUEVillagersArriving", "You've made your villagers much happier, more people are on their way here!"), new ScreenState_FTUEHonourFromHappiness());

            //populationChange
            Rectangle r = new Rectangle(popularityMenu.Width - popularityMenu.populationChange.Width, panel.Height - panel.popularityMenu.Height - InterfaceMgr.minButtonSize.Height,
                panel.popularityMenu.populationChange.Width,
                panel.popularityMenu.populationChange.Height);

            // The target rectangle sits at the menu's right edge, one button height above the menu
            // top; for example, menu width 600, a 120 by 40 readout, panel height 768, menu height
            // 200 and button height 60 give x 480, y 508.
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(r, FocusArrow.Direction.UP);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();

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
