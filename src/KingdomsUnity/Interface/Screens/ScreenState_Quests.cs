/*
 * Shows the quest menu as a docked popup over the popup background. It hides the menu and
 * background again and closes the popover on exit.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_Quests : ScreenState
	{
		public ScreenState_Quests()
		{

		}

		public override void EnterState(TouchInterfacePanel panel)
		{
            panel.questMenu.populateMenu(true);
            enableDockedMenu(panel.questMenu, true);
            
			panel.popupBgd.Visible = true;

		}

		public override void ExitState(TouchInterfacePanel panel)
		{
            panel.questMenu.Hide();
        
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover();
		}

	}
}
