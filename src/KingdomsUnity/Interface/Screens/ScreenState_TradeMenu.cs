/*
 * Screen state that shows the popup background and the panel's docked trade menu while active, and
 * initialises the menu with both village IDs and the transfer flag on entry. ExitState undoes
 * this: the background goes off, any popover closes and the menu is hidden.
 */
using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Opens the docked trade menu on the stockpile category for a pair of villages, trading or
	/// transferring.
	/// </summary>
	internal class ScreenState_TradeMenu : ScreenState
	{
		private int sourceVillageID;
		private int targetVillageID;
		private bool isTransfer;

		public ScreenState_TradeMenu(int sourceVillageID, int targetVillageID, bool isTransfer)
		{
			this.sourceVillageID = sourceVillageID;
			this.targetVillageID = targetVillageID;
			this.isTransfer = isTransfer;
		}

		public override void EnterState (TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = true;
			// The menu is docked before InitMenu fills it.
			enableDockedMenu(panel.tradeMenu, true);
			panel.tradeMenu.InitMenu(sourceVillageID, targetVillageID, isTransfer);
		}
		
		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.closePopover();
			panel.tradeMenu.Hide();
		}
	}
}
