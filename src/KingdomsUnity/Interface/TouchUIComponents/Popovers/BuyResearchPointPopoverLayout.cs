/*
 * Popover for buying research points with gold. A title, a gold resource circle and a buy button
 * are stacked top to bottom, and the layout's height ends at the button. update fills the button
 * text with the current gold price and enables the button only when the player's gold covers it;
 * update runs once, in the constructor. A tap buys, shows an alert, hides the popover and then
 * calls the callback given at construction, if any.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.Popovers
{
	internal class BuyResearchPointPopoverLayout : CSDControl
	{
	
		CSDLabel currentLabel = CSDLabel.ButtonText();
		private TouchResourceCircle gold;
		private CSDButton buyButton = new CSDButton();

		private CSDControl.CSD_ClickDelegate purchaseCallback;

		public BuyResearchPointPopoverLayout ( CSDControl.CSD_ClickDelegate callback ) : base()
		{
			Size = new Size( 300 * InterfaceMgr.UIScale , 300 * InterfaceMgr.UIScale );
			currentLabel.Size = Size;
			currentLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
			currentLabel.Text = SK.Text( "Research_Research_Points" , "Research Points" );
			currentLabel.Height = currentLabel.TextSize.Height;
			addControl( currentLabel );

			gold = new TouchResourceCircle( GameResource.GOLD );
			addControl(gold);
			
			gold.centerHorizontally( currentLabel.Rectangle.Bottom );
			
			
			buyButton.SetAsWideResourceCircle( InterfaceMgr.minButtonSize.Width * 3 , GFXLibrary.GameResourceImage( GameResource.RESEARCH_POINTS ) );

			buyButton.Text.Text = SK.Text( "TOUCH_X_BuyFor" , "Buy for" );
			
			buyButton.setClickDelegate( this.clickBuy );

			addControl( buyButton );
			buyButton.centerHorizontally( gold.Rectangle.Bottom );
			
			Height = buyButton.Rectangle.Bottom;

			purchaseCallback = callback;
			
			update();
		}
		
		private void update()
		{
			double goldCost = GameEngine.Instance.World.UserResearchData.calcPointGoldCost ( GameEngine.Instance.cardsManager.UserCardData , GameEngine.Instance.LocalWorldData );
			// The price uses the "N" numeric format with GameEngine.NFI, and the localised gold
			// word is then appended.
			buyButton.Text.Text = SK.Text( "TOUCH_X_BuyFor" , "Buy for" ) +" "+ goldCost.ToString ("N" , GameEngine.NFI );
			buyButton.Text.Text = buyButton.Text.Text +" "+ SK.Text( "GENERIC_Gold" , "Gold" )  ;
			
			// Equal amounts pass, so a cost of 500 with exactly 500 gold enables the button.
			if ( goldCost <= GameEngine.Instance.World.getCurrentGold() )
				buyButton.Enabled = true;
			else
				buyButton.Enabled = false;

		}
		
		private void clickBuy()
		{
			GameEngine.Instance.World.buyResearchPoint();

			InterfaceMgr.Instance.showAlert ( SK.Text( "Touch_PurchaseSuccessful" , "Purchase successful" ) );

			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			
			if ( purchaseCallback != null ) purchaseCallback();
		}



	}
}
