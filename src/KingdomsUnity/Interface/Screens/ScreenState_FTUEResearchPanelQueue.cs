/*
 * Village tutorial step shown once ARTS research is under way. It shows the research menu
 * read-only with populateMenu(4, false) and explains the research queue. It hands showTutorialGuy
 * the next state, quest reward 10003, which leads to the research-leave step. ExitState restores
 * input and info popups and hides the advisor, arrow and menu.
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
    class ScreenState_FTUEResearchPanelQueue : ScreenState
    {
        private ResearchTileMenu researchMenu;

        public ScreenState_FTUEResearchPanelQueue()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            researchMenu = panel.researchMenu;
            enableDockedMenu(researchMenu, false);
            researchMenu.populateMenu(4, false);

            ScreenState postRewardScreen = new ScreenState_FTUEResearchPanelLeave();
            ScreenState rewardScreen = new ScreenState_GetQuestReward(postRewardScreen, 10003);

            panel.showTutorialGuy(SK.Text("Touch_FTUEResearchStarted", "The research has been added to your research queue and is now in progress"), rewardScreen);

            // The upward arrow's target sits just above the docked menu, two buttons wide and
            // starting five button widths from the right edge; for example, a 1024 by 768 panel, a
            // 300-tall menu and 80 by 60 buttons give x 624, y 408, width 160, height 60.
            Rectangle newRect = new Rectangle(panel.Width - InterfaceMgr.minButtonSize.Width * 5, panel.Height - researchMenu.Height - InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(newRect, FocusArrow.Direction.UP);
            
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.hideTutorialGuy();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            panel.researchMenu.Hide();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }
    }
}
