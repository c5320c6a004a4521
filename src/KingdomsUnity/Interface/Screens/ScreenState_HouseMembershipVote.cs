using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Docked menu for house membership votes. It is shown over the dimmed popup background.
	/// </summary>
	class ScreenState_HouseMembershipVote : ScreenState
	{
		public ScreenState_HouseMembershipVote () : base()
		{
		}

		/// <summary>
		///  Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			// The menu is docked and then filled. ExitState hides the menu, the background and any
			// open popover.
			enableDockedMenu(panel.houseMembershipMenu, true);
			panel.houseMembershipMenu.populateMenu ();
			panel.popupBgd.Visible = true;
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.houseMembershipMenu.Hide ();
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover ();
		}
	}
}
