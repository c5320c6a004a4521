/*
 * Village tutorial step that opens the popularity menu with no handlers and points at its overall
 * popularity figure. The next step, raising rations, is handed to showTutorialGuy. ExitState
 * restores input, re-enables info popups and hides the menu, advisor and arrow.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEHappinessIntro : ScreenState
    {
        private PopularityTileMenu popularityMenu;

        public ScreenState_FTUEHappinessIntro()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            popularityMenu = panel.popularityMenu;

            TouchResourceCircle.AllInfoPopupsDisabled = true;

            enableDockedMenu(popularityMenu, false);
            popularityMenu.populateMenu(true, null, null, null, null, null, null, null, null);
            popularityMenu.Refresh();

            Rectangle newRect = popularityMenu.popularity.Rectangle;
            // Moves the figure's rectangle down by panel height minus menu height, which is the
            // menu's top edge when it sits at the panel bottom; for example, panel 768 and menu
            // 200 move a rectangle at y 20 to y 588.
            newRect.Offset(0, panel.Height - popularityMenu.Height);

            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(newRect, FocusArrow.Direction.RIGHT);

            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;
            panel.showTutorialGuy(SK.Text("Touch_FTUEHappinessIntro", "This is your current popularity based on all the factors below."), new ScreenState_FTUEIncreaseRations());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.hideTutorialGuy();
            panel.popularityMenu.Hide();

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

    }
}
