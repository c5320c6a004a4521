/*
 * Two tutorial steps. Each one blocks normal input, turns off resource info popups and leads the
 * player to one control before moving to the next step. The rations step docks the popularity menu
 * and makes its Raise button the isolated control. It checks every tick until the rations level
 * reaches 5, then changes to ScreenState_FTUELowerTaxes. The build step shows the village build
 * menu with a focus arrow. Picking the building starts ScreenState_FTUEPlaceVillageBuilding, which
 * is given the stone quarry step to follow it. ExitState undoes the input and popup flags that
 * EnterState set.
 */
using System.Drawing;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using UnityEngine;

using SK = CommonTypes.SK;

namespace KingdomsUnity.Interface.Screens {
	class ScreenState_FTUEIncreaseRations : ScreenState {
		
		private PopularityTileMenu popularityMenu;
		
		public ScreenState_FTUEIncreaseRations() {
			
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			this.ignoreDXInput = true;
			makeSureVillageIsShowing();
			popularityMenu = panel.popularityMenu;
			TouchResourceCircle.AllInfoPopupsDisabled = true;
			enableDockedMenu(popularityMenu, false);
			// Only the raise and lower rations callbacks are passed in; every other slot of the
			// menu is null.
			popularityMenu.populateMenu(false, null, null, increaseRations, decreaseRations, null, null, null, null);
			CustomSelfDrawPanel.IsolatedControl = popularityMenu.RationsTile.RaiseButton;
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_TOP_RIGHT;
            panel.showTutorialGuy(SK.Text("Touch_FTUEIncreaseRations", "Let's increase our popularity by raising our food rations. Tap RAISE twice to set TRIPLE RATIONS."));
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			this.ignoreDXInput = false;
			panel.hideTutorialGuy();
			TouchResourceCircle.AllInfoPopupsDisabled = false;
			panel.popularityMenu.Hide();
		}

		public override void PerTickUpdate(TouchInterfacePanel panel) {
			panel.popularityMenu.Refresh();
			// The menu is refreshed before the check, so the tile already shows the new level on
			// the tick that moves on. The isolated control is cleared here before the state
			// changes.
			if (GameEngine.Instance.Village.m_rationsLevel == 5) {
				CustomSelfDrawPanel.IsolatedControl = null;
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUELowerTaxes());
			}
		}

		private void increaseRations() {
			GameEngine.Instance.Village.changeStats(0, 1, 0);
			// The menu is rebuilt after every change so it shows the new level. The Raise button
			// is isolated again only while the level is below 5; from 5 on, PerTickUpdate takes
			// over.
			popularityMenu.populateMenu(false, null, null, increaseRations, decreaseRations, null, null, null, null);
			if (GameEngine.Instance.Village.m_rationsLevel < 5) {
				CustomSelfDrawPanel.IsolatedControl = popularityMenu.RationsTile.RaiseButton;
			}
		}

		private void decreaseRations() {
			// Lowering the level rebuilds the menu but leaves the isolated control as it was.
			GameEngine.Instance.Village.changeStats(0, -1, 0);
			popularityMenu.populateMenu(false, null, null, increaseRations, decreaseRations, null, null, null, null);
		}
	}
	class ScreenState_FTUEPickWoodcutterFromBuildMenu : ScreenState {

		public ScreenState_FTUEPickWoodcutterFromBuildMenu() {
		}
		

		public override void EnterState(TouchInterfacePanel panel) {
			this.ignoreDXInput = true;
			makeSureVillageIsShowing();
			enableDockedMenu(panel.villageBuildMenu, true);
			panel.villageBuildMenu.populateBuildMenu(3002, clickBuild);
			TouchResourceCircle.AllInfoPopupsDisabled = true;

			// This is a strip along the bottom edge, two minimum buttons wide and centred. With a
			// 1024x768 screen and a 64x64 minimum it is x=448, y=704, 128 by 64.
			Rectangle r = new Rectangle(Screen.width / 2 - InterfaceMgr.minButtonSize.Width,
				Screen.height - InterfaceMgr.minButtonSize.Height , InterfaceMgr.minButtonSize.Width * 2, InterfaceMgr.minButtonSize.Height);
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(r, TouchUIComponents.FocusArrow.Direction.RIGHT);
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			this.ignoreDXInput = false;
			panel.villageBuildMenu.Hide();
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
			TouchResourceCircle.AllInfoPopupsDisabled = false;
		}
		private void clickBuild() {
			ScreenState nextState = new ScreenState_FTUEPickStoneQuarryFromBuildMenu();
			// Building type 6 goes at tile (14,13). The quarry step is made now and handed over,
			// so the placement state knows which step comes after it.
			ScreenState buildScreenState = new ScreenState_FTUEPlaceVillageBuilding(6, nextState, new Point(14, 13));
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(buildScreenState);
		}

		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			panel.villageBuildMenu.Update();
		}
		
	}

	
}
