/*
 * Runs the screen shown while a capital is selected. EnterState records the child village, selects
 * the capital, and shows and wires the panel's controls. The tick and frame updates refresh
 * resources, flashing buttons and build times. ExitState hides and unwires the same controls. The
 * button handlers replace this state: with another main screen, with a capital one level up, or
 * reversibly with a capital submenu that returns here.
 */
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Main screen of a capital (parish, county, province or country): the capital's town with
	/// its build, vote, tithe, resources and activity buttons. childVillageID is the player's own
	/// village the capital was entered from; the village and world buttons go back to it.
	/// </summary>
	internal class ScreenState_CapitalNormal : ScreenState_Global
	{
		/// <summary>
		/// Fixed at construction and passed on unchanged by goUpALevel, so moving up any number of
		/// levels still leads back to the same village.
		/// </summary>
		int m_childVillageID;
		/// <summary>
		/// The capital this screen shows; goUpALevel reads its parent.
		/// </summary>
		int m_capitalVillageID;

		public ScreenState_CapitalNormal(int childVillageID, int capitalVillageID)
		{
			m_childVillageID = childVillageID;
			m_capitalVillageID = capitalVillageID;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			// Stored on InterfaceMgr because switchToWorld and switchToVillage read the child back
			// from there, not from this field.
			InterfaceMgr.Instance.ChildVillageID = m_childVillageID;
			// The capital must be the selected village before the isSelectedVillageA...Capital
			// checks below, since those checks read the selection.
			InterfaceMgr.Instance.selectUserVillage(m_capitalVillageID, false);
			makeSureCapitalIsShowing();

			enableGlobalButtons(panel);
			enableControl(panel.castleButton);
			enableControl(panel.worldButton);
			enableControl(panel.villageButton);
			enableControl(panel.capitalResources);
			enableControl(panel.buildButton);
			enableControl(panel.voteButton);
			enableControl(panel.taxButton);
			enableControl(panel.capitalResourcesButton);
			enableControl(panel.parishWallButton);

			string name = GameEngine.Instance.World.getVillageNameOrType(m_capitalVillageID);
			string desc = GameEngine.Instance.World.getVillageDescription(m_capitalVillageID);
			panel.selectedVillageOverlay.Visible = true;
			panel.selectedVillageOverlay.ResetName(name, desc);
			panel.selectedVillageOverlay.State = SelectedVillageOverlay.OverlayState.VILLAGE_LIST_DOWN;

			// Columns 0, 1 and 2 of the bottom-left grid put world, castle and village in one row.
			panel.worldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);
			panel.castleButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 1, 0);
			panel.villageButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 2, 0);

			// Each delegate set here is cleared again in ExitState, so taps can't reach these
			// handlers once another state runs.
			panel.worldButton.setClickDelegate(switchToWorld);
			panel.castleButton.setClickDelegate(switchToCastle);
			panel.villageButton.setClickDelegate(switchToVillage);
			panel.buildButton.setClickDelegate(openBuild);
			panel.voteButton.setClickDelegate(openVoting);
			panel.taxButton.setClickDelegate(openTaxRate);
			panel.capitalResourcesButton.setClickDelegate(openBuyResources);
			panel.parishWallButton.setClickDelegate(openParishWall);

			// A country capital has no level above it.
			if (!InterfaceMgr.Instance.isSelectedVillageACountryCapital())
			{
				enableControl(panel.parishButton);
				panel.parishButton.setClickDelegate(goUpALevel);
				// The label names the level goUpALevel moves to. A parish capital shows County and
				// a county capital shows Province; anything else that is not a country capital
				// shows Country.
				if (InterfaceMgr.Instance.isSelectedVillageAParishCapital())
				{
					panel.parishButton.addLabel(SK.Text("GENERIC_County", "County"));
				}
				else if (InterfaceMgr.Instance.isSelectedVillageACountyCapital())
				{
					panel.parishButton.addLabel(SK.Text("GENERIC_Province", "Province"));
				}
				else
				{
					panel.parishButton.addLabel(SK.Text("GENERIC_Country", "Country"));
				}
			}
			panel.buildTimeOverlay.Visible = true;
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			// Mirrors EnterState: every control enabled there is hidden here, and every delegate
			// is set to null.
			hideGlobalButtons(panel);

			panel.worldButton.Visible = false;
			panel.castleButton.Visible = false;
			panel.villageButton.Visible = false;
			panel.parishButton.Visible = false;
			panel.capitalResources.Visible = false;
			panel.buildButton.Visible = false;
			panel.voteButton.Visible = false;
			panel.taxButton.Visible = false;
			panel.capitalResourcesButton.Visible = false;
			panel.parishWallButton.Visible = false;

			panel.worldButton.setClickDelegate(null);
			panel.castleButton.setClickDelegate(null);
			panel.villageButton.setClickDelegate(null);
			panel.parishButton.setClickDelegate(null);
			panel.buildButton.setClickDelegate(null);
			panel.voteButton.setClickDelegate(null);
			panel.taxButton.setClickDelegate(null);
			panel.capitalResourcesButton.setClickDelegate(null);
			panel.parishWallButton.setClickDelegate(null);

			panel.selectedVillageOverlay.Visible = false;
			panel.buildTimeOverlay.Visible = false;
			InterfaceMgr.Instance.closePopover();
		}

		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			panel.updateResourceDisplay(panel.capitalResources);
			// Recomputed each tick, so the flashing stops as soon as no advisor task or quest is
			// ready.
			panel.advisorButton.Flashing = GameEngine.Instance.FTUEAdvisors.AnyTasksComplete();
			panel.questButton.Flashing = QuestsHelper.questReadyToHandIn;
		}

		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			// Build times are drawn only while a village is loaded, because Village.Buildings
			// can't be read when Village is null.
			if (GameEngine.Instance.Village != null)
			{
				panel.buildTimeOverlay.ShowBuildTimes(GameEngine.Instance.Village.Buildings);
			}

			// The parish introduction runs once, on the first visit to a parish capital.
			if (!Program.mySettings.DisableParishFTUE && InterfaceMgr.Instance.isSelectedVillageAParishCapital())
			{
				// Nested, so this capital screen stays underneath the introduction. The check runs
				// every frame and depends on the selected village, so it is repeated while the
				// setting allows it.
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ParishFTUE());
			}
		}

		private void switchToWorld()
		{
			// The capital is still the selected village here, so the child is selected again
			// before the world screen opens.
			InterfaceMgr.Instance.selectUserVillage(InterfaceMgr.Instance.ChildVillageID, false);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}

		private void switchToCastle()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleNormal());
		}

		private void switchToVillage()
		{
			InterfaceMgr.Instance.selectUserVillage(InterfaceMgr.Instance.ChildVillageID, false);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_VillageNormal());
		}

		private void goUpALevel()
		{
			// The parent is the capital one level up. It is shown with the same child village, so
			// the village and world buttons still return there.
			int parent = GameEngine.Instance.World.getVillageParent(m_capitalVillageID);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(m_childVillageID, parent));
		}

		private void openBuild()
		{
			// Reversible, like the vote, tax, resources and wall screens, so closing the submenu
			// comes back to this capital screen.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CapitalBuildMenu(CapitalBuildTileMenu.CAPITAL_CIVIL_BUILDINGS));
		}

		private void openVoting()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Voting());
		}

		private void openTaxRate()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CapitalTaxRate());
		}

		private void openBuyResources()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_CapitalBuyResources());
		}

		private void openParishWall()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_ParishWall());
		}
	}
}
