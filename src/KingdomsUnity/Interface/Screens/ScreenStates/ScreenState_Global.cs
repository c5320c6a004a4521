/*
 * Abstract base for screen states that show the global button set. enableGlobalButtons enables and
 * lays out the buttons, wires each to a reversible state change, and sets highlight states from
 * world data: free-card readiness, idle research and an active sale window. hideGlobalButtons
 * hides the same buttons and clears their click delegates. Subclasses are expected to call these
 * from their own enter and exit logic.
 */
using System;
using Kingdoms;
using KingdomsUnity.Interface;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using CommonTypes;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.Screens.ScreenStates
{
    abstract class ScreenState_Global : ScreenState
    {
        protected ScreenState_Global()
            : base()
        {
            
        }

        /// <summary>
        /// The advisor button is enabled and placed only on mobile worlds with unfinished FTUE
        /// advisor tasks. It then takes grid slot (1,2) and pushes the spin button to (2,1).
        /// Otherwise the spin button takes (1,2).
        /// </summary>
        protected void enableGlobalButtons(TouchInterfacePanel panel)
        {
            this.enableControl(panel.cardsButton);
            this.enableControl(panel.storeButton);
            this.enableControl(panel.menuButton);
            this.enableControl(panel.questButton);
            this.enableControl(panel.veteranButton);

            if (RemoteServices.Instance.MobileWorld && !GameEngine.Instance.FTUEAdvisors.NoMoreTasks())
            {
                this.enableControl(panel.advisorButton);
                panel.advisorButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 2);
                panel.spinButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 2, 1);
            }
            else
            {
                panel.spinButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 1, 2);
            }

            // The spin button is always positioned, but it is enabled only when at least one wheel
            // type is available.
            if (GameEngine.Instance.World.numWheelTypesAvailable() > 0)
            {
                this.enableControl(panel.spinButton);
            }
            this.enableControl(panel.researchButton);
            
            panel.menuButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openInbox));
            panel.cardsButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openCards));
            panel.veteranButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openFreeCard));
            panel.storeButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openStore));
            // The veteran button shows the confirm colour once the free-card timer reaches zero or
            // below. Otherwise it shows the dark text colour.
            if (GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds <= 0)
            {
                panel.veteranButton.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), AssetLoader.styleManager.ButtonConfirmColor());
            }
            else
            {
                panel.veteranButton.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), AssetLoader.styleManager.DarkTextColor());
            }
            panel.questButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openQuests));
            panel.advisorButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openAdvisors));
            panel.researchButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openResearch));
            panel.spinButton.setClickDelegate(new CSDControl.CSD_ClickDelegate(openSpins));

            // A negative researchingType means nothing is being researched, so the research button
            // flashes.
            panel.researchButton.Flashing = GameEngine.Instance.World.UserResearchData.researchingType < 0;

            // Sale times are seconds since the Unix epoch. For example, saleStartTime 3600 gives
            // 1970-01-01 01:00. The sale is active when start <= server time < end.
            DateTime startDate = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
            DateTime endDate = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
            if (startDate <= VillageMap.getCurrentServerTime() && endDate > VillageMap.getCurrentServerTime())
            {
                //active
                panel.setSaleActive();
            }
            else
            {
                // Outside the sale window the store button is set to its normal colours and label.
                // Inside it, the panel's setSaleActive styles the button.
                panel.storeButton.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), AssetLoader.styleManager.DarkTextColor());
                panel.storeButton.addLabel(SK.Text("Touch_BtnStore", "Store"));
            }
            
        }
        
        private void openAdvisors()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Advisors());
        }

        /// <summary>
        /// Hides all eight global buttons, including the advisor and spin buttons even if they were
        /// never enabled, and clears every click delegate so hidden buttons cannot fire.
        /// </summary>
        protected void hideGlobalButtons(TouchInterfacePanel panel)
        {
            panel.cardsButton.Visible = false;
            panel.storeButton.Visible = false;
            panel.menuButton.Visible = false;
            panel.questButton.Visible = false;
            panel.advisorButton.Visible = false;
            panel.researchButton.Visible = false;
            panel.spinButton.Visible = false;
            panel.veteranButton.Visible = false;

            panel.menuButton.setClickDelegate(null);
            panel.cardsButton.setClickDelegate(null);
            panel.questButton.setClickDelegate(null);
            panel.advisorButton.setClickDelegate(null);
            panel.storeButton.setClickDelegate(null);
            panel.researchButton.setClickDelegate(null);
            panel.spinButton.setClickDelegate(null);
            panel.veteranButton.setClickDelegate(null);
        }

        private void openCards()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Cards());
        }

        private void openQuests()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Quests());
        }

        private void openStore()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible( new Menu.ScreenState_Store_MainMenu());
        }

        /// <summary>
        /// Shows the veteran level screen while the free-card timer still has seconds left, and the
        /// free cards screen once it has run out.
        /// </summary>
        private void openFreeCard()
        {
            int timeLeft = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
            double curTime = GameEngine.Instance.World.FreeCardInfo.durationHours();
            double duration = curTime * 60 * 60;

            if(timeLeft > 0)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible( new ScreenState_VeteranLevel());
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_FreeCards());
            }
        }

        private void testPizazz()
        {
			InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_GotResourceReward(new ScreenState_WorldNormal(), GameResource.ALE, 3600 * 20));

        }

        
        private void openInbox()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new General.ScreenState_NewInbox());
        }
        
        /// <summary>
        /// Opens the research screen, passing 0 to its constructor.
        /// </summary>
        private void openResearch()
        {
            ScreenState_Research newRequest = new ScreenState_Research(0);
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(newRequest);
        }

        private void openSpins()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new Screens.ScreenStates.Popups.ScreenState_Wheelspins());
        }


    }
}
