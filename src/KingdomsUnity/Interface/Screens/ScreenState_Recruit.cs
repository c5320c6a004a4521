/*
 * Shows the docked recruit menu and handles its buttons for recruiting troops, recruiting other
 * units and disbanding. Each handler reads the button that was clicked from
 * CustomSelfDrawPanel.StaticClickedControl and uses that button's Data as its argument. The
 * recruit handlers then rebuild the menu through m_recruitTileMenu, which EnterState sets, and
 * PerFrameUpdate refreshes its resources each frame.
 */
using UnityEngine;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_Recruit : ScreenState
	{
		RecruitTileMenu m_recruitTileMenu;
		
		public ScreenState_Recruit() { }
		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.recruitMenu.populateMenu(true, recruitUnit, recruitTroop,disband);
			enableDockedMenu(panel.recruitMenu, true);
           	panel.popupBgd.Visible = true;
			m_recruitTileMenu = panel.recruitMenu;
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.recruitMenu.Hide();
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
		}
		
		private void disband()
		{
			CustomSelfDrawPanel.CSDControl clickedControl = CustomSelfDrawPanel.StaticClickedControl;
			if (clickedControl != null) {
				// The clicked control's Data is passed on to a nested disband state.
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_DisbandTroops(clickedControl.Data));
			}
		}
		private void recruitTroop()
		{
			CustomSelfDrawPanel.CSDButton b3 = (CustomSelfDrawPanel.CSDButton)CustomSelfDrawPanel.StaticClickedControl;
			
			// A button that is inactive or hidden recruits nothing, and only a visible one plays
			// the failure sound.
			if (!b3.Active || !b3.Visible) {
				// Play a sound if this button is actually visible
				if (b3.Visible) {
					GameEngine.Instance.playInterfaceSound("UnitsPanel2_make_failed");
				}
				return;
			}		

			int numberMade = 0;
			int unitType = b3.Data;
			// Data packs a count and a troop type: each 1000 above the type counts one troop. For
			// example, 3072 becomes 2072, then 1072, then 72, giving three troops of type 72. A
			// value of 1000 or less means one troop.
			if (unitType > 1000) {
				while (unitType > 1000) {
					unitType -= 1000;
					numberMade++;
				}
			} else {
				numberMade = 1;
			}

			VillageMap villageMap = GameEngine.Instance.Village;
			if (villageMap != null) {
				// Only the sound depends on the type, and any unlisted type plays no sound but is
				// still passed to makeTroops.
				switch(unitType) {
				case 70:
					GameEngine.Instance.playInterfaceSound("BarracksPanel_make_peasants");
					break;
				case 72:
					GameEngine.Instance.playInterfaceSound("BarracksPanel_make_archers");
					break;
				case 73:
					GameEngine.Instance.playInterfaceSound("BarracksPanel_make_pikemen");
					break;
				case 71:
					GameEngine.Instance.playInterfaceSound("BarracksPanel_make_swordsmen");
					break;
				case 74:
					GameEngine.Instance.playInterfaceSound("BarracksPanel_make_catapults");
					break;
				case 100:
					GameEngine.Instance.playInterfaceSound("BarracksPanel_make_captain");
					break;				
				}
				villageMap.makeTroops(unitType, numberMade, false);
			}
			m_recruitTileMenu.populateMenu(false, recruitUnit, recruitTroop,disband);
		}
		private void recruitUnit()
		{
			CustomSelfDrawPanel.CSDButton clickedControl = (CustomSelfDrawPanel.CSDButton)CustomSelfDrawPanel.StaticClickedControl;
			// The clicked button is disabled before the Active check, so it is disabled even when
			// the recruit fails.
			clickedControl.Enabled = false;

			int unitID = clickedControl.Data;
			
			VillageMap villageMap = GameEngine.Instance.Village;
			// A missing village or an inactive button plays the failure sound. An active button
			// whose ID is not 1, 2 or 4 does nothing.
			if (villageMap != null && clickedControl.Active) {
				switch (unitID) {
				case 1:
					GameEngine.Instance.playInterfaceSound("UnitsPanel2_make_monks");
					villageMap.makePeople(4);
					break;
				case 2:
					GameEngine.Instance.playInterfaceSound("UnitsPanel2_make_traders");
					villageMap.makeTroops(-5);
					break;
				case 4:
					GameEngine.Instance.playInterfaceSound("UnitsPanel2_make_scouts");
					villageMap.makeTroops(76, 1, false);
					break;
				}
			} else {
				GameEngine.Instance.playInterfaceSound("UnitsPanel2_make_failed");
			}
			m_recruitTileMenu.populateMenu(false, recruitUnit, recruitTroop,disband);
		}
		
		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			m_recruitTileMenu.updateResources();
		}
	}
}
