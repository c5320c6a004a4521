/*
 * Runs the normal village view of the touch interface. On entry it makes sure the village is
 * shown, then enables the village buttons and gives each one its click handler. It fills the
 * selected-village overlay and labels the parish button with the next level up. Most buttons open
 * their screen through a reversible change, while castle, world and parish use a plain
 * ChangeState. Each tick refreshes the resource displays and the flashing of the advisor and quest
 * buttons, and each frame draws build times and counts down any timed hiding of the buttons.
 * ExitState hides the village controls and clears most of the handlers set on entry.
 */
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_VillageNormal : ScreenState_Global
	{
        /// <summary>
        /// Kept from EnterState so that PerFrameUpdate and hideButtons can reach the controls
        /// outside the state callbacks.
        /// </summary>
        TouchInterfacePanel m_panel;
        /// <summary>
        /// Seconds left before hidden buttons come back. It only counts down while m_HidingButtons
        /// is true.
        /// </summary>
        float m_HideDuration;
        bool m_HidingButtons = false;

		public ScreenState_VillageNormal() 
		{
			
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
            makeSureVillageIsShowing();

            enableGlobalButtons(panel);

			// The spin button is enabled only when at least one wheel type is available.
			if (GameEngine.Instance.World.numWheelTypesAvailable() > 0)
			{
				enableControl(panel.spinButton);
			}
			enableControl(panel.castleButton);
			enableControl(panel.worldButton);
			enableControl(panel.villageResources);
			enableControl(panel.villageState);
			enableControl(panel.honourButton);
			enableControl(panel.happinessButton);
			enableControl(panel.recruitButton);
			enableControl(panel.buildButton);
            enableControl(panel.vassalButton);
            enableControl(panel.villageSettingsButton);
            enableControl(panel.veteranButton);

            //enable the village overlay
            string name = GameEngine.Instance.World.getVillageNameOrType(InterfaceMgr.Instance.OwnSelectedVillage);
            string desc = GameEngine.Instance.World.getVillageDescription(InterfaceMgr.Instance.OwnSelectedVillage);

            panel.selectedVillageOverlay.Visible = true;
            panel.selectedVillageOverlay.ResetName(name, desc);

            panel.selectedVillageOverlay.State = SelectedVillageOverlay.OverlayState.VILLAGE_LIST_DOWN;


			// Castle goes in grid column 1 and world in column 0 of the bottom-left small-button
			// grid, so they sit side by side.
			panel.castleButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 1, 0);
			panel.worldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);
			
			
			panel.castleButton.setClickDelegate(switchToCastle);
			panel.worldButton.setClickDelegate(switchToWorld);
			panel.menuButton.setClickDelegate(openInbox);
			panel.cardsButton.setClickDelegate(openCards);
			panel.questButton.setClickDelegate(openQuests);
			panel.veteranButton.setClickDelegate(openFreeCard);
			
			
            panel.storeButton.setClickDelegate(openStore);			
			
			// Flashes once the free-card timer reaches zero or goes negative.
			panel.veteranButton.Flashing = (GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds <= 0);

            // Flashes when researchingType is negative.
            panel.researchButton.Flashing = (GameEngine.Instance.World.UserResearchData.researchingType < 0);
            panel.researchButton.setClickDelegate(openResearch);
            
			panel.spinButton.setClickDelegate(openSpins);
			panel.honourButton.setClickDelegate(openHonour);
			panel.happinessButton.setClickDelegate(openHappiness);
			panel.recruitButton.setClickDelegate(openRecruit);
			panel.buildButton.setClickDelegate(openBuild);
            panel.vassalButton.setClickDelegate(openVassalageMenu);
            panel.villageSettingsButton.setClickDelegate(openVillageSettings);
			

			// A country capital gets no parish button. Otherwise the label names the level above
			// the selected village: a parish capital shows County, a county capital shows
			// Province, a province capital shows Country, and any other village shows Parish.
			if (!InterfaceMgr.Instance.isSelectedVillageACountryCapital())
			{
                enableControl(panel.parishButton);
				panel.parishButton.setClickDelegate(goUpALevel);

				if (InterfaceMgr.Instance.isSelectedVillageAParishCapital())
				{
					panel.parishButton.addLabel(SK.Text("GENERIC_County", "County"));
				}
				else if (InterfaceMgr.Instance.isSelectedVillageACountyCapital())
				{
					panel.parishButton.addLabel(SK.Text("GENERIC_Province", "Province"));
				}
				else if (InterfaceMgr.Instance.isSelectedVillageAProvinceCapital())
				{
					panel.parishButton.addLabel(SK.Text("GENERIC_Country", "Country"));
				}
				else
				{
					// Everything else should be a parish
					panel.parishButton.addLabel(SK.Text("GENERIC_Parish", "Parish"));
				}
			}
            panel.buildTimeOverlay.Visible = true;

            // Stored last, after every control has been set up.
            m_panel = panel;
        }
        private void openVassalageMenu()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_VassalPopup(InterfaceMgr.Instance.OwnSelectedVillage));
        }
		private void goUpALevel()
		{
            // The parent of the selected village becomes the capital to show, and
            // InterfaceMgr.ChildVillageID is passed with it.
            int countryOfCapital = GameEngine.Instance.World.getVillageParent(InterfaceMgr.Instance.OwnSelectedVillage);
            TouchInterface panel = InterfaceMgr.Instance.GetTouchInterface();

            // A plain ChangeState, so this village view is left rather than kept as a back state.
            panel.ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, countryOfCapital));
		}
		private void openVillageSettings()
		{
			TouchInterface panel = InterfaceMgr.Instance.GetTouchInterface();
			
			panel.ChangeStateReversible(new ScreenState_VillageSettings());
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			// Hides the global buttons that enableGlobalButtons turned on in EnterState.
			hideGlobalButtons(panel);

			panel.worldButton.Visible = false;
			panel.castleButton.Visible = false;
			panel.parishButton.Visible = false;
			panel.hideUIButton.Visible = false;
			
			panel.villageResources.Visible = false;
			panel.villageState.Visible = false;
			panel.honourButton.Visible = false;
			panel.happinessButton.Visible = false;			
			panel.recruitButton.Visible = false;
			panel.buildButton.Visible = false;
			panel.vassalButton.Visible = false;
			panel.villageSettingsButton.Visible = false;

			// Clears the handlers so that hidden buttons no longer call into this state once it
			// has been left.
			panel.castleButton.setClickDelegate(null);
			panel.worldButton.setClickDelegate(null);
			panel.hideUIButton.setClickDelegate(null);
			panel.honourButton.setClickDelegate(null);
			panel.happinessButton.setClickDelegate(null);
			panel.recruitButton.setClickDelegate(null);
			panel.buildButton.setClickDelegate(null);
            panel.vassalButton.setClickDelegate(null);
            panel.villageSettingsButton.setClickDelegate(null);

			panel.selectedVillageOverlay.Visible = false;

            panel.buildTimeOverlay.Visible = false;

            InterfaceMgr.Instance.closePopover();
		}

		/// <summary>
		/// Runs every tick, so the resource panels and the flashing of the advisor and quest
		/// buttons follow game changes while the view is open.
		/// </summary>
		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			panel.updateResourceDisplay(panel.villageResources);
			panel.updateResourceDisplay(panel.villageState);
			panel.advisorButton.Flashing = GameEngine.Instance.FTUEAdvisors.AnyTasksComplete();
            
            panel.questButton.Flashing = QuestsHelper.questReadyToHandIn;
		}

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // Build times are drawn only when a village is loaded.
            if (GameEngine.Instance.Village != null)
            {
                panel.buildTimeOverlay.ShowBuildTimes(GameEngine.Instance.Village.Buildings);
            }

            if (m_HidingButtons == true)
            {
                // hideButtons sets 3.0 seconds. At 60 frames per second, each frame subtracts
                // about 0.0167, so the buttons come back after about 180 frames.
                m_HideDuration -= UnityEngine.Time.deltaTime;

                // Make old button available.
                if (m_HideDuration < 0.00f)
                {
                    m_panel.worldButton.Visible = true;
                    m_panel.castleButton.Visible = true;
                    m_panel.parishButton.Visible = true;
                    m_panel.honourButton.Visible = true;
                    m_panel.happinessButton.Visible = true;			
			        m_panel.recruitButton.Visible = true;
			        m_panel.buildButton.Visible = true;
                    m_panel.vassalButton.Visible = true;
                    m_panel.villageSettingsButton.Visible = true;

                    enableGlobalButtons(m_panel);

                    // Cleared so that the restore runs only once for each hideButtons call.
                    m_HidingButtons = false;
                }
            }
        }

		private void switchToCastle()
		{
            ScreenState newstate = new ScreenState_CastleNormal();

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(newstate);
		}
		
		private void switchToWorld()
		{
            ScreenState newstate = new ScreenState_WorldNormal();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(newstate);		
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
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Store(0));
		}
		
		private void openFreeCard()
		{
			// The cast drops the fraction, so 0.5 seconds left becomes 0 and the free-cards screen
			// opens, just as the veteran button's <= 0 test on the unrounded value already shows
			// it flashing.
			int TimeUntilAvailable = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
			double Duration = GameEngine.Instance.World.FreeCardInfo.durationHours() * 3600.0;
			
			if (TimeUntilAvailable > 0)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VeteranLevel());
			}
            else
            {
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_FreeCards());
            }
		}
		
		private void openInbox()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_NewInbox());
		}

        private void openResearch()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Research(0));
        }

		private void openBuild()
		{
			Village VillageData = GameEngine.Instance.Village;
			// HasWoodYard and HasStoneYard count buildings of type 2 and type 3.
			bool HasWoodYard = (VillageData.countBuildingType(2) > 0);
			bool HasStoneYard = (VillageData.countBuildingType(3) > 0);

            // Show Village Build Menu
			if ((HasWoodYard == false) || (HasStoneYard == false))
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VillageBuildMenu(3000));			
			}
			else
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VillageBuildMenu(2001));
			}
		}

		private void openRecruit()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Recruit());
		}

		private void openHappiness()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Popularity());
		}

		private void openHonour()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Honour());
		}
		
		private void openSpins()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new KingdomsUnity.Interface.Screens.ScreenStates.Popups.ScreenState_Wheelspins());
		}

		
		/// <summary>
		/// Hides the village buttons and the global buttons and starts a 3-second countdown, after
		/// which PerFrameUpdate shows them again.
		/// </summary>
		private void hideButtons()
		{
			m_HideDuration = 3.0f;
			m_HidingButtons = true;

            m_panel.worldButton.Visible = false;
            m_panel.castleButton.Visible = false;
            m_panel.parishButton.Visible = false;
			m_panel.hideUIButton.Visible = false;
			m_panel.honourButton.Visible = false;
			m_panel.happinessButton.Visible = false;
			m_panel.recruitButton.Visible = false;
			m_panel.buildButton.Visible = false;
            m_panel.vassalButton.Visible = false;
            m_panel.villageSettingsButton.Visible = false;

            hideGlobalButtons(m_panel);
		}

	}
}
