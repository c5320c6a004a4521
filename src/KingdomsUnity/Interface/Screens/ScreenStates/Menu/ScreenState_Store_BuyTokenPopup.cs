/*
 * Shows a store popup for buying one premium token of a given type with crowns. EnterState adds a
 * background and builds the popup: price button, crown balance, a fixed quantity of 1, token image
 * with an owned-count badge, title and description. Tapping the price button compares CrownCost
 * with the local balance. If the player is short, the same popup is rebuilt as a "not enough
 * crowns" view linking to the crown store. Otherwise buyToken is sent asynchronously, a
 * "Buying..." overlay is shown, and onBuyToken reports the result and restarts the state.
 */
using UnityEngine;
using System;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using Stronghold.AuthClient;
using KingdomsUnity.Interface.TouchUIComponents;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_Store_BuyTokenPopup : ScreenState
    {
        #region Constants
        /// <summary>
        /// The constructor's tokenType is compared with these values to pick price, description and
        /// title key. TokenTypeEndowment is refused by the constructor.
        /// </summary>
        private const int TokenTypeSevenDay = 4112;
        private const int TokenTypeEndowment = 4113;
        private const int TokenTypeThirtyDay = 4114;
        #endregion

        #region Member Data
        private TouchStorePopup m_popup;
		private Kingdoms.CustomSelfDrawPanel.CSDImage m_backgroundImg;

        /// <summary>
        /// Also used to index GFXLibrary.PremiumTokens, to count owned tokens and as the type
        /// passed to buyToken.
        /// </summary>
        private int m_tokenType;

        private TouchStoreButton m_buyBtn;
        /// <summary>
        /// m_crownsAmount shows the current profile crown balance. m_tokensAmount only displays a
        /// fixed "1"; buyToken is given no quantity.
        /// </summary>
        private TouchStoreButton m_crownsAmount;
        private TouchStoreButton m_tokensAmount;

        /// <summary>
        /// Set while a buy request is outstanding so further taps on the buy button do nothing
        /// until onBuyToken clears it.
        /// </summary>
        private bool m_isWaitingToBuy = false;
        #endregion

        #region Constructors
        public ScreenState_Store_BuyTokenPopup(int tokenType)
        {
            m_tokenType = tokenType;
            // goBack (TapOutOfMenu) runs during construction, before EnterState has been called.
            if (tokenType == TokenTypeEndowment) goBack(); // Cannot buy endowment tokens.
        }
        #endregion

        #region Properties
        public int CrownCost
        {
            // The seven-day token costs 30 crowns; any other type, such as the thirty-day token,
            // costs 100.
            get { return (m_tokenType == TokenTypeSevenDay) ? 30 : 100; }
        }
        #endregion

        #region Public Functions
        public override void EnterState(TouchInterfacePanel panel)
        {
            // Paired with ExitState, which resets the input flag, hides the tokens menu and
            // removes the background and popup added here.
            ignoreDXInput = true;
            panel.storeMenu_PremiumTokens.Visible = true;

            m_backgroundImg = TouchStorePopup.CreateBackgroundImg(goBack);
			panel.addControl(m_backgroundImg);

            showPopup(panel);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            panel.storeMenu_PremiumTokens.Visible = false;

            panel.removeControl(m_backgroundImg);
            panel.removeControl(m_popup);
        }
        #endregion

        #region Private Functions
        private void showPopup(TouchInterfacePanel panel)
        {
            // The popup is 55% of screen width and 45% of screen height.
            m_popup = new TouchStorePopup(new Size((int)(Screen.width * 0.55f), (int)(Screen.height * 0.45f)));
            m_popup.SetColor(TouchStorePanel.Blue);
            m_popup.setClickDelegate(new CSDControl.CSD_ClickDelegate(() => { })); // Don't let clicks on the popup propagate.
            panel.addControl(m_popup);

			// Buy button.
			m_buyBtn = new TouchStoreButton(new System.Drawing.Size((int)(m_popup.Width * 0.4f), (int)(m_popup.Height * 0.275f)));
            m_buyBtn.SetTextAndImage(CrownCost.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
            m_buyBtn.SetColor(TouchStoreButton.Blue);
            m_buyBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
            m_buyBtn.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());
            m_buyBtn.setClickDelegate(new CSDControl.CSD_ClickDelegate(buyTokens));
            m_buyBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
            // Centred horizontally and anchored to the popup bottom, raised by only half of the
            // button's own vertical padding.
            m_buyBtn.Position = new Point(m_popup.Width / 2 - m_buyBtn.Width / 2, m_popup.Height - m_popup.GetPadding().Y - m_buyBtn.GetPadding().Y / 2);
            m_popup.addControl(m_buyBtn, -1);

            // Crowns button.
            m_crownsAmount = new TouchStoreButton(new Size((int)(m_popup.Width * 0.225f), m_popup.Height / 6), GFXLibrary.store_clear_inset_L, GFXLibrary.store_clear_inset_M, GFXLibrary.store_clear_inset_R);
            m_crownsAmount.SetTextAndImage(GameEngine.Instance.World.ProfileCrowns.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
            m_crownsAmount.SetColor(TouchStoreButton.Blue_SolidInset);
            m_crownsAmount.SetLabelFont(FontManager.GetFont("Arial", m_crownsAmount.Height / 5, FontStyle.Regular));
            // Right-aligned against the popup padding. Its top is 0.75 of its height above the buy
            // button's top, so its lower quarter overlaps the button.
            m_crownsAmount.Position = new Point(m_popup.Width - m_crownsAmount.Width - m_popup.GetPadding().X, m_buyBtn.Rectangle.Top - (int)(m_crownsAmount.Height * 0.75f));
            m_popup.addControl(m_crownsAmount, -1);

            // Tokens to buy button.
            m_tokensAmount = new TouchStoreButton(new Size((int)(m_crownsAmount.Width * 0.9f), (int)(m_crownsAmount.Height * 1.5f)), GFXLibrary.store_solid_inset_L, GFXLibrary.store_solid_inset_M, GFXLibrary.store_solid_inset_R);
            m_tokensAmount.SetText("1");
            m_tokensAmount.SetLabelColor(AssetLoader.styleManager.DarkTextColor());
            m_tokensAmount.SetColor(TouchStoreButton.Blue_SolidInset);
            
            // Takes the smaller of two x positions, touching the crowns display's left edge or
            // centred, so the field stays centred unless that would overlap the balance. Example:
            // popup 1000 wide, crowns left edge 755, field 202 wide gives min(553, 399) = 399,
            // i.e. centred.
            int availableSpace = Math.Min(m_crownsAmount.Rectangle.Left - m_tokensAmount.Width, m_popup.Width / 2 - m_tokensAmount.Width / 2);
            m_tokensAmount.Position = new Point(availableSpace, m_buyBtn.Rectangle.Top - (int)(m_tokensAmount.Height * 0.75f));
            m_popup.addControl(m_tokensAmount, -1);

            // Buy label.
            CSDLabel buyLbl = CSDLabel.ButtonText();
            buyLbl.Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            buyLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            buyLbl.Font = FontManager.GetFont("Arial", m_popup.Height / 10, FontStyle.Regular);
            buyLbl.Text = CommonTypes.SK.Text("GENERIC_Buy", "Buy").ToUpper() + ":";
            buyLbl.Height = m_tokensAmount.Height;
            buyLbl.Width = buyLbl.TextSize.Width;
            // The label's right edge meets the quantity field's left edge, and it shares the
            // field's top and height.
            buyLbl.Position = new Point(m_tokensAmount.Rectangle.Left - buyLbl.Width, m_tokensAmount.Y);
            m_popup.addControl(buyLbl, -1);

            // Selected token.
            int tokenAssetSize = m_tokensAmount.Rectangle.Top - m_popup.GetPadding().Y / 2;

            CSDImage tokenImg = new CSDImage();
            tokenImg.Image = (UnityImage)GFXLibrary.PremiumTokens[m_tokenType][0];
            tokenImg.Size = new Size(tokenAssetSize, tokenAssetSize);
            tokenImg.Position = new Point(m_popup.Width - m_popup.GetPadding().X - tokenImg.Width, m_tokensAmount.Rectangle.Top - tokenImg.Height);
            m_popup.addControl(tokenImg, -1);

            // Quantity you own of selected token.
            int quantityOwnedOfToken = GameEngine.Instance.premiumTokenManager.countPremiumTokensOfType(m_tokenType);

            // Circle.
            CSDImage circleImg = new Kingdoms.CustomSelfDrawPanel.CSDImage();
            circleImg.Image = (UnityImage)GFXLibrary.store_circle;
            // A badge 35% of the token image's height, added as a child of the image and shifted
            // left by a sixth of its own width so it overhangs the corner.
            circleImg.Size = new System.Drawing.Size((int)(tokenImg.Height * 0.35f), (int)(tokenImg.Height * 0.35f));
            // Green when at least one token of this type is owned, yellow when none.
            circleImg.SetColor(quantityOwnedOfToken > 0 ? Color.FromArgb(84, 221, 10) : Color.FromArgb(255, 216, 10));
            circleImg.Position = new System.Drawing.Point(-circleImg.Width / 6, 0);
            tokenImg.addControl(circleImg, -1);

            // Quantity owned of selected token.
            CSDLabel ownedTokenLbl = CSDLabel.ButtonText();
            ownedTokenLbl.Alignment = Kingdoms.CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
            ownedTokenLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            ownedTokenLbl.Font = FontManager.GetFont("Arial", circleImg.Height / 4, FontStyle.Regular);
            ownedTokenLbl.Text = quantityOwnedOfToken.ToString("N", GameEngine.NFI);
            // The count takes 60% of the circle, is centred in it, and FitTextInSize shrinks the
            // text to that box.
            ownedTokenLbl.Size = new Size((int)(circleImg.Width * 0.6f), (int)(circleImg.Height * 0.6f));
            ownedTokenLbl.Position = new Point((circleImg.Width / 2) - (ownedTokenLbl.Width / 2), (circleImg.Height / 2) - (ownedTokenLbl.Height / 2));
            ownedTokenLbl.FitTextInSize();
            circleImg.addControl(ownedTokenLbl, -1);

            // Token title.
            CSDLabel titleLbl = CSDLabel.ButtonText();
            titleLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            titleLbl.Font = FontManager.GetFont("Arial", m_popup.Height / 13, FontStyle.Regular);
            titleLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            titleLbl.Text = getTitle();
            // The title is capped to the space left of the token image so it never runs under it.
            titleLbl.Width = Math.Min(titleLbl.TextSize.Width, tokenImg.Rectangle.Left - m_popup.GetPadding().X);
            Vector2 rowSize = titleLbl.FontUnityStyle.CalcSize(new GUIContent("\n")); // measures the height of one row of text
            titleLbl.Height = (int)rowSize.y;
            titleLbl.FitTextInSize();
            titleLbl.Position = new Point(m_popup.GetPadding().X, m_popup.GetPadding().Y);
            m_popup.addControl(titleLbl, -1);

            // Description.
            CSDLabel descLbl = CSDLabel.ButtonText();
            descLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            // The description uses the smaller of popup height / 15 and 75% of the title font
            // size.
            descLbl.Font = FontManager.GetFont("Arial", Math.Min(m_popup.Height / 15, titleLbl.FontUnityStyle.fontSize * 0.75f), FontStyle.Regular);
            descLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            // Any type other than seven-day gets the thirty-day description.
            if (m_tokenType == TokenTypeSevenDay)
            {
                descLbl.Text = CommonTypes.SK.Text("TOUCH_Z_ActivateToken", "Activate expert controls and enhance your abilities for seven days!");
            }
            else
            {
                descLbl.Text = CommonTypes.SK.Text("TOUCH_Z_ActivateToken30", "Activate expert controls and enhance your abilities for thirty days!");
            }
            // The description fills the area left of the token image, from the title's bottom down
            // to the quantity field.
            descLbl.Width = tokenImg.Rectangle.Left - m_popup.GetPadding().X;
            descLbl.Height = m_tokensAmount.Rectangle.Top - titleLbl.Rectangle.Bottom;
            descLbl.FitTextInSize();
            descLbl.Position = new Point(m_popup.GetPadding().Y, titleLbl.Rectangle.Bottom);
            m_popup.addControl(descLbl, -1);

			m_popup.AddCloseButton(goBack);
        }

        private void showNoCrownsPopup()
        {
            // The existing popup is reused: its controls are cleared, it is resized to 42.5% x 40%
            // of the screen, the close button is re-added and it is recentred. ExitState still
            // removes it through m_popup.
            m_popup.ClearPanel();
            m_popup.Size = new System.Drawing.Size((int)(Screen.width * 0.425f), (int)(Screen.height * 0.4f));
            m_popup.AddCloseButton(goBack);
            m_popup.CenterPanel();

            TouchStoreButton buyCrownsBtn = new TouchStoreButton(new System.Drawing.Size((int)(m_popup.Width * 0.4f), (int)(m_popup.Height * 0.3f)));
            buyCrownsBtn.SetText(SK.Text("BuyCrownsPanel_Buy_Crowns", "Buy Crowns"));
            buyCrownsBtn.SetColor(TouchStoreButton.Blue);
            buyCrownsBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
            buyCrownsBtn.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());
            buyCrownsBtn.setClickDelegate(new CSDControl.CSD_ClickDelegate(goToBuyCrowns));
            buyCrownsBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
            buyCrownsBtn.Position = new Point(m_popup.Width / 2 - buyCrownsBtn.Width / 2, m_popup.Height - m_popup.GetPadding().Y - buyCrownsBtn.GetPadding().Y);
            m_popup.addControl(buyCrownsBtn, -1);

            // Not enough crowns label.
            CSDLabel crownsLbl = CSDLabel.ButtonText();
            crownsLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            crownsLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            crownsLbl.Font = FontManager.GetFont("Arial", m_popup.Height / 9, FontStyle.Regular);
            crownsLbl.Text = SK.Text("TOUCH_Z_NotEnoughCrowns", "You Don't Have Enough Crowns");
            crownsLbl.Width = m_popup.Width - m_popup.GetPadding().X * 2;
            crownsLbl.FitTextOnRow();
            crownsLbl.Height = crownsLbl.TextSize.Height;
            // Stacks the label above the buy-crowns button, letting it overlap by the button's
            // vertical padding.
            crownsLbl.Position = new Point(m_popup.Width / 2 - crownsLbl.Width / 2, buyCrownsBtn.Rectangle.Top - (int)(crownsLbl.Height * 1.1f) + buyCrownsBtn.GetPadding().Y);
            m_popup.addControl(crownsLbl, -1);

            // View crowns image.
            BaseImage buyCrownsImage = Kingdoms.GFXLibrary.store_buy_crowns_7;
            float maxImgSize = System.Math.Max(buyCrownsImage.Width, buyCrownsImage.Height);
            // Scales the image so its larger side equals the label's top plus the vertical
            // padding. Example: label top 200, padding 20, image 440x300 gives zoom 0.5 and size
            // 220x150.
            float imgZoom = (float)(crownsLbl.Rectangle.Top + m_popup.GetPadding().Y) / maxImgSize;

            CSDImage buyCrownsImg = new CSDImage();
            buyCrownsImg.Image = (UnityImage)buyCrownsImage;
            buyCrownsImg.Size = new System.Drawing.Size((int)(buyCrownsImage.Width * imgZoom), (int)(buyCrownsImage.Height * imgZoom));
            // The image's bottom edge sits on the label's top.
            buyCrownsImg.Position = new System.Drawing.Point(m_popup.Width / 2 - buyCrownsImg.Width / 2, crownsLbl.Rectangle.Top - buyCrownsImg.Height);
            m_popup.addControl(buyCrownsImg, -1);
        }

        private void buyTokens()
        {
            if (m_isWaitingToBuy == false)
            {
                // Checked against the local balance before any request is sent. If short, the
                // popup switches to the no-crowns view and nothing is bought.
                if (CrownCost > GameEngine.Instance.World.ProfileCrowns)
                {
                    showNoCrownsPopup();
                    return;
                }
                
                // The request is asynchronous, and onBuyToken receives the result.
                GameEngine.Instance.premiumTokenManager.buyToken(m_tokenType, onBuyToken, null);
                m_isWaitingToBuy = true;

                // Buying token alert.
                CSDLabel buyingLbl = CSDLabel.ButtonText();
                buyingLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
                buyingLbl.Font = Kingdoms.FontManager.GetFont("Arial", 40.0f, System.Drawing.FontStyle.Regular);
                buyingLbl.Text = CommonTypes.SK.Text("TOUCH_Z_BuyingToken", "Buying Premium Token") + "...";
                buyingLbl.Width = buyingLbl.TextSize.Width;
                buyingLbl.Height = buyingLbl.TextSize.Height;

                // The "Buying..." overlay is a child of m_popup, centred in it, so it is cleared
                // with the popup.
                TouchStorePopup alertPopup = new TouchStorePopup(new Size((int)(Screen.width * 0.425f), (int)(Screen.height * 0.4f)));
                alertPopup.SetLabelOnly(buyingLbl);
                alertPopup.Position = new Point(m_popup.Width / 2 - alertPopup.Width / 2, m_popup.Height / 2 - alertPopup.Height / 2);
                alertPopup.SetColor(TouchStorePanel.Blue);
                m_popup.addControl(alertPopup, -1);

                // This background has a no-op click delegate, so tapping it does nothing. It is
                // added behind the alert and centred on it.
                CSDImage backgroundImg = TouchStorePopup.CreateBackgroundImg(() => { });
                backgroundImg.Position = new Point(alertPopup.Width / 2 - backgroundImg.Width / 2, alertPopup.Height / 2 - backgroundImg.Height / 2);
                alertPopup.addControlAtBack(backgroundImg);
            }
        }

        private void onBuyToken(ICardsProvider provider, ICardsResponse response)
        {
            // A SuccessCode of 1 means success; otherwise the failure alert also shows the
            // returned code.
            if (response.SuccessCode == 1)
            {
                // Success.
                Kingdoms.InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_PurchaseSuccessful", "Purchase successful"));
            }
            else
            {
                // Fail message.
                Kingdoms.InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_PurchaseFailed", "Purchase Failed") + " " + response.SuccessCode);
            }

            // The flag is cleared before the state restarts, so a fresh popup accepts taps again.
            m_isWaitingToBuy = false;
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

        private void goToBuyCrowns()
        {
            // The main menu is set as the crown store's back state before switching to it.
            ScreenState menuState = new ScreenState_Store_BuyCrowns();
            menuState.SetBackState(new ScreenState_Store_MainMenu());
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeState(menuState);
        }

        private string getTitle()
        {
            // Maps the token type to a localisation key, which is looked up with no default text,
            // unlike the other SK.Text calls here.
            string title = string.Empty;
            switch (m_tokenType)
            {
                case TokenTypeEndowment:
                    title = "TOOLTIPS_QUEST_REWARD_PREMIUM_CARD";
                    break;
                case TokenTypeSevenDay:
                    title = "PremiumCardsPanel_7day";
                    break;
                case TokenTypeThirtyDay:
                    title = "PremiumCardsPanel_30day";
                    break;
            }

            return CommonTypes.SK.Text(title);
        }

        private void goBack()
        {
            // Shared by the background, both close buttons and the constructor's endowment check.
            Kingdoms.InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
        #endregion
    }
}
