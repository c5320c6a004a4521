/*
 * Shows the rank-up menu as a docked popup. When the menu reports a rank-up, the screen switches
 * to the rank-up animation and passes along this state with the rank and subrank.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_RankUp : ScreenState
	{
		public ScreenState_RankUp()
		{
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
            panel.rankupMenu.populateMenu(true, OnRankUp);
            enableDockedMenu(panel.rankupMenu, true);
            
			panel.popupBgd.Visible = true;
		}


		private void OnRankUp(int rank, int subrank)
		{
			// A plain ChangeState, not a nested one. The animation gets this state so it can
			// return to it.
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_RankUpAnimation(this, rank, subrank));
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
            panel.rankupMenu.Hide();
            
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover();
		}

	}
}
