/*
 * Shows a store popup for buying a chosen card-pack offer in multiples, then sends the purchase to
 * the card pack manager and waits for its reply. EnterState builds a background and the popup,
 * then sets BuyAmount to 1, and the +1, +10 and +50 buttons raise it further; the setter caps the
 * value and refreshes the count label and the cost on the Buy button. Pressing Buy compares the
 * total cost with the profile's crowns. With too few crowns the same popup is rebuilt into a "not
 * enough crowns" panel; otherwise a loading overlay stays up until onBuyPackResponse shows an
 * alert and restarts the current state. The multiple is kept on InterfaceMgr.Instance rather than
 * in this object, and ExitState removes the popup and background.
 */
using System;
using System.Drawing;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

using AssetLoading;
using Stronghold.AuthClient;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel.CSDControl;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
	/// <summary>
	/// Holds the offer being bought and the controls whose text changes after they are built.
	/// </summary>
	class ScreenState_Store_BuyPacksPopup : ScreenState
	{
		/// <summary>
		/// Also reused by showNoCrownsPopup and used as the parent of the loading overlay, so
		/// removing it in ExitState removes every control built here.
		/// </summary>
		TouchStorePopup m_popup;
		/// <summary>
		/// Stays null until showBuyPopup runs, which is why the BuyAmount setter checks it.
		/// </summary>
		TouchStoreButton m_buyBtn;
		TouchStoreButton m_crownsAmount;
		TouchStoreButton m_packsAmount;
		CSDImage m_backgroundImg;

		CardTypes.CardOffer m_offerInfo;

		/// <summary>
		/// Set when a purchase request is sent and cleared only in onBuyPackResponse, so extra Buy
		/// taps send no second request while one is pending.
		/// </summary>
		bool m_isWaitingForBuy = false;
        
		public ScreenState_Store_BuyPacksPopup( CardTypes.CardOffer offerInfo ) => m_offerInfo = offerInfo;

		public int BuyAmount
		{
			// The count lives on InterfaceMgr.Instance, not in a field of this class.
			get => InterfaceMgr.Instance.BuyOfferMultiple;
			set
			{
				// Only an upper bound of 100 is applied. For example, 95 plus 10 gives 100, and 60
				// plus 50 also gives 100.
				InterfaceMgr.Instance.BuyOfferMultiple = Math.Min(value, 100);

				// These controls exist only after showBuyPopup has run, so the labels are
				// refreshed only once they are built.
				if ( m_packsAmount != null )	{
					m_packsAmount.SetText(BuyAmount.ToString("N", GameEngine.NFI));
					// Because the font size is reset to one sixth of the popup height on every
					// change, fitting always starts from the same base size.
					m_packsAmount.SetFontSize(m_popup.Height / 6);
					m_packsAmount.FitTextOnRow();
				}

				if ( m_buyBtn != null )	{
					// The total cost is the count times the unit price, for example 3 packs at 250
					// crowns each gives 750.
					int __cost = BuyAmount * m_offerInfo.CrownCost;
					m_buyBtn.SetTextAndImage(__cost.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
				}
			}
		}

		public override void EnterState( TouchInterfacePanel panel )
		{
			ignoreDXInput = true;

			panel.storeMenu_BuyPacks.Visible = true;
			// The buy-packs menu stays visible under the popup but is disabled while the popup is
			// open.
			panel.storeMenu_BuyPacks.Enabled = false;

			// The background is given goBack, the same action as the close button.
			m_backgroundImg = TouchStorePopup.CreateBackgroundImg( goBack );
			panel.addControl(m_backgroundImg);

			showBuyPopup(panel);
			// This runs after showBuyPopup so the controls exist and get refreshed. It also resets
			// the shared multiple to 1 each time the state is entered.
			BuyAmount = 1;
		}

		public override void ExitState( TouchInterfacePanel panel )
		{
			ignoreDXInput = false;

			panel.storeMenu_BuyPacks.Visible = false;
			panel.storeMenu_BuyPacks.Enabled = true;

			panel.removeControl(m_popup);
			panel.removeControl(m_backgroundImg);
		}

		private void showBuyPopup( TouchInterfacePanel panel )
		{
			/// Create the popup panel.
			m_popup = new TouchStorePopup(new Size((int)(UnityEngine.Screen.width * 0.475f), (int)(UnityEngine.Screen.height * 0.5f)));
			m_popup.SetColor( TouchStorePanel.Blue );
			m_popup.setClickDelegate(()=>{});
			panel.addControl( m_popup );

			/// Create the 'Buy' button.
			m_buyBtn = new TouchStoreButton(new Size((int)(m_popup.Width * 0.4f), (int)(m_popup.Height * 0.275f)));
			// Shows the price of a single pack; EnterState overwrites this straight away through
			// BuyAmount.
			m_buyBtn.SetTextAndImage( m_offerInfo.CrownCost.ToString("N", GameEngine.NFI), GFXLibrary.store_coin );
			m_buyBtn.SetColor( TouchStoreButton.Blue );
			m_buyBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
			m_buyBtn.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());
			m_buyBtn.setClickDelegate( buyPacks );
			m_buyBtn.animationType = ButtonAnimationTypes.EASE;
			// The button is centred horizontally, and its top is set just above the popup's bottom
			// edge less padding. As a result it, and the amount row placed under it, extend below
			// the popup's nominal height.
			m_buyBtn.Position = new Point((m_popup.Width / 2) - (m_buyBtn.Width / 2 ), m_popup.Height - m_popup.GetPadding().Y - (m_buyBtn.GetPadding().Y / 2));
			m_popup.addControl( m_buyBtn );

			/// Create the players current amount of crowns.
			m_crownsAmount = new TouchStoreButton(new Size((int)(m_popup.Width * 0.225f), m_popup.Height / 6), GFXLibrary.store_clear_inset_L, GFXLibrary.store_clear_inset_M, GFXLibrary.store_clear_inset_R);
			m_crownsAmount.SetTextAndImage(GameEngine.Instance.World.ProfileCrowns.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
			m_crownsAmount.SetColor(TouchStoreButton.Blue_SolidInset);
			m_crownsAmount.SetLabelFont(FontManager.GetFont("Arial", (float)(m_crownsAmount.Height / 5), FontStyle.Regular));
			// Right-aligned inside the padding and raised by three quarters of its own height, so
			// its lower quarter overlaps the Buy button's top.
			m_crownsAmount.Position = new Point(m_popup.Width - m_crownsAmount.Width - m_popup.GetPadding().X, m_buyBtn.Rectangle.Top - (int)(m_crownsAmount.Height * 0.75f));
			m_popup.addControl(m_crownsAmount);

			/// Create the players amount of packs to buy.
			m_packsAmount = new TouchStoreButton(new Size((int)(m_crownsAmount.Width * 0.9f), (int)(m_crownsAmount.Height * 1.5f)), GFXLibrary.store_solid_inset_L, GFXLibrary.store_solid_inset_M, GFXLibrary.store_solid_inset_R);
			m_packsAmount.SetText(BuyAmount.ToString("N", GameEngine.NFI));
			m_packsAmount.SetLabelColor(AssetLoader.styleManager.DarkTextColor());
			m_packsAmount.SetColor(TouchStoreButton.Blue_SolidInset);
			// Takes whichever position is further left, either just left of the crowns box or
			// centred. For example, with a popup width of 800, the crowns box at 560 and a width
			// of 162, the choices are 398 and 319, so it is centred at 319.
			int left = Math.Min(m_crownsAmount.Rectangle.Left - m_packsAmount.Width, (m_popup.Width / 2) - (m_packsAmount.Width / 2));
			m_packsAmount.Position = new Point(left, m_buyBtn.Rectangle.Top - (int)(m_packsAmount.Height * 0.75f));
			m_popup.addControl(m_packsAmount);

			CSDLabel __buyText = CSDLabel.ButtonText();
			__buyText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			__buyText.SetColor(AssetLoader.styleManager.DarkTextColor());
			__buyText.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 10), FontStyle.Regular);
			__buyText.Text = SK.Text("GENERIC_Buy", "Buy").ToUpper() + ":";
			__buyText.Height = m_packsAmount.Height;
			__buyText.Width = __buyText.TextSize.Width;
			// The "BUY:" label sits directly left of the pack count, shares its top and is as wide
			// as its text.
			__buyText.Position = new Point(m_packsAmount.Rectangle.Left - __buyText.Width, m_packsAmount.Y);
			m_popup.addControl(__buyText);

			/// Setup the preview. 
			BaseImage __packImg = GameEngine.Instance.cardPackManager.getCardPackBaseImage(m_offerInfo.Category);
			// The longer side of the image is scaled to match the crowns box's top y. For example,
			// a 300x400 image with a crowns top of 200 gives a scale of 0.5 and a size of 150x200.
			float __ratio = Math.Max(__packImg.Width, __packImg.Height);
			float __scale = m_crownsAmount.Rectangle.Top / __ratio;

            CSDImage __image = new CSDImage();
			__image.Image = __packImg;
			__image.Size = new Size((int)(__packImg.Width * __scale), (int)(__packImg.Height * __scale));
			// Right-aligned inside the padding, with its bottom resting on the pack count's top.
			__image.Position = new Point(m_popup.Width  - __image.Width - m_popup.GetPadding().X, m_packsAmount.Rectangle.Top - __image.Height);
			m_popup.addControl(__image);

			/// Setup the amount of packs the player owns.
			int __packsOwned = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(m_offerInfo.Category);

            CSDImage __circle = new CSDImage();
			__circle.Image = GFXLibrary.store_circle;
			// The badge is a fifth of the preview height and is pushed a quarter of its width past
			// the preview's left edge.
			__circle.Size = new Size(__image.Height / 5, __image.Height / 5);
			__circle.Position = new Point(-(__circle.Width / 4), (int)(__circle.Height * 1.25f));
			// Green when at least one pack in this category is owned, yellow when none are.
			__circle.SetColor( (__packsOwned > 0) ? Color.FromArgb(84, 221, 10) : Color.FromArgb(255, 216, 10) );
			__image.addControl(__circle);

			CSDLabel __packsOwnedText = CSDLabel.ButtonText();
			__packsOwnedText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			__packsOwnedText.SetColor(AssetLoader.styleManager.DarkTextColor());
			__packsOwnedText.Font = FontManager.GetFont("Arial", (float)(__circle.Height / 4), FontStyle.Regular);
			__packsOwnedText.Text = __packsOwned.ToString("N", GameEngine.NFI);
			__packsOwnedText.Size = new Size((int)(__circle.Width * 0.6f), (int)(__circle.Height * 0.6f));
			// The text box is 60% of the circle's size and centred inside it before the text is
			// fitted.
			__packsOwnedText.Position = new Point((__circle.Width / 2) - (__packsOwnedText.Width / 2), (__circle.Height / 2) - (__packsOwnedText.Height / 2));
			__packsOwnedText.FitTextInSize();
			__circle.addControl(__packsOwnedText);

			/// Setup the main description for the offer.
			string __desc = GameEngine.Instance.cardPackManager.getCardPackLocalizedStringID(m_offerInfo.Category);
			CSDLabel __category = CSDLabel.ButtonText();
			__category.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			__category.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 15), FontStyle.Regular);
			__category.SetColor(AssetLoader.styleManager.DarkTextColor());
			__category.Text = SK.Text(__desc);
			// Limited to the space left of the preview so the title cannot run under the image.
			__category.Width = Math.Min(__category.TextSize.Width, __image.Rectangle.Left - m_popup.GetPadding().X);
			// The height is measured with the label's own Unity GUIStyle, so it depends on the
			// font and not on the title text.
			UnityEngine.Vector2 size = __category.FontUnityStyle.CalcSize(new UnityEngine.GUIContent("\n"));
			__category.Height = (int)size.y;
			__category.FitTextInSize();
			__category.Position = new Point(m_popup.GetPadding().X, m_popup.GetPadding().Y);
			m_popup.addControl(__category);

			// The description key is the category key plus "_desc", and it falls back to an empty
			// string.
			string __descText = SK.Text(__desc + "_desc", string.Empty);
			CSDLabel __descriptor = CSDLabel.ButtonText();
			__descriptor.Alignment = CSD_Text_Alignment.CENTER_LEFT;
			// Never larger than three quarters of the title's font size.
			__descriptor.Font = FontManager.GetFont("Arial", Math.Min((float)(m_popup.Height / 15), __category.FontUnityStyle.fontSize * 0.75f), FontStyle.Regular);
			__descriptor.SetColor(AssetLoader.styleManager.DarkTextColor());
			__descriptor.Text = __descText;
			__descriptor.Width = __image.Rectangle.Left - m_popup.GetPadding().X;
			// Fills the vertical gap between the bottom of the title and the top of the pack
			// count.
			__descriptor.Height = m_packsAmount.Rectangle.Top - __category.Rectangle.Bottom;
			__descriptor.FitTextInSize();
			__descriptor.Position = new Point(m_popup.GetPadding().Y, __category.Rectangle.Bottom);
			m_popup.addControl(__descriptor);

			/// Add the close button for the popup.
			m_popup.AddCloseButton( goBack );

			/// Create Buy amount buttons.
			Size selectionSize = new Size((m_popup.Width - m_popup.GetPadding().X) / 3, m_buyBtn.Height);

			// Each amount button is a third of the width left after padding. The row starts half a
			// padding in, just under the Buy button.
			TouchStoreButton __addOne = new TouchStoreButton(selectionSize);
			__addOne.SetColor( TouchStoreButton.Blue );
			__addOne.Position = new Point(m_popup.GetPadding().X / 2, m_buyBtn.Rectangle.Bottom);
			__addOne.SetText("+1");
			__addOne.animationType = ButtonAnimationTypes.EASE;
			__addOne.setClickDelegate( ()=>{ BuyAmount++; } );
			m_popup.addControl(__addOne);

			TouchStoreButton __addTen = new TouchStoreButton(selectionSize);
			__addTen.SetColor( TouchStoreButton.Blue );
			__addTen.Position = new Point(__addOne.Rectangle.Right, m_buyBtn.Rectangle.Bottom);
			__addTen.SetText("+10");
			__addTen.animationType = ButtonAnimationTypes.EASE;
			__addTen.setClickDelegate( ()=>{ BuyAmount += 10; } );
			m_popup.addControl(__addTen);

			TouchStoreButton __addAll = new TouchStoreButton(selectionSize);
			__addAll.SetColor( TouchStoreButton.Blue );
			__addAll.Position = new Point(__addTen.Rectangle.Right, m_buyBtn.Rectangle.Bottom);
			__addAll.SetText("+50");
			__addAll.animationType = ButtonAnimationTypes.EASE;
			// Adds 50 to the count, and the setter still caps the result at 100.
			__addAll.setClickDelegate( ()=>{ BuyAmount += 50; } );
			m_popup.addControl(__addAll);
		}
		
		/// <summary>
		/// Reuses m_popup instead of creating a new panel, so ExitState's removal still cleans it
		/// up. The close button is added again after the clear, and the panel is resized and
		/// centred again.
		/// </summary>
		private void showNoCrownsPopup()
		{
			/// Clears the asset popup so that we can repurpose it.
			m_popup.ClearPanel();
			m_popup.Size = new Size((int)(UnityEngine.Screen.width * 0.425f), (int)(UnityEngine.Screen.height * 0.4f));
			m_popup.AddCloseButton( goBack );
			m_popup.CenterPanel();

			/// Create the buy crowns button.
			TouchStoreButton buyCrowns = new TouchStoreButton(new Size((int)(m_popup.Width * 0.4f), (int)(m_popup.Height * 0.3f)));
			buyCrowns.SetText(SK.Text("BuyCrownsPanel_Buy_Crowns", "Buy Crowns"));
			buyCrowns.SetColor( TouchStoreButton.Blue );
			buyCrowns.SetLabelColor(AssetLoader.styleManager.LightTextColor());
			buyCrowns.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());
			buyCrowns.setClickDelegate( goToBuyCrowns );
			buyCrowns.animationType = ButtonAnimationTypes.EASE;
			buyCrowns.Position = new Point((m_popup.Width / 2) - (buyCrowns.Width / 2 ), m_popup.Height - m_popup.GetPadding().Y - (buyCrowns.GetPadding().Y));
			m_popup.addControl(buyCrowns);
			
			/// Create the text to describe that crowns are required.
			CSDLabel text = CSDLabel.ButtonText();
			text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			text.SetColor(AssetLoader.styleManager.DarkTextColor());
			text.Font = FontManager.GetFont("Arial", (float)(m_popup.Height / 9), FontStyle.Regular);
			text.Text = SK.Text("TOUCH_Z_NotEnoughCrowns", "You Don't Have Enough Crowns");
			text.Width = m_popup.Width - (m_popup.GetPadding().X * 2);
            text.FitTextOnRow();
			text.Height = text.TextSize.Height;
			// Placed just above the Buy Crowns button, about 1.1 text heights up, offset by the
			// button's padding.
			text.Position = new Point((m_popup.Width / 2) - (text.Width / 2), buyCrowns.Rectangle.Top - (int)(text.Height * 1.1f) + buyCrowns.GetPadding().Y);
			m_popup.addControl(text);

			/// Create the preview.
			BaseImage __technique = GFXLibrary.store_buy_crowns_7;
			float technique_ratio = Math.Max(__technique.Width, __technique.Height);
			// The longer side of the image is scaled to the text's top plus the padding, and the
			// image is centred with its bottom on the text's top.
			float technique_scale = (text.Rectangle.Top + m_popup.GetPadding().Y) / technique_ratio;

            CSDImage __techniqueImg = new CSDImage();
			__techniqueImg.Image = __technique;
			__techniqueImg.Size = new Size((int)(__technique.Width * technique_scale), (int)(__technique.Height * technique_scale));
			__techniqueImg.Position = new Point((m_popup.Width  / 2) - (__techniqueImg.Width / 2), text.Rectangle.Top - __techniqueImg.Height);
			m_popup.addControl(__techniqueImg);
		}
		
		private void buyPacks()
		{
			if ( !m_isWaitingForBuy )
			{
				int __cost = BuyAmount * m_offerInfo.CrownCost;
				// Checked before any request is sent. For example, 4 packs at 250 crowns cost
				// 1000, which exceeds 900 crowns, so the no-crowns panel is shown and nothing is
				// purchased.
				if ( __cost > GameEngine.Instance.World.ProfileCrowns )	{
					showNoCrownsPopup();
					return;
				}

				// The result arrives through onBuyPackResponse, which clears the waiting flag.
				GameEngine.Instance.cardPackManager.PurchasePack(m_offerInfo, onBuyPackResponse);
				m_isWaitingForBuy = true;

				/// Create the loading text.
				CSDLabel text = CSDLabel.ButtonText();
				text.SetColor(AssetLoader.styleManager.DarkTextColor());
				text.Font = FontManager.GetFont("Arial", 40f, FontStyle.Regular);
				text.Text = SK.Text("TOUCH_Z_BuyingPacks", "Buying Card Packs") + "...";
				text.Width = text.TextSize.Width;
				text.Height = text.TextSize.Height;

				/// Create the loading popup to center the text.
				TouchStorePopup loadingPopup = new TouchStorePopup(new Size((int)(UnityEngine.Screen.width * 0.425f), (int)(UnityEngine.Screen.height * 0.4f)));
				loadingPopup.SetLabelOnly(text);
				// As a child of m_popup, its position is relative to m_popup, which centres it
				// over the purchase popup.
				loadingPopup.Position = new Point((m_popup.Width / 2) - (loadingPopup.Width / 2), (m_popup.Height / 2) - (loadingPopup.Height / 2));
				loadingPopup.SetColor( TouchStorePanel.Blue );
				m_popup.addControl(loadingPopup);
				
				/// Create the background so that panel will appear on top of the background.
				CSDImage __background = TouchStorePopup.CreateBackgroundImg( ()=>{} );
				__background.Position = new Point((loadingPopup.Width / 2) - (__background.Width / 2), (loadingPopup.Height / 2) - (__background.Height / 2));
				loadingPopup.addControlAtBack(__background);
			}
		}
		
		private void goToBuyCrowns()
		{
			// Opens the crown store with the store main menu as its back target.
			ScreenState __screen = new ScreenState_Store_BuyCrowns();
			__screen.SetBackState(new ScreenState_Store_MainMenu());
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(__screen);
		}

		private void onBuyPackResponse( ICardsResponse response )
		{
			// A success code of 1 is treated as success. Any other code is added to the failure
			// alert so the player can see it.
			if ( response.SuccessCode != 1 ) {
				InterfaceMgr.Instance.showAlert( SK.Text("TOUCH_X_PurchaseFailed", "Purchase Failed") + " " + response.SuccessCode );
			} else {
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_PurchaseSuccessful", "Purchase successful"));
			}
			
			// Cleared before the restart so a later purchase can be sent.
			m_isWaitingForBuy = false;
			InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
		}
		
		private void goBack()
		{
			// Shared by the background and every close button added in this class.
			InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
		}
	}
}
