using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Docked menu listing house applications for voting. It is shown over the dimmed popup
	/// background.
	/// </summary>
	class ScreenState_HouseApplicationVote : ScreenState
	{
		public ScreenState_HouseApplicationVote () : base()
		{
		}

		/// <summary>
		///  Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			// The menu is docked before it is populated. ExitState hides it and closes any popover
			// opened from it.
			enableDockedMenu(panel.houseapplicationsMenu, true);
			panel.houseapplicationsMenu.populateMenu (); 
			panel.popupBgd.Visible = true;
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.houseapplicationsMenu.Hide ();
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover ();
		}
	}
}
