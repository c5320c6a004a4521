/*
 * Builds the touch store screen as a horizontal row of tiles. It can show a free-card tile, card
 * packs, premium tokens and crown products, filtered by a mode constant. populateMenu must run
 * first: it creates the resource display, lets populateStoreItems fill cardPacks and the shared
 * free-card and sale fields, then lays out the tiles. Update then refreshes the free-card
 * countdown and the sale banner from that state. Tile clicks come back through the buy, open and
 * play handlers. These read CustomSelfDrawPanel.StaticClickedControl.Data to find the item, then
 * move to a nested confirmation or detail screen.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Kingdoms;
using CommonTypes;
using static CommonTypes.CardTypes;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using KingdomsUnity.Interface.Screens;



namespace KingdomsUnity.Interface.TouchUIComponents
{
	class StoreTileMenu : HorizontalTileMenu
	{

        /// <summary>
        /// Mode values passed to populateMenu and to ScreenState_Store. ALL shows every section
        /// plus the free-card tile and the filter buttons; each other value shows only its own
        /// section.
        /// </summary>
        public const int ALL = 0, PACKS = 1, TOKENS = 2, CROWNS = 3;

        /// <summary>
        /// Every tile built by populateStoreItems, in display order. The list is cleared on each
        /// rebuild and then passed to layoutTiles and revealTiles.
        /// </summary>
        private List<MenuTile> cardPacks = new List<MenuTile>();
        /// <summary>
        /// Category order used when building pack tiles. populateStoreItems asks the card pack
        /// manager for one buyable offer per entry, so this array fixes both which categories
        /// appear and their left-to-right order.
        /// </summary>
        private string[] offerOrder = new string[] { "PLATINUM", "EXCLUSIVE", "RANDOM", "SUPERRANDOM", "ULTIMATERANDOM", "FARMING", "INDUSTRY", "CASTLE", "DEFENCE", "ARMY", "RESEARCH" };
        /// <summary>
        /// Crown and premium-token counter placed in the top row by populateMenu. Update
        /// dereferences it, so Update needs populateMenu to have run first.
        /// </summary>
        private KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay display;

        /// <summary>
        /// Sale countdown button, created only in CROWNS mode while a sale is running. It is read
        /// by Update and showSalePopup.
        /// </summary>
        private CSDButton saleButton;
        /// <summary>
        /// Mode of the last populateStoreItems call. Update uses it to know whether the free-card
        /// tile exists.
        /// </summary>
        private int m_Mode;
        /// <summary>
        /// True while the sale button is shown and needs its countdown text refreshed.
        /// </summary>
        private bool m_SaleActive;

        //Free Cards
        private MenuTile freeCards;
        private CSDButton freeCardsButton;
        /// <summary>
        /// True once the free-card tile shows its Reveal state. Update checks it so the switch to
        /// Reveal happens only once.
        /// </summary>
        private bool freeCardAvailable;

        public StoreTileMenu() : base() {
        }


        /// <summary>
        /// Plays the reveal animation over every tile in cardPacks with the flag set to true.
        /// </summary>
        public void revealEffect() {
            this.revealTiles(cardPacks, true);
        }

        /// <summary>
        /// Rebuilds the whole store for the given mode. The top row is cleared and the resource
        /// display is added before populateStoreItems runs, so a sale button added there sits after
        /// the display. Filter options are added only in ALL mode.
        /// </summary>
        public void populateMenu(int mode)
        {
            this.clearTopRow();
            
            display = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay(new GameResource[] { GameResource.CROWNS, GameResource.PREMIUM_TOKEN });
            this.addResource(display);

            MenuContent.clearControls();
            populateStoreItems(mode, new CSDControl.CSD_ClickDelegate(this.buyPack), new CSDControl.CSD_ClickDelegate(this.buyCrowns), new CSDControl.CSD_ClickDelegate(this.buyToken), new CSDControl.CSD_ClickDelegate(openPack), new CSDControl.CSD_ClickDelegate(playToken));
            this.layoutTiles(cardPacks);

            if (mode == ALL) {
                this.addOption(new TouchSmallButton(GFXLibrary.CardPackImages["card_pack_random_standard_normal"], filterPacks, SK.Text("Touch_Packs", "Packs")));
                this.addOption(new TouchSmallButton(GFXLibrary.PremiumTokens[4112][0], filterTokens, SK.Text("Touch_Tokens", "Tokens")));
                TouchSmallButton sale = new TouchSmallButton(GFXLibrary.TouchCrowns, filterCrowns, SK.Text("BuyCrownsPanel_Crowns", "Crowns"));
                this.addOption(sale);
                // saleStartTime and saleEndTime are seconds since the Unix epoch, converted to
                // DateTime by adding them to the epoch.
                DateTime saleActivationStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
                DateTime saleActivationEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
                // The sale window includes its start and excludes its end. While it is open, the
                // Crowns filter icon is tinted OrangeRed; otherwise it uses the dark text colour.
                if (saleActivationStart <= VillageMap.getCurrentServerTime() && saleActivationEnd > VillageMap.getCurrentServerTime()) {
                    sale.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), ARGBColors.OrangeRed); 
                }
                else {
                    sale.SetFlatIconColors(AssetLoader.styleManager.LightTextColor(), AssetLoader.styleManager.DarkTextColor());
                }
            }
        }
		/// <summary>
		/// Refreshes live text on the tiles and the top row. It depends on fields set by the last
		/// populateMenu call, and it only touches the free-card tile in ALL mode, the only mode
		/// that creates it.
		/// </summary>
		public void Update () {
            display.ShowResources();
            this.adjustResourceSpacing();
            if (m_Mode == ALL && !freeCardAvailable) {
                // Remaining seconds are truncated to an int. For example, 0.9 seconds left gives
                // 0, so the tile switches to the ready state.
                int sec = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
                if (sec > 0) {
                    freeCards.tileName.Text = SK.Text("FreeCardsPanel_Next_Free_Card", "Next Free Card") + ": ";
                    // With a veteran level of 0, a dash is shown instead of the countdown.
                    if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel > 0) {
                        freeCards.tileName.Text += VillageMap.createBuildTimeVariable(sec);
                    }
                    else {
                        freeCards.tileName.Text += "-";
                    }
                }
                else {
                    // When the countdown reaches zero, the tile and its button switch from Get
                    // more to Reveal. Setting freeCardAvailable stops this branch from running
                    // again.
                    freeCards.tileName.Text = SK.Text("Touch_FreeCardReady", "Free card ready!");
                    freeCardsButton.Text.Text = SK.Text("FreeCardsPanel_Reveal", "Reveal");
                    freeCardsButton.setClickDelegate(revealCard);
                    freeCardAvailable = true;
                }
            }
            if (m_SaleActive) {
                
                // Once the sale end time passes, the sale button is hidden and m_SaleActive is
                // cleared, so later updates skip this block. Otherwise the bonus percentage and
                // remaining time are rewritten.
                DateTime saleActivationEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
                if (saleActivationEnd < VillageMap.getCurrentServerTime()) { 
                    saleButton.Visible = false;
                    m_SaleActive = false;
                }
                else {
                    saleButton.Text.Text = SK.Text("TOUCH_Y_SaleBonus", "Sale Bonus") + ": " + GameEngine.Instance.World.salePercentage + "%\n";
                    TimeSpan remaining = saleActivationEnd - VillageMap.getCurrentServerTime();
                    string remTime = SK.Text("AI_EndsIn", "Ends In");
                    remTime += " " + VillageMap.createBuildTimeString((int)remaining.TotalSeconds);
                    saleButton.Text.Text += remTime;
                }
            }
		}

        /// <summary>
        /// The three filter handlers open a nested store screen in the matching mode instead of
        /// filtering the current tiles in place.
        /// </summary>
        private void filterCrowns() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store(CROWNS));
        }
        private void filterTokens() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store(TOKENS));
        }
        private void filterPacks() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store(PACKS));
        }
        /// <summary>
        /// Looks up the clicked tile's offer by its Data value. OpenPackMultiple is set to 1 before
        /// the pack-opening screen is entered.
        /// </summary>
        private void openPack() {
            CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
            CardOffer co = GameEngine.Instance.cardPackManager.ProfileCardOffers[clicked.Data];
            InterfaceMgr.Instance.OpenPackMultiple = 1;
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_OpenPackAdvanced(co));
        }

        /// <summary>
        /// Adds a pack tile for an offer. The owned count is filled only when the user holds packs
        /// under this exact offer ID, and then it is the total owned in the whole category. A
        /// buyable offer (Buyable == 1) gets a buy handler. Any other offer appears, without a buy
        /// handler, only when that count is above zero.
        /// </summary>
        private void createCardPackTile(CardOffer offer, CSDControl.CSD_ClickDelegate openPack, CSDControl.CSD_ClickDelegate buyPack) {
            int count = 0;
            if(GameEngine.Instance.cardPackManager.ProfileUserCardPacks.ContainsKey(offer.ID)) {
                count = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(offer.Category);
            }
            // Example: if Buyable is 0 and the user owns 3 packs in the category, but none under
            // this offer ID, count stays 0 and no tile is added, even though the caller's own
            // category check passed.
            if (offer.Buyable == 1) {               
                cardPacks.Add(new PurchaseOfferButton(offer, openPack, buyPack, count));
            } else if (count > 0) {
                cardPacks.Add(new PurchaseOfferButton(offer, openPack, null, count));
            }            
        }

        /// <summary>
        /// Opens the veteran-level screen from the free-card tile's Get more button.
        /// </summary>
        private void openVeteran() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.ScreenState_VeteranLevel());
        }

        /// <summary>
        /// Opens the free-cards screen from the Reveal button, whether it was set up here or
        /// switched over by Update.
        /// </summary>
        private void revealCard() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_FreeCards());
        }
        /// <summary>
        /// Fills cardPacks for the mode and records it in m_Mode. Sections are added in a fixed
        /// order: free card, packs, tokens, crowns. Each section depends on its mode test, so ALL
        /// yields all four. Any open popover is closed first, before the tiles are rebuilt.
        /// </summary>
        private void populateStoreItems(int mode, CSDControl.CSD_ClickDelegate buyPack, CSDControl.CSD_ClickDelegate buyCrowns, CSDControl.CSD_ClickDelegate buyToken, CSDControl.CSD_ClickDelegate openPack, CSDControl.CSD_ClickDelegate playToken) {
            if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen()) {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            }
            cardPacks.Clear();
            m_Mode = mode;
            if (mode == ALL) {
                int sec = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds;
                // durationSeconds converts durationHours to seconds, e.g. 24 hours gives 86400.
                double durationSeconds = GameEngine.Instance.World.FreeCardInfo.durationHours() * 3600;
                // The free-card tile is always first in ALL mode. Its button starts as Get more or
                // Reveal, depending on whether the countdown has already reached zero.
                freeCards = new MenuTile();
                if (sec > 0) {
                    freeCards.tileName.Text = SK.Text("FreeCardsPanel_Next_Free_Card", "Next Free Card") + ": ";
                    if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel > 0) {
                        freeCards.tileName.Text += VillageMap.createBuildTimeVariable(sec);
                    }
                    else {
                        freeCards.tileName.Text += "-";
                    }
                    freeCardsButton = freeCards.addGenericButtonAlt(SK.Text("Touch_GetMore", "Get more"), openVeteran);
                    freeCardAvailable = false;
                }
                else {
                    freeCards.tileName.Text = SK.Text("Touch_FreeCardReady", "Free card ready!");
                    freeCardsButton = freeCards.addGenericButtonAlt(SK.Text("FreeCardsPanel_Reveal", "Reveal"), revealCard);
                    freeCardAvailable = true;
                }

                freeCards.tileName.Color = ARGBColors.Black;
                freeCards.setColor(ARGBColors.Gold);

                OtherWidgets.CircleFrame vetFrame = freeCards.addCircleFrame(ARGBColors.Gold);
                OtherWidgets.CircleFramePage vetPage = new OtherWidgets.CircleFramePage(GFXLibrary.storeVeteranCard, GFXLibrary.storeVeteranCard.Size * InterfaceMgr.UIScale);
                vetFrame.addPage(vetPage);

                string info = SK.Text("FreeCardsPanel_Cards_Per_Week", "Cards per week");
                info += ": " + GameEngine.Instance.World.FreeCardInfo.freeCardsPerWeek();
                freeCards.addInfo(GFXLibrary.TouchScreenCards, info);

                cardPacks.Add(freeCards);
            }
            if (mode == ALL || mode == PACKS)
            {
                foreach (var category in offerOrder)
                {
                    // getBuyablePackInCategory is used for every category. Offers with Buyable 0
                    // are kept only if the user already owns packs in that category, so an
                    // unbuyable category with nothing owned shows no tile.
                    CardOffer offer = GameEngine.Instance.cardPackManager.getBuyablePackInCategory(category);
                    if (offer.Buyable == 0)
                    {
                        if (GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(offer.Category) > 0)
                        {
                            createCardPackTile(offer, openPack, null);
                        }
                    }
                    else
                    {
                        createCardPackTile(offer, openPack, buyPack);
                    }
                }
            }
            if (mode == ALL || mode == TOKENS) {
                PremiumTokenManager tokenMgr = GameEngine.Instance.premiumTokenManager;
                // Token types are counted by numeric type ID. Type 4113 is shown only when at
                // least one is owned and has no buy handler. Types 4112 and 4114 are always shown
                // with both buy and play handlers, even at a count of 0.
                int totalBoosts = tokenMgr.countPremiumTokensOfType(4113);
                int totalPlatinum = tokenMgr.countPremiumTokensOfType(4112);
                int totalCardBoosts = tokenMgr.countPremiumTokensOfType(4114);

                if (totalBoosts > 0)
                {
                    cardPacks.Add(new PurchaseOfferButton(4113, null, playToken, totalBoosts));
                }
                cardPacks.Add(new PurchaseOfferButton(4112, buyToken, playToken, totalPlatinum));
                cardPacks.Add(new PurchaseOfferButton(4114, buyToken, playToken, totalCardBoosts));
            }
            if (mode == ALL || mode == CROWNS)
            {
                // Crown products come from the platform billing behaviour. When it is null no
                // crown tiles are added, and null products are logged and skipped without stopping
                // the loop.
                if (Program.billingBehaviour != null)
                {
                    int items = Program.billingBehaviour.GetItemCount();
                    UnityEngine.Debug.Log("Listing crown products: " + items);
                    for (int i = 0; i < items; i++)
                    {
                        ProductInfo info = Program.billingBehaviour.GetItem(i);
                        if (info != null)
                        {
                            PurchaseOfferButton pobTile = new PurchaseOfferButton(info, buyCrowns);
                            cardPacks.Add(pobTile);
                        }
                        else
                        {
                            UniversalDebugLog.Log("product was null");
                        }
                    }
                }
            }

            DateTime saleActivationStart = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
            DateTime saleActivationEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
            // The sale button is created only in CROWNS mode during the sale window. Its text
            // holds the bonus percentage and the time left, and Update keeps it current. Any other
            // mode clears m_SaleActive, so Update leaves saleButton alone.
            if (mode == CROWNS && saleActivationStart <= VillageMap.getCurrentServerTime() && saleActivationEnd > VillageMap.getCurrentServerTime()) {
                m_SaleActive = true;
                saleButton = new CSDButton();

                saleButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.TimeIcon);
                saleButton.SetColor(ARGBColors.OrangeRed);
                saleButton.Text.Text = SK.Text("TOUCH_Y_SaleBonus", "Sale Bonus") + ": " + GameEngine.Instance.World.salePercentage + "%\n";
                TimeSpan remaining = saleActivationEnd - VillageMap.getCurrentServerTime();
                string remTime = SK.Text("AI_EndsIn", "Ends In");
                remTime += " " + VillageMap.createBuildTimeString((int)remaining.TotalSeconds);
                saleButton.Text.Text += remTime;
                saleButton.fitContents();
                saleButton.setClickDelegate(showSalePopup);
                this.addResource(saleButton);
            }
            else {
                m_SaleActive = false;
            }
        }

        /// <summary>
        /// Looks up the offer by the clicked control's Data. It stops with an alert if the offer's
        /// crown cost is greater than the profile's crowns; otherwise it opens the purchase
        /// confirmation screen. The purchase itself happens from that screen, not here.
        /// </summary>
        public void buyPack() {
            CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
            CardOffer co = GameEngine.Instance.cardPackManager.ProfileCardOffers[clicked.Data];

            if (co.CrownCost > GameEngine.Instance.World.ProfileCrowns) {
                InterfaceMgr.Instance.showAlert(SK.Text("BuyCardsPanel_Low_Crowns", "Crown stocks are too low m'lord"));
                return;
            }

            string text = string.Empty;
            // Maps the offer category to a localization key. Both DEFENSE and DEFENCE spellings
            // are accepted for the plain, super and ultimate variants.
            switch (co.Category)
            {
                case "FARMING":
                    text = "CARD_OFFERS_Food_Pack";
                    break;
                case "CASTLE":
                    text = "CARD_OFFERS_Castle_Pack";
                    break;
                case "DEFENSE":
                case "DEFENCE":
                    text = "CARD_OFFERS_Defense_Pack";
                    break;
                case "RANDOM":
                    text = "CARD_OFFERS_Random_Pack";
                    break;
                case "INDUSTRY":
                    text = "CARD_OFFERS_Industry_Pack";
                    break;
                case "RESEARCH":
                    text = "CARD_OFFERS_Industry_Pack";
                    break;
                case "ARMY":
                    text = "CARD_OFFERS_Army_Pack";
                    break;
                case "SUPERFARMING":
                    text = "CARD_OFFERS_Super_Food_Pack";
                    break;
                case "SUPERDEFENSE":
                case "SUPERDEFENCE":
                    text = "CARD_OFFERS_Super_Defense_Pack";
                    break;
                case "SUPERRANDOM":
                    text = "CARD_OFFERS_Super_Random_Pack";
                    break;
                case "SUPERINDUSTRY":
                    text = "CARD_OFFERS_Super_Industry_Pack";
                    break;
                case "SUPERARMY":
                    text = "CARD_OFFERS_Super_Army_Pack";
                    break;
                case "ULTIMATEFARMING":
                    text = "CARD_OFFERS_Ultimate_Food_Pack";
                    break;
                case "ULTIMATEDEFENSE":
                case "ULTIMATEDEFENCE":
                    text = "CARD_OFFERS_Ultimate_Defense_Pack";
                    break;
                case "ULTIMATERANDOM":
                    text = "CARD_OFFERS_Ultimate_Random_Pack";
                    break;
                case "ULTIMATEINDUSTRY":
                    text = "CARD_OFFERS_Ultimate_Industry_Pack";
                    break;
                case "ULTIMATEARMY":
                    text = "CARD_OFFERS_Ultimate_Army_Pack";
                    break;
                case "PLATINUM":
                    text = "CARD_OFFERS_Platinum_Pack";
                    break;
                default:
                    break;
            }
            string packName = SK.Text(text);
            
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ConfirmCardpackPurchase(co));
            
        }
        /// <summary>
        /// Closes any popover, then asks the billing behaviour for the product at the clicked
        /// control's Data value. If a product is found, it starts the platform purchase and clears
        /// the menu content. A null clicked control or product does nothing.
        /// </summary>
        public void buyCrowns() {
            if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen()) {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            }
            CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
            if (clicked == null) {
                return;
            }
            ProductInfo info = Program.billingBehaviour.GetItem(clicked.Data);
            if (info != null)
            {
                Program.billingBehaviour.MakePurchase(info);
                MenuContent.clearControls();
            }            
        }
        /// <summary>
        /// Passes the clicked tile's Data as the token type to the token purchase confirmation
        /// screen. A null clicked control is ignored.
        /// </summary>
        public void buyToken() {
            if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen()) {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            }
            CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
            if (clicked != null) {
                int tokenType = clicked.Data;
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ConfirmTokenPurchase(tokenType));
            }
        }
        /// <summary>
        /// Opens the confirmation for playing a token of the clicked type. It refuses with an alert
        /// when a premium token is already in play, the clicked type is 4113, and the card
        /// currently in play is also 4113.
        /// </summary>
        public void playToken() {
            CSDControl clicked = CustomSelfDrawPanel.StaticClickedControl;
            if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen()) {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            }
            if (clicked != null) {
                if(GameEngine.Instance.premiumTokenManager.PremiumInPlay && clicked.Data == 4113 && GameEngine.Instance.cardsManager.UserCardData.premiumCard == 4113) {
                    InterfaceMgr.Instance.showAlert(SK.Text("PremiumCardsPanel_Already_In_Play_2_2", "You cannot extend a 2 day Premium Token using another 2 day Premium Token."));
                    return;
                }
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ConfirmTokenPlay(clicked.Data));
            }
        }

        /// <summary>
        /// Acts as a toggle. Clicking while a popover is open closes it; otherwise it opens a
        /// popover anchored to the sale button's rectangle, showing the time left in the sale.
        /// </summary>
        private void showSalePopup() {
            if (InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen()) {
                InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            }
            else if (saleButton != null) {
                Rectangle buttonRect = saleButton.DrawRectangle;
                Popover popOver = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(buttonRect, true);

                CSDControl layout = new CSDControl();
                // The layout is 450 by 50 units scaled by UIScale. The label is given the same
                // size, and then the layout height is set to the label's bottom edge before the
                // layout is attached.
                layout.Size = new Size(450 * InterfaceMgr.UIScale, 50 * InterfaceMgr.UIScale);
                CSDLabel text = CSDLabel.TutorialText();
                text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                DateTime saleActivationEnd = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
                TimeSpan remaining = saleActivationEnd - VillageMap.getCurrentServerTime();
                string remTime = SK.Text("TOOLTIP_SALE_ENDS", "Sale Ends In");
                remTime += " " + VillageMap.createBuildTimeString((int)remaining.TotalSeconds);
                text.Text = remTime;

                text.Size = layout.Size;
                layout.addControl(text);
                layout.Height = text.Rectangle.Bottom;
                popOver.AttachLayout(layout);
            }
        }
	}
}
