using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Covers the screen with the transition for one tick while the request just sent gets under
	/// way, then moves on to the next state.
	/// </summary>
	class ScreenState_ConnectingAnimation : ScreenState
	{
		private ScreenState m_nextState;

		public ScreenState_ConnectingAnimation(ScreenState nextState)
		{
			m_nextState = nextState;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().showTransition();
			ignoreDXInput = true;
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.getTouchOverlay().hideTransition();
			ignoreDXInput = false;
		}

		public override void PerTickUpdate(TouchInterfacePanel panel)
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
		}
	}
}
