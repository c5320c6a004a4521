/*
 * Adds one wide button under the building name that opens the trade screen for the current village
 * and its parent village. Tapping it changes the touch interface through a reversible state
 * change.
 */
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.Popovers;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	public class MarketBuildingPopoverLayout : VillageBuildingPopoverLayout
	{
		public MarketBuildingPopoverLayout (VillageMapBuilding building) : base(building)
		{
			CSDButton btnTrade = new CSDButton ();
			btnTrade.SetAsWideResourceCircle (ButtonWidth, GFXLibrary.VillageTabBar_5_Normal);
			btnTrade.setClickDelegate (openTrade);
			btnTrade.SetColor (AssetLoader.styleManager.ButtonNormalColor ());
			btnTrade.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			btnTrade.Text.Text = SK.Text ("TRADE_Stock_Exchange", "Stock Exchange");
			addControl (btnTrade, -1);
			btnTrade.centerHorizontally (buildingName.Rectangle.Bottom + InterfaceMgr.padding*2);

			// The popover's height ends at the button's bottom edge, so the button must be placed
			// before Height is set.
			Height = btnTrade.Rectangle.Bottom;
		}
		private void openTrade()
		{
			int villageID = GameEngine.Instance.Village.VillageID;
			// Asks the world for the parent of the current village; both IDs are passed to the
			// trade menu.
			int parentID = GameEngine.Instance.World.getVillageParent (GameEngine.Instance.Village.VillageID);
			InterfaceMgr.Instance.GetTouchInterface ().ChangeStateReversible (new ScreenState_TradeMenu (villageID,parentID,true));
		}
	}
}
