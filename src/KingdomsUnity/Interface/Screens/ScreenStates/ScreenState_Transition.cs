/*
 * Shows the overlay's transition screen on entry and hides it again on exit, with no other work.
 */
namespace KingdomsUnity.Interface.Screens.ScreenStates
{
	internal class ScreenState_Transition : ScreenState
	{
			
		public ScreenState_Transition() : base () {}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			Kingdoms.InterfaceMgr.Instance.getTouchOverlay().showTransition();
		}
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			Kingdoms.InterfaceMgr.Instance.getTouchOverlay().hideTransition();
		}
	}
}
