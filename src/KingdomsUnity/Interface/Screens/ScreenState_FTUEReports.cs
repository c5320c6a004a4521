/*
 * Tutorial step that opens the reports menu with the tutorial's reports. It shows the popup
 * background and fills the docked reports menu with tutorial entries whose tap calls
 * openTutorialReport. It then shows the guide and points an arrow up at the first row. A tap
 * changes to ScreenState_FTUEViewReport, and ExitState hides the arrow, guide, background and
 * menu.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.ComponentSections;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEReports : ScreenState
    {

        public ScreenState_FTUEReports()
        {
         
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.reportsMenu.populateTutorialReports(openTutorialReport);
            enableDockedMenu(panel.reportsMenu, true);


            panel.showTutorialGuy(SK.Text("Touch_FTUEReportsIntro", "This is where all your battle reports are stored. Let's see how my lads did. Tap on this report"));
            // The arrow area spans the menu's width and is one minimum button high, starting one
            // button height below the top of the screen.
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(new Rectangle(0, InterfaceMgr.minButtonSize.Height, panel.reportsMenu.Width, InterfaceMgr.minButtonSize.Height), FocusArrow.Direction.UP);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            panel.hideTutorialGuy();
            panel.popupBgd.Visible = false;
            panel.reportsMenu.Hide();
           

        }
   
        private void openTutorialReport()
        {
            // Isolation is cleared before the change because ExitState does not reset it.
            CustomSelfDrawPanel.IsolatedControl = null;
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEViewReport());
        }


    }
}
