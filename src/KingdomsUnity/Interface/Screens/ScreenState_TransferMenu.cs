/*
 * Screen state that opens the panel's docked trade menu in transfer mode for a source and a target
 * village, then hides the popup background, any popover and the menu again on exit.
 */
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_TransferMenu : ScreenState
	{
		private int sourceVillageID;
		private int targetVillageID;

		public ScreenState_TransferMenu(int sourceVillageID, int targetVillageID)
		{
			this.sourceVillageID = sourceVillageID;
			this.targetVillageID = targetVillageID;
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = true;
			enableDockedMenu(panel.tradeMenu, true);
			// The transfer flag is always true here.
			panel.tradeMenu.InitMenu(sourceVillageID, targetVillageID, true);
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = false;
			Kingdoms.InterfaceMgr.Instance.closePopover();
			panel.tradeMenu.Hide();
		}
	}
}
