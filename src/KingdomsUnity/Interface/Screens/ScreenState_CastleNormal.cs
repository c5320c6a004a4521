/*
 * Runs the touch interface's normal castle view for the selected village. EnterState falls back to
 * the world view if no castle is loaded; otherwise it raises the walls, shows and wires the
 * navigation, wall-toggle and castle-edit buttons, and forces the castle view for a village or
 * capital. PerTickUpdate then shows the repair and construction buttons only when they apply, and
 * counts down the remaining build time. The click handlers either act on the castle or switch to
 * another screen state. The toggleWallsButton field is set only in EnterState, so toggleWalls
 * needs EnterState to have run first.
 */
using System;

using UnityEngine;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_CastleNormal : ScreenState_Global
	{
		/// <summary>
		/// Holds panel.toggleWalls, captured in EnterState, so toggleWalls can swap its image
		/// without being passed the panel.
		/// </summary>
		TouchSmallButton toggleWallsButton;

        private MyMessageBoxPopUp PopUpRef;
		
		/// <summary>
		/// The last height flag passed to Castle.toggleHeight by toggleWalls.
		/// </summary>
		private bool high;

		public ScreenState_CastleNormal()
		{
		}
		
		/// <summary>
		/// In a capital where the player is not the elected leader, all three castle-change buttons
		/// route to notLeader. A plain village, or a capital the player leads, gets the real edit,
		/// repair and cancel handlers.
		/// </summary>
		private void underConstructionButtons(TouchInterfacePanel panel)
		{
			// In a town, must be leader before we can make changes
			if (InterfaceMgr.Instance.isSelectedVillageACapital() && !InterfaceMgr.Instance.isPlayerElectedLeaderOfSelectedVillage()) {
				panel.editCastleButton.setClickDelegate(notLeader);
				panel.repairButton.setClickDelegate(notLeader);
				panel.underConstructionButton.setClickDelegate(notLeader);
			} else {				
				panel.editCastleButton.setClickDelegate(editCastle);
				panel.repairButton.setClickDelegate(repairCastle);
				panel.underConstructionButton.setClickDelegate(cancelConstruction);
			}
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			// Without a loaded castle, the state alerts and hands over to the world view,
			// returning before any button is enabled or wired.
			if (GameEngine.Instance.Castle == null) {
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_Error_CastleNotLoader", "Error: Castle not yet loaded"));
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
				return;
			}
			GameEngine.Instance.Castle.toggleHeight(true, false);	// Bring the walls up
			
			enableGlobalButtons(panel);
			
			// Enable my buttons
			enableControl(panel.worldButton);
			enableControl(panel.toggleWalls);
			
			enableControl(panel.editCastleButton);
			enableControl(panel.repairButton);
			enableControl(panel.underConstructionButton);
			
			enableControl(panel.castleResources);
			
			// Both buttons start hidden and are shown by PerTickUpdate only while repair is needed
			// or construction is still running.
			panel.repairButton.Visible = false;
			panel.underConstructionButton.Visible = false;
			
			toggleWallsButton = panel.toggleWalls;
			
			string name = GameEngine.Instance.World.getVillageNameOrType(InterfaceMgr.Instance.OwnSelectedVillage);
			string desc = GameEngine.Instance.World.getVillageDescription(InterfaceMgr.Instance.OwnSelectedVillage);
			panel.selectedVillageOverlay.Visible = true;
			panel.selectedVillageOverlay.ResetName(name,desc);
			panel.selectedVillageOverlay.State = SelectedVillageOverlay.OverlayState.VILLAGE_LIST_DOWN;
			
			panel.popupBgd.Visible = false;
			
			// World button
			panel.worldButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 0, 0);
			panel.worldButton.setClickDelegate(switchToWorld);
			
			// The research button flashes while researchingType is below zero.
			panel.researchButton.Flashing = GameEngine.Instance.World.UserResearchData.researchingType < 0;
			
			// Toggle Walls
			panel.toggleWalls.setClickDelegate(toggleWalls);

			// Wires the edit, repair and construction buttons according to leadership. The buttons
			// were enabled above and are wired here.
			underConstructionButtons(panel);

			// Village/town button
			if (InterfaceMgr.Instance.isSelectedVillageACapital()) {
				// If we've zoomed into a capital, always show the capital button
				enableControl(panel.townButton);
				panel.townButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 1, 0);
				panel.townButton.setClickDelegate(switchToTown);
				
				// If zooming into a capital, need to make sure we start out in castle view, not free view
				this.makeSureCapitalCastleIsShowing();
				
			} else {
				enableControl(panel.villageButton);
				panel.villageButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 1, 0);
				panel.villageButton.setClickDelegate(switchToVillage);
				
				// If zooming into a village, need to make sure we start out in castle view, not free view
				this.makeSureCastleIsShowing();
			}
			
			// Parish button, if not parish capital
			if (!InterfaceMgr.Instance.isSelectedVillageACountryCapital()) {
				enableControl(panel.parishButton);
				panel.parishButton.setClickDelegate(goUpALevel);
				if (InterfaceMgr.Instance.isSelectedVillageAParishCapital()) {
					panel.parishButton.addLabel(SK.Text("GENERIC_County", "County"));
				}
				else if (InterfaceMgr.Instance.isSelectedVillageACountyCapital()) {
					panel.parishButton.addLabel(SK.Text("GENERIC_Province", "Province"));				
				}
				else if (InterfaceMgr.Instance.isSelectedVillageAProvinceCapital()) {
					panel.parishButton.addLabel(SK.Text("GENERIC_Country", "Country"));				
				} else {
					panel.parishButton.addLabel(SK.Text("GENERIC_Parish", "Parish"));				
				}
			}
		}

		/// <summary>
		/// Chooses the office named in the alert from the selected village's capital tier. If no
		/// tier test matches, the alert shows the bare string "leader".
		/// </summary>
		void notLeader()
		{
			string str = "leader";
			if (GameEngine.Instance.World.isRegionCapital(InterfaceMgr.Instance.OwnSelectedVillage)) {
				str = SK.Text("TOUCH_X_ModifySteward", "Only the Steward can modify this castle");
			}
			else if (GameEngine.Instance.World.isCountyCapital(InterfaceMgr.Instance.OwnSelectedVillage)) {
				str = SK.Text("TOUCH_X_ModifySheriff", "Only the Sheriff can modify this castle");
			}
			else if (GameEngine.Instance.World.isProvinceCapital(InterfaceMgr.Instance.OwnSelectedVillage)) {
				str = SK.Text("TOUCH_X_ModifyGovernor", "Only the Governor can modify this castle");
			}
			else if (GameEngine.Instance.World.isCountryCapital(InterfaceMgr.Instance.OwnSelectedVillage)) {
				str = SK.Text("TOUCH_X_ModifyMonarch", "Only the Monarch can modify this castle");
			}
			InterfaceMgr.Instance.showAlert(str);
		}
		
		/// <summary>
		/// Hides every control EnterState showed and clears the navigation buttons' click
		/// delegates. The edit, repair and construction buttons are only hidden here, and
		/// EnterState rewires them on the next entry.
		/// </summary>
		public override void ExitState(TouchInterfacePanel panel)
		{
			hideGlobalButtons(panel);

			panel.castleResources.Visible = false;
			panel.worldButton.Visible = false;
			panel.worldButton.setClickDelegate(null);
			panel.villageButton.Visible = false;
			panel.villageButton.setClickDelegate(null);
			panel.townButton.Visible = false;
			panel.townButton.setClickDelegate(null);
			panel.parishButton.Visible = false;
			panel.parishButton.setClickDelegate(null);
			panel.toggleWalls.Visible = false;
			
			panel.editCastleButton.Visible = false;
			panel.repairButton.Visible = false;
			panel.underConstructionButton.Visible = false;
			
			panel.selectedVillageOverlay.Visible = false;
			
            InterfaceMgr.Instance.closePopover();
		}
		
		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			if (GameEngine.Instance.Castle != null) {
				// Re-evaluated every tick, so the repair button appears or disappears as soon as
				// castleNeedsRepair changes.
				panel.repairButton.Visible = GameEngine.Instance.Castle.castleNeedsRepair();
				
				// With completeTime 90 seconds after the current server time, the button shows the
				// label built from 90. Once the time is reached or passed, TotalSeconds is not
				// above zero and the button hides. The int cast drops fractional seconds.
				TimeSpan timeRemaining = GameEngine.Instance.Castle.completeTime - CastleMap.getCurrentServerTime();
				panel.underConstructionButton.Visible = timeRemaining.TotalSeconds > 0;
				if (panel.underConstructionButton.Visible) {
					panel.underConstructionButton.addLabel(VillageMap.createBuildTimeString((int)timeRemaining.TotalSeconds));
				}
			}
			
			// Resource and flashing updates run even when no castle is loaded.
			panel.updateResourceDisplay(panel.castleResources);
			panel.advisorButton.Flashing = GameEngine.Instance.FTUEAdvisors.AnyTasksComplete();
			panel.questButton.Flashing = QuestsHelper.questReadyToHandIn;
		}
		
		private void switchToVillage()
		{
			ScreenState newState = new ScreenState_VillageNormal();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(newState);
		}
		
		private void switchToTown()
		{
			// Opens the capital view for OwnSelectedVillage and carries ChildVillageID along with
			// it.
			ScreenState newState = new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, InterfaceMgr.Instance.OwnSelectedVillage);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(newState);
		}
		
		private void switchToWorld()
		{
			// When leaving from a capital, ChildVillageID is selected again first, so the world
			// view opens on that village rather than on the capital.
			if (InterfaceMgr.Instance.isSelectedVillageACapital()) {
				InterfaceMgr.Instance.selectUserVillage(InterfaceMgr.Instance.ChildVillageID, false);
			}
			ScreenState newState = new ScreenState_WorldNormal();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(newState);
		}
		
		private void goUpALevel()
		{
			// Opens the capital view for the selected village's parent and keeps ChildVillageID.
			int parent = GameEngine.Instance.World.getVillageParent(InterfaceMgr.Instance.OwnSelectedVillage);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, parent));
		}

		private void cancelConstruction()
		{
			if (GameEngine.Instance.Castle != null) {
				// Deletion happens only through confirmCancelConstruction, after the nested
				// confirmation popup is accepted.
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
					new ScreenState_ConfirmationPopup(
						SK.Text("CastleMapPanel_Delete_All_Constructing", "Delete All Constructing?"),
						SK.Text("FORUMS_Are_You_Sure", "Are you sure?"),
						confirmCancelConstruction)
						);
			}
		}
		
		private void confirmCancelConstruction()
		{
			// The castle is checked again because the confirmation runs later, after the popup is
			// accepted.
			if (GameEngine.Instance.Castle != null) {
				GameEngine.Instance.Castle.deleteConstructingElements();
			}
		}
			
		private void repairCastle()
		{
			GameEngine.Instance.Castle.autoRepairCastle();
			// The alert is shown right after autoRepairCastle is called, without waiting for any
			// result.
			InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RepairingCastle", "Repairing castle"));
		}
		private void toggleWalls()
		{
			// The two assignments leave high equal to CastleMap.displayCollapsed. When the display
			// is collapsed, high is true and the walls are raised; otherwise it is false.
			high = !CastleMap.displayCollapsed;
			high = !high;
			
			if (GameEngine.Instance.Castle != null) {
				GameEngine.Instance.Castle.toggleHeight(high, true);
			}
			if (high) {
				toggleWallsButton.ImageNorm = GFXLibrary.TouchRaiseWalls;
			} else {
				toggleWallsButton.ImageNorm = GFXLibrary.TouchLowerWalls;
			}
			// After the image is swapped, the button size is set back to minButtonSize.
			toggleWallsButton.Size = InterfaceMgr.minButtonSize;
		}
		private void editCastle()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleEditMenu());
		}
		
	}
}
