/*
 * A state shown while a castle regiment is selected. EnterState checks that a selection exists,
 * subscribes to the deselect event, makes regiments selectable and docks the regiment menu filled
 * from the castle map. Deselecting moves to ScreenState_PlaceDefensiveTroops. ExitState
 * unsubscribes, leaves regiments selectable and hides the menu.
 */
using UnityEngine;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Castle
{
	public class ScreenState_RegimentSelected : ScreenState
	{
		public ScreenState_RegimentSelected()
			: base()
		{
		}
		public override void EnterState(TouchInterfacePanel panel)
		{

			if (GameEngine.Instance.Castle.SelectedRegiment() == null)
			{
				// something has gone wrong.  Display a message and go back to the default screen state
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_NothingSelected", "Nothing selected"));
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
			}
			CastleInputState.OnDeselectRegiment += new CastleInputState.SelectionDelegate(deselect);
			CastleMap map = GameEngine.Instance.Castle;
			map.RegimentsSelectable = true;
			panel.regimentMenu.populateMenu(GameEngine.Instance.Castle);
			enableDockedMenu(panel.regimentMenu, false);
		}
		private void deselect()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceDefensiveTroops());
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			// Removing with a new delegate instance still unsubscribes the handler added in
			// EnterState, because delegates to the same method on the same object compare equal.
			CastleInputState.OnDeselectRegiment -= new CastleInputState.SelectionDelegate(deselect);
			CastleMap map = GameEngine.Instance.Castle;
			map.RegimentsSelectable = true;
			panel.regimentMenu.Hide();
		}
	}
}
