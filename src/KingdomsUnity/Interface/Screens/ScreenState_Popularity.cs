/*
 * Shows the docked popularity menu, whose buttons step tax, rations or ale up or down by one for
 * the current village. Tax and ration changes rebuild the menu straight after changeStats. Ale
 * changes instead set the village's ImportCallback to UpdateLevels, which rebuilds the menu when
 * invoked and then clears the callback. The menu is also refreshed every tick and can switch to
 * the world view or the castle view.
 */
using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_Popularity : ScreenState
	{
		/// <summary>
		/// Set in EnterState. PerTickUpdate and every handler use it, so they require EnterState to
		/// have run first.
		/// </summary>
		private PopularityTileMenu popularityMenu;
		
		public ScreenState_Popularity()
		{
		}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			popularityMenu = panel.popularityMenu;
			// Passes true on entry, while each later rebuild passes false.
			popularityMenu.populateMenu(
				true, increaseTax, decreaseTax,
				increaseRations, decreaseRations,
				increaseAle, decreaseAle,
				switchToMap,
				switchToCastle);
			enableDockedMenu(popularityMenu, true);
			panel.popupBgd.Visible = true;
		}
		
		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			popularityMenu.Refresh();
		}

		private void increaseTax()
		{
			// The three changeStats arguments are tax, rations and ale deltas. Here tax goes up by
			// one, and the menu is rebuilt immediately.
			GameEngine.Instance.Village.changeStats(1, 0, 0);
			popularityMenu.populateMenu(
				false, increaseTax, decreaseTax,
				increaseRations, decreaseRations,
				increaseAle, decreaseAle,
				switchToMap,
				switchToCastle);
		}
		
		private void decreaseTax()
		{
			GameEngine.Instance.Village.changeStats(-1, 0, 0);
			popularityMenu.populateMenu(
				false, increaseTax, decreaseTax,
				increaseRations, decreaseRations,
				increaseAle, decreaseAle,
				switchToMap,
				switchToCastle);
		}
		private void increaseRations()
		{
			GameEngine.Instance.Village.changeStats(0, 1, 0);
			popularityMenu.populateMenu(
				false, increaseTax, decreaseTax,
				increaseRations, decreaseRations,
				increaseAle, decreaseAle,
				switchToMap,
				switchToCastle);
		}
		
		private void decreaseRations()
		{
			GameEngine.Instance.Village.changeStats(0, -1, 0);
			popularityMenu.populateMenu(
				false, increaseTax, decreaseTax,
				increaseRations, decreaseRations,
				increaseAle, decreaseAle,
				switchToMap,
				switchToCastle);
		}
		
		private void increaseAle()
		{
			// The callback is set before changeStats so it is in place when the ale change calls
			// back, and the menu is rebuilt there rather than here.
			GameEngine.Instance.Village.ImportCallback = UpdateLevels;
			GameEngine.Instance.Village.changeStats(0, 0, 1);
		}
		
		private void decreaseAle()
		{
			GameEngine.Instance.Village.ImportCallback = UpdateLevels;
			GameEngine.Instance.Village.changeStats(0, 0, -1);
		}
		
		private void UpdateLevels()
		{
			popularityMenu.populateMenu(
				false, increaseTax, decreaseTax,
				increaseRations, decreaseRations,
				increaseAle, decreaseAle,
				switchToMap,
				switchToCastle);
			// Cleared after one rebuild, so the callback does not stay attached to the village
			// after this change.
			GameEngine.Instance.Village.ImportCallback = null;
		}
		
		public override void ExitState(TouchInterfacePanel panel){
			
            panel.popularityMenu.Hide();
			panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
		}
		
		private static void switchToMap()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}
		
		private static void switchToCastle()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleNormal());
		}
	}
}
