using System.Drawing.Drawing2D;
using CSD = Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Docked research tree for a single category.
	/// </summary>
	internal class ScreenState_ResearchTree : ScreenState
	{
		public ScreenState_ResearchTree(int category)
		{
			// The category is stored on InterfaceMgr when the state is constructed, not on entry.
			// EnterState then reads it back, so other code can see the chosen category.
			InterfaceMgr.Instance.SelectedResearchCategory = category;
		}

		/// <summary>
		/// Called when we enter this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void EnterState (TouchInterfacePanel panel)
		{
			panel.researchTreeMenu.populateMenu(InterfaceMgr.Instance.SelectedResearchCategory,true);
			enableDockedMenu(panel.researchTreeMenu, true);
			panel.popupBgd.Visible = true;
		}

		/// <summary>
		///  Called when we exit this state.
		/// </summary>
		/// <param name="panel">TouchInterfacePanel</param>
		public override void ExitState (TouchInterfacePanel panel)
		{
			// The menu, the background and any popover opened from the tree are all closed
			// together.
			panel.researchTreeMenu.Hide ();
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover ();
		}
	}
}
