/*
 * Village tutorial step that opens the build menu populated with 3003, points an arrow at the
 * bottom centre of the screen, and waits for a build pick. The pick chains three states: placing
 * village building 7 at point (11, 68), then quest reward 10002, then the research-opening step.
 * The build menu is updated every tick while the state is active.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using UnityEngine;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEPickStoneQuarryFromBuildMenu : ScreenState
    {
        public ScreenState_FTUEPickStoneQuarryFromBuildMenu()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            enableDockedMenu(panel.villageBuildMenu, true);
            panel.villageBuildMenu.populateBuildMenu(3003, clickBuild);

            // Two buttons wide and one tall, centred horizontally on the bottom edge of the Unity
            // screen; for example, screen width 1280 and button width 80 give x 560 and width 160,
            // spanning 560 to 720 around the centre at 640.
            Rectangle newRect = new Rectangle(Screen.width / 2 - InterfaceMgr.minButtonSize.Width, Screen.height - InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(newRect, FocusArrow.Direction.RIGHT);

            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.villageBuildMenu.Hide();

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        private void clickBuild()
        {
            ScreenState postRewardScreen = new ScreenState_FTUEOpenResearch();
            ScreenState rewardScreen = new ScreenState_GetQuestReward(postRewardScreen, 10002);

            ScreenState nextScreen = new ScreenState_FTUEPlaceVillageBuilding(7, rewardScreen, new Point(11, 68));
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextScreen);
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            panel.villageBuildMenu.Update();
        }
    }
}
