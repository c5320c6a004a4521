using KingdomsUnity.GameWorld;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Opens the docked trade menu in trade mode on the stockpile category for a pair of villages.
	/// </summary>
	internal class ScreenState_TradeMenu : ScreenState
	{
		private int sourceVillageID;
		private int targetVillageID;

		public ScreenState_TradeMenu(int sourceVillageID, int targetVillageID)
		{
			this.sourceVillageID = sourceVillageID;
			this.targetVillageID = targetVillageID;
		}

		public override void EnterState (TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = true;
			enableDockedMenu(panel.tradeMenu, true);
			panel.tradeMenu.InitTradeMode(sourceVillageID, targetVillageID, TradeCategory.Stockpile, false);
		}
		
		public override void ExitState (TouchInterfacePanel panel)
		{
			panel.popupBgd.Visible = false;
			// Closes any popover the trade menu opened before hiding the menu itself.
			InterfaceMgr.Instance.closePopover();
			panel.tradeMenu.Hide();
		}
	}
}
