/*
 * Builds the shop's main screen: a horizontally draggable strip of offer tiles, followed by menu
 * tiles in two rows, inside a clipped area under the top bar. PopulateMenu is the entry point.
 * When the cached premium offers are missing, stale or a refresh is forced, it starts an
 * asynchronous request through getSpecialOffers and shows a loading label. The callback then calls
 * PopulateMenu(false) again to lay the tiles out. Each layout runs ClearMenu, then RefreshItems to
 * rebuild the tile objects, then positions them on the content control. The per-frame update
 * refreshes the free-card and premium-token countdown labels and forces a refetch when an offer
 * ends, while onDrag scrolls the strip and toggles the edge arrows.
 */
using Kingdoms;
using AssetLoading;
using CommonTypes;
using static CommonTypes.CardTypes;
using Stronghold.AuthClient;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_MainMenu : StoreMenu
    {
        /// <summary>
        /// Container whose ClipRect hides any part of the scrolled content that lies outside the
        /// area below the top bar.
        /// </summary>
        CSDControl m_content_ClipRect;
        /// <summary>
        /// The scrolling strip that holds all tiles. Its Width starts at 0 and is set by
        /// PopulateMenu, and its X is the scroll position, which is 0 or negative once dragging
        /// applies.
        /// </summary>
        CSDControl m_content;
        /// <summary>
        /// Covers the clip area. Because clickThrough is set, taps still reach the tiles
        /// underneath, while drags report their movement to onDrag.
        /// </summary>
        CSDDragPanel m_dragOverlay;
        CSDImage m_leftArrowImg;
        CSDImage m_rightArrowImg;
        CSDLabel m_loadingLbl;

        /// <summary>
        /// Offers from the last successful fetch. Null means they were never fetched, are being
        /// fetched, or the fetch failed, and PopulateMenu(false) then requests them again.
        /// </summary>
        PremiumOfferData[] m_premiumOffers;
        List<Store_OfferItem> m_offerItems;
        List<Store_MenuItem> m_menuItems;

        Store_MenuItem m_freeCardsBtn;
        Store_MenuItem m_buyCrownsBtn;
        Store_MenuItem m_buyCardsBtn;
        Store_MenuItem m_tokensBtn;
        Store_MenuItem m_cardPacksBtn;
        Store_MenuItem m_inviteFriendBtn;

        CSDLabel m_cardRemainingTimeLbl;
        CSDLabel m_premiumRemainingTimeLbl;

        /// <summary>
        /// Half the top bar height, used as the vertical gap when sizing tiles and placing the
        /// lower row.
        /// </summary>
        int m_offset;

        Size m_offerItemSize;
        Size m_menuItemSize;

        /// <summary>
        /// True from the moment a request is sent until its callback runs, so repeated PopulateMenu
        /// calls cannot start a second request.
        /// </summary>
        bool m_isGettingSpecialOffers;

        public Store_MainMenu()
        {
            m_premiumOffers = null;
            m_isGettingSpecialOffers = false;

            m_offerItems = new List<Store_OfferItem>();
            m_menuItems = new List<Store_MenuItem>();

            // The top bar is added first because the clip area's height and position and m_offset
            // are all derived from m_topBar.
            AddTopBar(SK.Text("TOUCH_Z_Shop", "Shop").ToUpper());
            AddCloseButton();
            AddCrownsIndicator();

            m_content_ClipRect = new CSDControl();
            m_content_ClipRect.Width = Width;
            m_content_ClipRect.Height = Height - m_topBar.Height;
            m_content_ClipRect.Position = new Point(0, m_topBar.Rectangle.Bottom);
            m_content_ClipRect.ClipRect = new Rectangle(0, 0, m_content_ClipRect.Width, m_content_ClipRect.Height);
            addControl(m_content_ClipRect);

            m_content = new CSDControl();
            // Starts at zero width, so the right arrow below starts hidden until tiles are laid
            // out and dragged.
            m_content.Width = 0;
            m_content.Height = m_content_ClipRect.Height;
            m_content_ClipRect.addControl(m_content);

            m_dragOverlay = new CSDDragPanel();
            m_dragOverlay.Position = m_content_ClipRect.Position;
            m_dragOverlay.Size = m_content_ClipRect.Size;
            m_dragOverlay.clickThrough = true;
            m_dragOverlay.setValueChangeDelegate(onDrag);
            addControl(m_dragOverlay);

            // Both arrows use the right arrow's aspect ratio at a third of the panel height. For
            // example, with Height 600 and a 50x100 image, each arrow is 99x198.
            float aspectRatio = (float)(GFXLibrary.store_green_arrow_right.Width) / (float)(GFXLibrary.store_green_arrow_right.Height);
            int size = (int)(Height * 0.33f);

            m_leftArrowImg = new CSDImage();
            m_leftArrowImg.Image = (UnityImage)GFXLibrary.store_green_arrow_left;
            m_leftArrowImg.Size = new Size((int)(size * aspectRatio), size);
            m_leftArrowImg.Position = new Point(0, (Height / 2) - (m_leftArrowImg.Height / 2));
            m_leftArrowImg.Visible = false;
            addControl(m_leftArrowImg);

            m_rightArrowImg = new CSDImage();
            m_rightArrowImg.Image = (UnityImage)GFXLibrary.store_green_arrow_right;
            m_rightArrowImg.Size = new Size((int)(size * aspectRatio), size);
            m_rightArrowImg.Position = new Point(Width - m_rightArrowImg.Width, (Height / 2) - (m_rightArrowImg.Height / 2));
            m_rightArrowImg.Visible = m_content.Width > m_content_ClipRect.Width;
            addControl(m_rightArrowImg);

            m_loadingLbl = CSDLabel.HeaderText();
            m_loadingLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_loadingLbl.Font = FontManager.GetFont("Arial", (float)(Height / 10), FontStyle.Regular);
            m_loadingLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_loadingLbl.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            m_loadingLbl.Size = m_content_ClipRect.Size;
            m_loadingLbl.Text = SK.Text("Touch_Loading", "Loading") + "...";
            m_loadingLbl.Visible = false;
            // Added to the clip area rather than the scrolling content, so it stays centred
            // whatever the scroll position.
            m_content_ClipRect.addControl(m_loadingLbl);

            m_offset = m_topBar.Height / 2;

            // Example: with a 1000x600 clip area and an 80-pixel top bar, m_offset is 40, a menu
            // tile is 200x260 so two fit in one column, and an offer tile is 220x540, spanning
            // both rows.
            m_menuItemSize = new Size(m_content_ClipRect.Width / 5, (m_content_ClipRect.Height / 2) - m_offset);
            m_offerItemSize = new Size((int)(m_menuItemSize.Width * 1.1f), m_content_ClipRect.Height - (int)(m_offset * 1.5f));
        }

        /// <summary>
        /// True only while the world's sale has a non-zero percentage and the server time lies in
        /// [start, end). The start and end are stored as seconds since the Unix epoch. With no
        /// world loaded, it returns false.
        /// </summary>
        public bool IsSaleActive
        {
            get
            {
                if (GameEngine.Instance.World != null)
                {
                    DateTime saleStartTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleStartTime);
                    DateTime saleEndTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);
                    int salePercentage = GameEngine.Instance.World.salePercentage;

                    if (salePercentage == 0)
                    {
                        return false;
                    }
                    return (saleStartTime <= VillageMap.getCurrentServerTime() && saleEndTime > VillageMap.getCurrentServerTime());
                }
                return false;
            }
        }

        /// <summary>
        /// Clears the tiles, shows the loading label and drops the cache, then sends the offers
        /// request with the profile-site user and session GUIDs. The result arrives in
        /// getSpecialOffersCallback. Calls made while a request is in flight do nothing.
        /// </summary>
        void getSpecialOffers()
        {
            if(!m_isGettingSpecialOffers)
            {
                ClearMenu();
                m_isGettingSpecialOffers = true;
                m_loadingLbl.Visible = true;
                m_premiumOffers = null;

                XmlRpcPremiumOffersProvider premiumOffersProvider = XmlRpcPremiumOffersProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);

                var premiumOffersRequest = new XmlRpcPremiumOffersRequest();
                premiumOffersRequest.UserGUID = RemoteServices.Instance.UserGuidProfileSite;
                premiumOffersRequest.SessionGUID = RemoteServices.Instance.SessionGuidProfileSite;

                premiumOffersProvider.GetSpecialOffers(premiumOffersRequest, getSpecialOffersCallback, null);
            }
        }

        /// <summary>
        /// A SuccessCode of 1 counts as success. The response is cast to the XML-RPC type to read
        /// Offers, and a failure during that conversion leaves the cache null, just as a
        /// non-success code does.
        /// </summary>
        void getSpecialOffersCallback(IPremiumOffersProvider sender, IPremiumOffersResponse response)
        {
            if (response.SuccessCode == 1)
            {
                try
                {
                    m_premiumOffers = ((XmlRpcPremiumOffersResponse)response).Offers.ToArray();
                }
                catch (Exception)
                {
                    m_premiumOffers = null;
                    Debug.Log("Could not retrieve special offers");
                }
            }
            else
            {
                m_premiumOffers = null;
                Debug.Log("Could not retrieve special offers");
            }

            // The flag is cleared before PopulateMenu so that call can start a new request if it
            // finds the cache null or stale.
            m_isGettingSpecialOffers = false;

            PopulateMenu(false);
        }

        /// <summary>
        /// Passing true always refetches. Passing false reuses the cache unless it is null or any
        /// offer has ended or been bought, in which case it fetches instead of laying out.
        /// </summary>
        public void PopulateMenu(bool shouldGetPremiumOffers)
        {
            bool getPremiumOffers = shouldGetPremiumOffers;

            if (!getPremiumOffers)
            {
                if (m_premiumOffers != null)
                {
                    foreach (PremiumOfferData offer in m_premiumOffers)
                    {
                        if (offer.HasEnded || offer.HasBeenPurchased)
                        {
                            getPremiumOffers = true;
                            break;
                        }
                    }
                }
                else
                {
                    getPremiumOffers = true;
                }
            }

            if (getPremiumOffers)
            {
                getSpecialOffers();
            }
            else
            {
                m_loadingLbl.Visible = false;
                // ClearMenu must run before RefreshItems, which empties the lists. Otherwise the
                // old tiles would stay attached to m_content with no list still referring to them.
                ClearMenu();

                UpdateCrowns();

                RefreshItems();

                m_content.X = 0;

                // Offer tiles go left to right at the top, starting at a margin of Width/20. Menu
                // tiles then fill columns of two: an even index goes on the top row and moves y to
                // the bottom row, and an odd index goes on the bottom and advances x by one tile
                // width.
                int xBuffer = Width / 20;
                int x = xBuffer;
                int y = 0;

                foreach (Store_OfferItem offerItem in m_offerItems)
                {
                    offerItem.Position = new Point(x, 0);
                    m_content.addControl(offerItem);
                    x += offerItem.Width;
                }

                // Example: with Width 1000, two 220-wide offers and the tile sizes above, x
                // reaches 490. Item 0 sits at (490,0) and item 1 at (490,300), then x becomes 690.
                // The six items from addMenuItems close three columns, so x ends at 1090.
                int n = 0;

                foreach (Store_MenuItem menuItem in m_menuItems)
                {
                    menuItem.Position = new Point(x, y);
                    m_content.addControl(menuItem);

                    if (n % 2 == 0)
                    {
                        y = m_content.Height - menuItem.Size.Height - m_offset;
                    }
                    else
                    {
                        y = 0;
                        x += menuItem.Width;
                    }

                    n++;
                }

                // The closing margin matches the opening one, giving 1140 in the example above.
                m_content.Width = x + xBuffer;

                // Content wider than StoreMenu.ScreenSize is left-aligned for dragging; narrower
                // content is centred in the clip area.
                if (m_content.Width > StoreMenu.ScreenSize.Width)
                {
                    m_content.X = 0;
                }
                else
                {
                    m_content.X = (m_content_ClipRect.Width / 2) - (m_content.Width / 2);
                }
            }
        }

        /// <summary>
        /// Creates fresh tile objects on each call. Menu items are built before offers, but the
        /// layout in PopulateMenu always places offers first because they are kept in separate
        /// lists.
        /// </summary>
        public void RefreshItems()
        {
            m_offerItems.Clear();
            m_menuItems.Clear();
            addMenuItems();
            addPremiumOfferItems();
        }

        /// <summary>
        /// Detaches the tiles still referenced by the lists but leaves the lists themselves intact,
        /// and resets the strip width.
        /// </summary>
        public void ClearMenu()
        {
            foreach (Store_MenuItem menuItem in m_menuItems)
            {
                m_content.removeControl(menuItem);
            }

            foreach (Store_OfferItem offerItem in m_offerItems)
            {
                m_content.removeControl(offerItem);
            }

            m_content.Width = 0;
        }

        /// <summary>
        /// The sale tile, when a sale is active, comes first, followed by one tile per cached offer
        /// in array order.
        /// </summary>
        void addPremiumOfferItems()
        {
            if (IsSaleActive)
            {
                int salePercentage = GameEngine.Instance.World.salePercentage;
                DateTime saleEndTime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(GameEngine.Instance.World.saleEndTime);

                m_offerItems.Add(new Store_SaleOfferItem(salePercentage, saleEndTime, m_offerItemSize));
            }

            if (m_premiumOffers != null)
            {
                for (int i = 0; i < m_premiumOffers.Length; i++)
                {
                    PremiumOfferData premiumOffer = m_premiumOffers[i];
                    m_offerItems.Add(new Store_PremiumOfferItem(premiumOffer, m_offerItemSize));
                }
            }
        }

        /// <summary>
        /// Adds six tiles whose order fixes the column layout: free cards over buy crowns, buy
        /// cards over tokens, and open packs over invite. The button fields are replaced on each
        /// call, so the per-frame update always works on the current tiles.
        /// </summary>
        void addMenuItems()
        {
            // CARDS VET BONUS ////////////////////////////////////////////////////////
            m_freeCardsBtn = new Store_MenuItem(m_menuItemSize, SK.Text("FreeCardsPanel_Free_Cards", "Free Cards"), GFXLibrary.store_free_cards_icon, openFreeCards);
            // The tile pulses when the next free card is already due, that is, when the remaining
            // whole seconds are zero or fewer.
            m_freeCardsBtn.IsPulsing = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds <= 0;
            m_menuItems.Add(m_freeCardsBtn);

            // BUY CROWNS /////////////////////////////////////////////////////////////
            m_buyCrownsBtn = new Store_MenuItem(m_menuItemSize, SK.Text("BuyCrownsPanel_Buy_Crowns", "Buy Crowns"), GFXLibrary.store_buy_crowns_7, openBuyCrowns);
            m_menuItems.Add(m_buyCrownsBtn);

            // BUY CARDS //////////////////////////////////////////////////////////////
            m_buyCardsBtn = new Store_MenuItem(m_menuItemSize, SK.Text("TOUCH_Z_BuyCards", "Buy Cards"), GFXLibrary.store_buy_cards_icon, openBuyCards);
            m_menuItems.Add(m_buyCardsBtn);

            // PREMIUM TOKENS /////////////////////////////////////////////////////////
            m_tokensBtn = new Store_MenuItem(m_menuItemSize, SK.Text("CARDTYPE_GENERIC_PREMIUM", "Premium Token"), GFXLibrary.store_tokens_icon, openPremiumTokens);
            m_menuItems.Add(m_tokensBtn);

            // OPEN PACKS /////////////////////////////////////////////////////////////
            m_cardPacksBtn = new Store_MenuItem(m_menuItemSize, SK.Text("ConfirmOpenPack_OpenPacks", "Open Packs"), GFXLibrary.store_card_stack, openOpenPacks);
            // Shows the number of owned packs across all pack categories as a badge.
            m_cardPacksBtn.SetAmountIndicator(getNumberOfAvailalbePacks());
            m_menuItems.Add(m_cardPacksBtn);

            // INVITE FRIEND //////////////////////////////////////////////////////////
            m_inviteFriendBtn = new Store_MenuItem(m_menuItemSize, SK.Text("MENU_Invite_A_Friend", "Invite a Friend"), GFXLibrary.store_crowns_stack, openInviteFriend);
            m_menuItems.Add(m_inviteFriendBtn);

            // FREE CARDS TIMER LABEL /////////////////////////////////////////////////
            m_cardRemainingTimeLbl = CSDLabel.ButtonText();
            m_cardRemainingTimeLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_cardRemainingTimeLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            m_cardRemainingTimeLbl.Font = FontManager.GetFont("Arial", (float)(m_freeCardsBtn.Height / 15), FontStyle.Regular);
            // Sample text used to size the label before the real countdown replaces it in the
            // per-frame update.
            m_cardRemainingTimeLbl.Text = "99h : 99m : 99s";
            m_cardRemainingTimeLbl.Width = m_freeCardsBtn.Width - (int)(m_freeCardsBtn.GetPadding().X * 1.75f);
            m_cardRemainingTimeLbl.FitTextOnRow();
            m_cardRemainingTimeLbl.Height = m_cardRemainingTimeLbl.TextSize.Height;
            m_cardRemainingTimeLbl.X = (m_freeCardsBtn.Width / 2) - (m_cardRemainingTimeLbl.Width / 2);
            // Places the label just above the button, using the button rectangle's top plus 90% of
            // the button's padding, minus the label height.
            m_cardRemainingTimeLbl.Y = m_freeCardsBtn.GetButtonRectangle().Top + (int)(m_freeCardsBtn.GetButtonPadding().Y * 0.9f) - m_cardRemainingTimeLbl.Height;
            m_cardRemainingTimeLbl.Visible = false;
            m_freeCardsBtn.addControl(m_cardRemainingTimeLbl);

            // PREMIUM TOKENS TIMER LABEL /////////////////////////////////////////////
            m_premiumRemainingTimeLbl = CSDLabel.ButtonText();
            m_premiumRemainingTimeLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_premiumRemainingTimeLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            m_premiumRemainingTimeLbl.Font = FontManager.GetFont("Arial", (float)(m_tokensBtn.Height / 15), FontStyle.Regular);
            m_premiumRemainingTimeLbl.Text = "99h : 99m : 99s";
            m_premiumRemainingTimeLbl.Width = m_tokensBtn.Width - (int)(m_tokensBtn.GetPadding().X * 1.75f);
            m_premiumRemainingTimeLbl.FitTextOnRow();
            m_premiumRemainingTimeLbl.Height = m_premiumRemainingTimeLbl.TextSize.Height;
            m_premiumRemainingTimeLbl.X = (m_tokensBtn.Width / 2) - (m_cardRemainingTimeLbl.Width / 2);
            m_premiumRemainingTimeLbl.Y = m_tokensBtn.GetButtonRectangle().Top + (int)(m_tokensBtn.GetButtonPadding().Y * 0.9f) - m_premiumRemainingTimeLbl.Height;
            m_premiumRemainingTimeLbl.Visible = false;
            m_tokensBtn.addControl(m_premiumRemainingTimeLbl);

            // Static caption for the invite tile. It is local because nothing updates it later.
            CSDLabel crownsLbl = CSDLabel.ButtonText();
            crownsLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            crownsLbl.SetColor(AssetLoader.styleManager.DarkTextColor());
            crownsLbl.Font = FontManager.GetFont("Arial", (float)(m_inviteFriendBtn.Height / 15), FontStyle.Regular);
            crownsLbl.Text = SK.Text("TOUCH_Z_EarnFreeCrowns", "Earn Free Crowns").ToUpper();
            crownsLbl.Width = m_inviteFriendBtn.Width - (int)(m_inviteFriendBtn.GetPadding().X * 1.75f);
            crownsLbl.Height = crownsLbl.TextSize.Height;
            crownsLbl.Position = new Point((m_inviteFriendBtn.Width / 2) - (crownsLbl.Width / 2), m_inviteFriendBtn.GetButtonRectangle().Top + (int)(m_inviteFriendBtn.GetButtonPadding().Y * 0.9f) - crownsLbl.Height);
            m_inviteFriendBtn.addControl(crownsLbl);
        }

        /// <summary>
        /// Runs every frame. The null checks skip the timers until addMenuItems has created the
        /// labels.
        /// </summary>
        public override void unityOverridableUpdate(Point parentLocation)
        {
            base.unityOverridableUpdate(parentLocation);

            if (m_cardRemainingTimeLbl != null)
            {
                TimeSpan timeLeft = GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard();

                // The countdown shows only for a veteran level above 0 with time still left.
                // Otherwise the label is hidden and the tile made to pulse.
                if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel > 0 && timeLeft.TotalSeconds > 0)
                {
                    // Non-zero parts are zero-padded to two digits and joined by " : ", and
                    // seconds are dropped once days are shown. For example, 1d 2h 0m 5s gives "01d
                    // : 02h", and 3h 4m 5s gives "03h : 04m : 05s".
                    string timerString = string.Empty;

                    if (timeLeft.Days > 0)
                    {
                        timerString += string.Format("{0:D2}", timeLeft.Days) + "d";
                    }

                    if (timeLeft.Hours > 0)
                    {
                        if (!string.IsNullOrEmpty(timerString))
                        {
                            timerString += " : ";
                        }

                        timerString += string.Format("{0:D2}", timeLeft.Hours) + "h";
                    }

                    if (timeLeft.Minutes > 0)
                    {
                        if (!string.IsNullOrEmpty(timerString))
                        {
                            timerString += " : ";
                        }

                        timerString += string.Format("{0:D2}", timeLeft.Minutes) + "m";
                    }

                    if (timeLeft.Seconds > 0 && timeLeft.Days <= 0)
                    {
                        if (!string.IsNullOrEmpty(timerString))
                        {
                            timerString += " : ";
                        }

                        timerString += string.Format("{0:D2}", timeLeft.Seconds) + "s";
                    }

                    // The font is reset to size 30 each frame before FitTextOnRow fits the new
                    // text.
                    m_cardRemainingTimeLbl.Font = FontManager.GetFont("Arial", 30, FontStyle.Regular);
                    m_cardRemainingTimeLbl.Text = timerString;
                    m_cardRemainingTimeLbl.FitTextOnRow();
                    m_cardRemainingTimeLbl.Visible = true;
                }
                else
                {
                    m_cardRemainingTimeLbl.Visible = false;
                    if (!m_freeCardsBtn.IsPulsing)
                    {
                        m_freeCardsBtn.IsPulsing = true;
                    }
                }
            }

            if (m_premiumRemainingTimeLbl != null)
            {
                // Premium expiry minus server time. A negative span means the tokens have expired.
                TimeSpan timeLeft = GameEngine.Instance.cardsManager.UserCardData.premiumCardExpiry - VillageMap.getCurrentServerTime();

                if (timeLeft.TotalSeconds > 0)
                {
                    string timerString = string.Empty;

                    if (timeLeft.Days > 0)
                    {
                        timerString += string.Format("{0:D2}", timeLeft.Days) + "d";
                    }

                    if (timeLeft.Hours > 0)
                    {
                        if (!string.IsNullOrEmpty(timerString))
                        {
                            timerString += " : ";
                        }

                        timerString += string.Format("{0:D2}", timeLeft.Hours) + "h";
                    }

                    if (timeLeft.Minutes > 0)
                    {
                        if (!string.IsNullOrEmpty(timerString))
                        {
                            timerString += " : ";
                        }

                        timerString += string.Format("{0:D2}", timeLeft.Minutes) + "m";
                    }

                    if (timeLeft.Seconds > 0 && timeLeft.Days <= 0)
                    {
                        if (!string.IsNullOrEmpty(timerString))
                        {
                            timerString += " : ";
                        }

                        timerString += string.Format("{0:D2}", timeLeft.Seconds) + "s";
                    }

                    m_premiumRemainingTimeLbl.Font = FontManager.GetFont("Arial", 30, FontStyle.Regular);
                    m_premiumRemainingTimeLbl.Text = timerString;
                    m_premiumRemainingTimeLbl.FitTextOnRow();
                    m_premiumRemainingTimeLbl.Visible = true;
                }
                else
                {
                    m_premiumRemainingTimeLbl.Visible = false;
                    // Called on every frame while the premium period has expired.
                    m_tokensBtn.AddWarningCircle();
                }
            }

            // An ended offer forces a refetch. getSpecialOffers nulls the cache, so later frames
            // skip this check until new offers arrive, and the request flag makes repeat calls
            // within the loop do nothing.
            if (m_premiumOffers != null)
            {
                foreach (PremiumOfferData offer in m_premiumOffers)
                {
                    if (offer.HasEnded)
                    {
                        PopulateMenu(true);
                    }
                }
            }
        }

        /// <summary>
        /// Content narrower than the clip area is simply centred with both arrows hidden.
        /// </summary>
        void onDrag()
        {
            if (m_content.Width < m_content_ClipRect.Width)
            {
                m_content.X = (m_content_ClipRect.Width / 2) - (m_content.Width / 2);

                m_leftArrowImg.Visible = false;
                m_rightArrowImg.Visible = false;

                return;
            }

            int screenWidth = Screen.width;
            // Each drag step is capped at a tenth of the screen width and applies only while the
            // pointer is down on a draggable; otherwise the position is just re-clamped.
            int maxDiff = screenWidth / 10;
            int diff = 0;

            if (InterfaceMgr.mouseDownOnDraggable)
            {
                diff = Mathf.Clamp(m_dragOverlay.XDiff, -maxDiff, maxDiff);
            }

            // X is kept within [clip width - content width, 0]. For example, a clip width of 1000
            // and content width of 1400 give a range of -400 to 0.
            m_content.Position = new Point(Mathf.Clamp(m_content.X + diff, m_content_ClipRect.Width - m_content.Width, 0), m_content.Position.Y);

            // Arrows appear only once more than Width/12 is hidden on that side. For example, with
            // Width 1200 (an offset of -100), content 1400 wide and X at -50, the left arrow is
            // hidden and the right one shown, since 1250 > 1200.
            int arrowXOffset = -(Width / 12);
            m_leftArrowImg.Visible = m_content.X < arrowXOffset;
            m_rightArrowImg.Visible = (m_content.Width + m_content.X + arrowXOffset) > Width;
        }

        /// <summary>
        /// Sums the owned packs in each category listed in Store_BuyPacksMenu.PacksOrder, using
        /// each category's buyable pack to obtain the category key.
        /// </summary>
        int getNumberOfAvailalbePacks()
        {
            int nrOfPacks = 0;

            foreach (string cat in Store_BuyPacksMenu.PacksOrder)
            {
                CardOffer card = GameEngine.Instance.cardPackManager.getBuyablePackInCategory(cat);
                nrOfPacks += GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(card.Category);
            }

            return nrOfPacks;
        }

        /// <summary>
        /// Pushes the veteran menu, then, for a veteran level above 0, stacks the free-card popup
        /// on top. The popup animates when a card is due now.
        /// </summary>
        void openFreeCards()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_VeteranMenu());

            if (GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel > 0)
            {
                bool shouldAnimate = (int)GameEngine.Instance.World.FreeCardInfo.timeUntilNextFreeCard().TotalSeconds <= 0;

                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_GetFreeCardPopup(shouldAnimate));
            }
        }

        /// <summary>
        /// This and the following handlers each push one nested store screen state over the main
        /// menu.
        /// </summary>
        void openBuyCards()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_BuyPacks());
        }

        void openOpenPacks()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_OpenPacks());
        }

        void openBuyCrowns()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_BuyCrowns());
        }

        void openPremiumTokens()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_PremiumTokens());
        }

        void openInviteFriend()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_FriendInvite());
        }
    }
}
