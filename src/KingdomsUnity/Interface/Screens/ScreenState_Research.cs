/*
 * Shows the research menu as a docked popup. The category passed to the constructor is stored on
 * InterfaceMgr as the selected research category, and EnterState reads it back from there.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_Research : ScreenState
	{
		public ScreenState_Research(int category)
		{
			// Set at construction time, before EnterState runs, so the menu opens on this
			// category.
			InterfaceMgr.Instance.SelectedResearchCategory = category;
		}
						
		public override void EnterState(TouchInterfacePanel panel)
		{
			// Closes any popover still open before the research menu is docked.
			InterfaceMgr.Instance.closePopover();

            panel.researchMenu.populateMenu(InterfaceMgr.Instance.SelectedResearchCategory, true);
            enableDockedMenu(panel.researchMenu, true);

			panel.popupBgd.Visible = true;

		}

		public override void ExitState(TouchInterfacePanel panel)
		{
            panel.researchMenu.Hide();
            
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover();
		}

	}
}
