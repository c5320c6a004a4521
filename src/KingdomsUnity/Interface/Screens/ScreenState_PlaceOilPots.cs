/*
 * A castle-edit state for placing oil pots. EnterState fills and docks the oil pots menu, clears
 * any selected regiment and starts troop placement. PerFrameUpdate updates the menu every frame,
 * and the menu's close callback returns to ScreenState_CastleEditMenu. ExitState hides the menu.
 */
using UnityEngine;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_PlaceOilPots : ScreenState
	{
		public ScreenState_PlaceOilPots()
			: base()
		{ }
		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.oilPotsMenu.populateMenu(GameEngine.Instance.Castle, new CSDControl.CSD_ClickDelegate(closeMenu));
			enableDockedMenu(panel.oilPotsMenu, true);
			GameEngine.Instance.Castle.DeselectRegiment();
			GameEngine.Instance.Castle.startPlacingTroops(75, false);
		}
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.oilPotsMenu.Hide();
		}
		void closeMenu()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleEditMenu());
		}
		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			panel.oilPotsMenu.Update();
		}
	}
}
