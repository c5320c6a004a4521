/*
 * Shows a confirmation popup for buying one premium offer with crowns and, once the server
 * accepts, applies the offer's rewards to the local game state. EnterState builds a full-screen
 * background and the popup, and ExitState removes both. Tapping the price button sends one
 * asynchronous purchase request. While that request is outstanding, m_isWaiting and the disabled
 * button block repeat taps. purchaseOfferCallback then either adds the rewards and moves to the
 * store main menu, or shows the server's error and closes the menu.
 */
using System;
using System.Drawing;
using Stronghold.AuthClient;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using AssetLoading;

namespace KingdomsUnity.Interface.Screens
{
	internal class ScreenState_Store_ConfirmOfferPurchase : ScreenState
    {
        #region Member Data
        /// <summary>
        /// Offer being confirmed. Its OfferID goes into the request, and its price and contents are
        /// applied locally once the server reports success.
        /// </summary>
        PremiumOfferData m_offerData;

        private TouchStoreButton m_purchaseBtn;
        private TouchStorePopup m_popup;
		private Kingdoms.CustomSelfDrawPanel.CSDImage m_backgroundImg;

        /// <summary>
        /// Set while a purchase request is outstanding so repeated taps send only one request. It
        /// is cleared in the callback whatever the result.
        /// </summary>
        private bool m_isWaiting = false;
        #endregion

        #region Constructors
        public ScreenState_Store_ConfirmOfferPurchase(PremiumOfferData offerData)
        {
            this.m_offerData = offerData;
        }
        #endregion

        #region Public Functions
        public override void EnterState(TouchInterfacePanel panel)
        {
            // EnterState and ExitState mirror each other: the input flag, the offer view's
            // visibility and the two added controls are set here and undone in ExitState.
            ignoreDXInput = true;
			panel.storeMenu_ViewPremiumOffer.Visible = true;

			// The background goes on the panel before the popup and runs goBack when tapped, the
			// same action as the popup's close button.
			m_backgroundImg = TouchStorePopup.CreateBackgroundImg(goBack);
			panel.addControl(m_backgroundImg);

            showPopup(panel);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
			panel.storeMenu_ViewPremiumOffer.Visible = false;
            
			panel.removeControl(m_backgroundImg);
            // m_popup is only created by showPopup, which EnterState calls, so ExitState relies on
            // EnterState having run first.
            panel.removeControl(m_popup);
        }
        #endregion

        #region Private Functions
        private void showPopup(TouchInterfacePanel panel)
        {
            // The popup takes half the screen width and 35% of its height, e.g. 960x378 on a
            // 1920x1080 screen.
            m_popup = new TouchStorePopup(new Size((int)(UnityEngine.Screen.width * 0.5f), (int)(UnityEngine.Screen.height * 0.35f)));
            m_popup.SetColor(TouchStorePanel.Blue);
            m_popup.setClickDelegate(new CSDControl.CSD_ClickDelegate(() => { })); // Don't let clicks on the popup propagate.
            panel.addControl(m_popup);
            enableControl(m_popup);

            // Main title.
            CSDLabel purchaseLabel = CSDLabel.ButtonText();
            purchaseLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            purchaseLabel.SetColor(AssetLoader.styleManager.DarkTextColor());
            purchaseLabel.Font = FontManager.GetFont("Arial", m_popup.Height / 10, FontStyle.Regular);
            purchaseLabel.Text = CommonTypes.SK.Text("TOUCH_Z_PurchaseSpecialOffer", "Purchase Special Offer") + "?";
            // The title width leaves 1.5 times the horizontal padding, and the next line centres
            // the label in the popup.
            purchaseLabel.Width = m_popup.Width - (int)(m_popup.GetPadding().X * 1.5f);
            purchaseLabel.X = m_popup.Width / 2 - purchaseLabel.Width / 2;
            purchaseLabel.Y = m_popup.GetPadding().Y;
            m_popup.addControl(purchaseLabel, -1);

			// Purchase button.
			m_purchaseBtn = new TouchStoreButton(new System.Drawing.Size(m_popup.Width / 3, m_popup.Height / 3));
            m_purchaseBtn.SetTextAndImage(m_offerData.CrownsPrice.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
            m_purchaseBtn.SetColor(TouchStoreButton.Blue);
            m_purchaseBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
            m_purchaseBtn.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());
            m_purchaseBtn.setClickDelegate(new CSDControl.CSD_ClickDelegate(purchaseOffer));
            m_purchaseBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
            // Centred horizontally and anchored to the bottom, raised by both the popup's and the
            // button's own vertical padding.
            m_purchaseBtn.Position = new Point(m_popup.Width / 2 - m_purchaseBtn.Width / 2, m_popup.Height - m_popup.GetPadding().Y - m_purchaseBtn.GetPadding().Y);
            m_popup.addControl(m_purchaseBtn, -1);

            // Confirmation title.
            CSDLabel confirmationLabel = CSDLabel.ButtonText();
            confirmationLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            confirmationLabel.SetColor(AssetLoader.styleManager.DarkTextColor());
            // The confirmation text uses 70% of the title's font size.
            confirmationLabel.Font = FontManager.GetFont("Arial", purchaseLabel.FontUnityStyle.fontSize * 0.7f, FontStyle.Regular);
            confirmationLabel.Text = CommonTypes.SK.Text("TOUCH_Z_ConfirmationSpecialOffer", "Are you sure you want to buy this Special Offer?");
            confirmationLabel.Width = purchaseLabel.Width;
            // Fills the gap between the title's bottom and the button's top, so both must already
            // be positioned. FitTextInSize then shrinks the text to that box.
            confirmationLabel.Height = m_purchaseBtn.Rectangle.Top - purchaseLabel.Rectangle.Bottom;
            confirmationLabel.FitTextInSize();
            confirmationLabel.Position = new Point(purchaseLabel.X, purchaseLabel.Rectangle.Bottom);
            m_popup.addControl(confirmationLabel, -1);

            m_popup.AddCloseButton(goBack);
        }

        private void purchaseOffer()
        {
            if (m_isWaiting == false)
            {
                m_isWaiting = true;
				m_purchaseBtn.Enabled = false;

                // The provider is built for each purchase from the profile server settings. The
                // request identifies user, session, world and offer, and the result arrives
                // asynchronously in purchaseOfferCallback.
                XmlRpcPremiumOffersProvider provider = XmlRpcPremiumOffersProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
                XmlRpcPremiumOffersRequest request = new XmlRpcPremiumOffersRequest();
                request.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
                request.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;
                request.WorldID = RemoteServices.Instance.ProfileWorldID;
                request.OfferID = m_offerData.OfferID;

                provider.PurchaseSpecialOffer(request, purchaseOfferCallback, null);
            }
        }

        private void purchaseOfferCallback(IPremiumOffersProvider sender, IPremiumOffersResponse response)
        {
            // A SuccessCode of 1 means success; any other value takes the failure branch.
            if (response.SuccessCode == 1)
            {
                // Successfully purchased.
                m_offerData.HasBeenPurchased = true;
                // The balance is reduced locally by the offer price rather than read back from the
                // server.
                GameEngine.Instance.World.ProfileCrowns -= m_offerData.CrownsPrice;

                // Gold.
                GameEngine.Instance.World.addGold(m_offerData.Content.Gold);

                // Honor.
                GameEngine.Instance.World.addHonour(m_offerData.Content.Honour);

                // Faith Points.
                GameEngine.Instance.World.addFaithPoints(m_offerData.Content.Faith);

                // Cards.
                XmlRpcPremiumOffersResponse castResponse = (XmlRpcPremiumOffersResponse)response;
                // Cards are the only contents taken from the response rather than from
                // m_offerData. Each unique ID becomes its own profile card of the type named by
                // card.ID.
                foreach (ContestPrizeCardDefinition card in castResponse.CardsUniqueIDs)
                {
                    string cardType = CommonTypes.CardTypes.getStringFromCard(card.ID);
                    foreach (int uniqueID in card.UniqueIDs)
                    {
                        GameEngine.Instance.cardsManager.addProfileCard(uniqueID, cardType);
                    }
                }

                // Card Packs.
                foreach (ContestPrizePackDefinition cardPack in m_offerData.Content.CardPacks)
                {
                    GameEngine.Instance.cardPackManager.addCardPack(cardPack.OfferID, cardPack.Amount);
                }

                // Wheel Spins.
                for (int wheelType = 0; wheelType < m_offerData.Content.Wheelspins.Length; wheelType++)
                {
                    // The array index is the wheel type and the value is the ticket count, so
                    // Wheelspins {0, 2} adds 2 tickets to wheel type 1.
                    GameEngine.Instance.World.addTickets(wheelType, m_offerData.Content.Wheelspins[wheelType]);
                }

                // Shield Charges.
                foreach (int charge in m_offerData.Content.Charges)
                {
                    // Each charge value is used directly as the key into chargeThumbnails to
                    // unlock that shield charge.
                    Stronghold.ShieldClient.ShieldFactory.chargeThumbnails[charge].IsUnlocked = true;
                }

                // Premium Tokens.
                foreach (ContestPrizeTokenDefinition tokenDef in m_offerData.Content.Tokens)
                {
                    // One PremiumToken is created per unique ID, with zero reward and the current
                    // profile world.
                    foreach (int uniqueID in tokenDef.UniqueIDs)
                    {
                        CommonTypes.CardTypes.PremiumToken token = new CommonTypes.CardTypes.PremiumToken();
                        token.Reward = 0;
                        token.Type = tokenDef.TokenType;
                        token.UserPremiumTokenID = uniqueID;
                        token.WorldID = RemoteServices.Instance.ProfileWorldID;

                        GameEngine.Instance.premiumTokenManager.AddToken(token);
                    }
                }


                // On success the interface moves to the store main menu, which leaves this state
                // and triggers ExitState.
                Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.Menu.ScreenState_Store_MainMenu());
            }
            else
            {
                // Failed.
                InterfaceMgr.Instance.showAlert(response.ErrorMessage);
                // On failure the server's message is shown and the menu is closed.
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }

            // This runs on both paths, so the button is usable again and m_isWaiting no longer
            // blocks a retry.
            m_purchaseBtn.Enabled = true;
            m_isWaiting = false;
        }

        private void goBack()
        {
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
        #endregion
    }
}
