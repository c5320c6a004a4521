/*
 * Shows one premium store offer as a title bar with the offer name, a one-row description, a
 * horizontally scrollable strip of prize cells, a purchase button and a countdown to expiry. The
 * constructor lays out the fixed controls once with initial text. PopulateMenu clears old cells,
 * fills in the offer's text and price, and rebuilds the strip through addContent. addContent
 * appends each cell with addPrizeCellItem, so m_content.Width equals the summed cell widths plus
 * gaps. unityOverridableUpdate reads m_offerData, so PopulateMenu has to run before it; a drag
 * overlay above the strip feeds onDrag, which clamps scrolling and toggles the edge arrows.
 */
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using Stronghold.AuthClient;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_ViewPremiumOffer : StoreMenu
    {
        PremiumOfferData m_offerData;

        /// <summary>
        /// Window that clips the strip to the area between the subtitle and the time indicator.
        /// </summary>
        CSDControl m_content_ClipRect;
        /// <summary>
        /// Strip holding all prize cells. Its X is the scroll offset, 0 or negative when scrolled,
        /// and its Width grows as cells are added.
        /// </summary>
        CSDControl m_content;
        /// <summary>
        /// Drag surface laid over the clip window; its horizontal drag delta drives onDrag.
        /// </summary>
        CSDDragPanel m_dragOverlay;

        CSDImage m_leftArrowImg;
        CSDImage m_rightArrowImg;

        CSDLabel m_subTitle;

        TouchStoreButton m_purchaseBtn;
        TouchStoreTimeIndicator m_timeIndicator;

        /// <summary>
        /// Cells currently in m_content, kept so ClearMenu can remove them before a repopulate.
        /// </summary>
        List<StorePrizeCell> m_prizeItems;

        public Store_ViewPremiumOffer()
        {
            AddTopBar(SK.Text("TOUCH_Z_SpecialOffer", "Special Offer") + ":  <Placeholder Special Offer>");
            AddCloseButton();
            AddBackButton();
            AddCrownsIndicator();

            m_subTitle = CSDLabel.TitleText();
            m_subTitle.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_subTitle.Font = FontManager.GetFont("Arial", m_topBar.Height * 0.25f, FontStyle.Regular);
            m_subTitle.SetColor(AssetLoader.styleManager.LightTextColor());
            m_subTitle.Text = "<Placeholder Special Offer Description>";
            m_subTitle.Width = m_topBar.Width;
            m_subTitle.Height = m_subTitle.TextSize.Height;
            m_subTitle.Position = new Point(Width / 2 - m_subTitle.Width / 2, m_topBar.Rectangle.Bottom);
            addControl(m_subTitle);

            m_timeIndicator = new TouchStoreTimeIndicator(new Size(Width / 4, Height / 10));
            m_timeIndicator.SetColor(TouchStoreButton.Blue_SolidInset);
            m_timeIndicator.Position = new Point(Width / 2 - m_timeIndicator.Width / 2, Height - (int)(m_timeIndicator.Height * 1.25f));
            addControl(m_timeIndicator);

            // The button is three quarters of the indicator's width and a quarter taller, and it
            // sits directly above the indicator.
            m_purchaseBtn = new TouchStoreButton(new Size((int)(m_timeIndicator.Width * 0.75f), (int)(m_timeIndicator.Height * 1.25f)));
            m_purchaseBtn.animationType = CSDControl.ButtonAnimationTypes.EASE;
            m_purchaseBtn.SetColor(TouchStoreButton.Green);
            m_purchaseBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
            m_purchaseBtn.Position = new Point(Width / 2 - m_purchaseBtn.Width / 2, m_timeIndicator.Rectangle.Top - m_purchaseBtn.Height);
            addControl(m_purchaseBtn);

            m_prizeItems = new List<StorePrizeCell>();
            m_content_ClipRect = new CSDControl();
            m_content_ClipRect.Width = Width;
            // This simplifies to the indicator's top minus the subtitle's bottom, which is exactly
            // the gap between them.
            m_content_ClipRect.Height = Height - m_subTitle.Rectangle.Bottom - (Height - m_timeIndicator.Rectangle.Top);
            m_content_ClipRect.Position = new Point(0, m_subTitle.Rectangle.Bottom);
            m_content_ClipRect.ClipRect = new Rectangle(0, 0, m_content_ClipRect.Width, m_content_ClipRect.Height);
            addControl(m_content_ClipRect);

            m_content = new CSDControl();
            // Starts empty. addPrizeCellItem adds each cell's width plus a gap, and both scrolling
            // and centring read this width.
            m_content.Width = 0;
            m_content.Height = m_content_ClipRect.Height;
            m_content_ClipRect.addControl(m_content);

            m_dragOverlay = new CSDDragPanel();
            m_dragOverlay.Position = m_content_ClipRect.Position;
            m_dragOverlay.Size = m_content_ClipRect.Size;
            m_dragOverlay.clickThrough = true;
            m_dragOverlay.setValueChangeDelegate(onDrag);
            addControl(m_dragOverlay);

            // Both arrows use the right arrow's aspect ratio and a height of a third of the panel
            // height.
            float aspectRatio = (float)GFXLibrary.store_green_arrow_right.Width / (float)GFXLibrary.store_green_arrow_right.Height;
            int arrowHeight = (int)(Height * 0.33f);

            m_leftArrowImg = new CSDImage();
            m_leftArrowImg.Image = GFXLibrary.store_green_arrow_left;
            m_leftArrowImg.Size = new Size((int)(arrowHeight * aspectRatio), arrowHeight);
            m_leftArrowImg.Position = new Point(0, m_content_ClipRect.Height / 2 - m_leftArrowImg.Height / 2);
            m_leftArrowImg.Visible = false;
            m_content_ClipRect.addControl(m_leftArrowImg);

            m_rightArrowImg = new CSDImage();
            m_rightArrowImg.Image = GFXLibrary.store_green_arrow_right;
            m_rightArrowImg.Size = new Size((int)(arrowHeight * aspectRatio), arrowHeight);
            m_rightArrowImg.Position = new Point(Width - m_rightArrowImg.Width, m_content_ClipRect.Height / 2 - m_rightArrowImg.Height / 2);
            // m_content.Width is still 0 here, so this evaluates to false; onDrag recomputes both
            // arrows.
            m_rightArrowImg.Visible = (m_content.Width > m_content_ClipRect.Width);
            m_content_ClipRect.addControl(m_rightArrowImg);
        }

        public void PopulateMenu(PremiumOfferData offerData)
        {
            // Removing the old cells and resetting the width first stops a second populate from
            // appending after the previous offer's prizes.
            ClearMenu();
            m_offerData = offerData;

            AddTopBar(SK.Text("TOUCH_Z_SpecialOffer", "Special Offer") + ": " + m_offerData.Name);
            UpdateCrowns();

            m_subTitle.Font = FontManager.GetFont("Arial", m_topBar.Height * 0.25f, FontStyle.Regular);
            m_subTitle.Text = offerData.Description;
            m_subTitle.FitTextOnRow();

            m_purchaseBtn.SetTextAndImage(offerData.CrownsPrice.ToString("N", GameEngine.NFI), GFXLibrary.store_coin);
            m_purchaseBtn.SetLabelColor(AssetLoader.styleManager.LightTextColor());
            m_purchaseBtn.SetLabelDropshadow(AssetLoader.styleManager.DarkTextColor());
            // The delegate reads the m_offerData field when clicked, so it confirms whichever
            // offer was populated last.
            m_purchaseBtn.setClickDelegate(delegate() { InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Store_ConfirmOfferPurchase(m_offerData)); });

            addContent();

            // A strip wider than the store screen starts left-aligned; otherwise it is centred in
            // the clip window. For example, a clip width of 1000 and content of 600 gives X = 200.
            if (m_content.Width > StoreMenu.ScreenSize.Width)
            {
                m_content.X = 0;
            }
            else
            {
                m_content.X = m_content_ClipRect.Width / 2 - m_content.Width / 2;
            }
        }

        private void ClearMenu()
        {
            foreach (StorePrizeCell item in m_prizeItems)
            {
                m_content.removeControl(item);
            }
            m_prizeItems.Clear();
            m_content.Width = 0;
        }

        public override void unityOverridableUpdate(Point parentLocation)
        {
            // The countdown uses server time. Once expiry has passed, the timer is replaced by the
            // ended text, which is re-set every frame.
            TimeSpan timeLeft = m_offerData.ExpirationDate - VillageMap.getCurrentServerTime();
            if (timeLeft.TotalSeconds >= 0)
            {
                m_timeIndicator.UpdateTimer(timeLeft);
            }
            else
            {
                m_timeIndicator.SetText(SK.Text("TOUCH_Z_OfferEnded", "Offer Ended"));
            }
        }

        void addContent()
        {
            // Every cell is square at 30% of the panel width, so three cells plus gaps take about
            // 90% of the width before scrolling is needed.
            Size itemSize = new Size((int)(Width * 0.3f), (int)(Width * 0.3f));

            //Cards
            m_offerData.Content.Cards.Sort((ContestPrizeCardDefinition c1, ContestPrizeCardDefinition c2) => { return c2.Amount.CompareTo(c1.Amount); });
            // The sort above reorders the offer's own Cards list in place, largest Amount first,
            // so the order inside the offer data changes too.
            foreach (ContestPrizeCardDefinition card in m_offerData.Content.Cards)
            {
                StorePrizeCell item = new StorePrizeCell(card, itemSize);
                addPrizeCellItem(item);
            }

            //Card Packs
            foreach (ContestPrizePackDefinition pack in m_offerData.Content.CardPacks)
            {
                // Packs with no name but an OfferID above 0 take their offer category's localized
                // name. This writes back into the offer data, so the lookup happens once per pack.
                if (string.IsNullOrEmpty(pack.Name) && pack.OfferID > 0)
                {
                    CardTypes.CardOffer offer = GameEngine.Instance.cardPackManager.GetCardOffer(pack.OfferID);
                    pack.Name = SK.Text(GameEngine.Instance.cardPackManager.getCardPackLocalizedStringID(offer.Category));
                }
            }
            // After naming, packs are ordered largest Amount first, again sorting the offer data's
            // own list in place.
            m_offerData.Content.CardPacks.Sort((ContestPrizePackDefinition p1, ContestPrizePackDefinition p2) => { return p2.Amount.CompareTo(p1.Amount); });
            foreach (ContestPrizePackDefinition pack in m_offerData.Content.CardPacks)
            {
                BaseImage packImg;
                // A positive OfferID picks the art for that offer's category; otherwise a generic
                // pack image is used.
                if (pack.OfferID > 0)
                {
                    CardTypes.CardOffer offer = GameEngine.Instance.cardPackManager.GetCardOffer(pack.OfferID);
                    packImg = GameEngine.Instance.cardPackManager.getCardPackBaseImage(offer.Category);
                }
                else
                {
                    packImg = GFXLibrary.CardPacks;
                }

                StorePrizeCell item = new StorePrizeCell(packImg, pack.Name, pack.Amount, itemSize);
                addPrizeCellItem(item);
            }

            //Tokens
            for(int i = 0; i < m_offerData.Content.Tokens.Count; i++)
            {
                ContestPrizeTokenDefinition token = m_offerData.Content.Tokens[i];
                // Zero or negative token amounts produce no cell.
                if(token.Amount > 0)
                {
                    BaseImage tokenImg;
                    if (token.TokenType > 0)
                    {
                        // The image is the first entry of that token type's image list.
                        tokenImg = GFXLibrary.PremiumTokens[token.TokenType][0];
                    }
                    else //When the TokenType == 0, assume it's an unknown Token.
                    {
                        tokenImg = GFXLibrary.PremiumTokens[4116][0];
                    }

                    StorePrizeCell item = new StorePrizeCell(tokenImg, token.Name, token.Amount, itemSize);
                    addPrizeCellItem(item);
                }
            }

            //Tiered Wheelspins
            for (int i = 0; i < m_offerData.Content.Wheelspins.Length; i++)
            {
                // Index i is the tier counted from 0, and a zero amount produces no cell.
                int spinTierAmnt = m_offerData.Content.Wheelspins[i];
                if (spinTierAmnt > 0)
                {
                    string spinName = SK.Text("GENERIC_Wheel_Spins", "Wheel Spins");

                    // Only the first five indices get a tier suffix; for example, index 0 becomes
                    // "Wheel Spins(Tier 1)". The image always uses tier i + 1.
                    if (i < 5)
                    {
                        spinName += "(Tier " + (i + 1) + ")";  
                    }

                    StorePrizeCell item = new StorePrizeCell(GFXLibrary.GetPrizeWheelTierImage(i + 1), spinName, spinTierAmnt, itemSize);
                    // ForceCenter moves the image to the cell's middle instead of leaving it
                    // directly above the title label.
                    item.ForceCenter();
                    addPrizeCellItem(item);
                }
            }

            //Gold
            if(m_offerData.Content.Gold > 0)
            {
                StorePrizeCell item = new StorePrizeCell(GFXLibrary.ContestReward_Gold, SK.Text("GENERIC_Gold", "Gold"), m_offerData.Content.Gold, itemSize);
                item.ForceCenter();
                addPrizeCellItem(item);
            }

            //Honour
            if (m_offerData.Content.Honour > 0)
            {
                StorePrizeCell item = new StorePrizeCell(GFXLibrary.ContestReward_Honour, SK.Text("GENERIC_Honour", "Honour"), m_offerData.Content.Honour, itemSize);
                item.ForceCenter();
                addPrizeCellItem(item);
            }

             //Faith
            if (m_offerData.Content.Faith > 0)
            {
                StorePrizeCell item = new StorePrizeCell(GFXLibrary.ContestReward_Faith, SK.Text("VillageMapPanel_Faith_Points", "Faith Points"), m_offerData.Content.Faith, itemSize);
                item.ForceCenter();
                addPrizeCellItem(item);
            }

            //Charges
            if (m_offerData.Content.Charges.Count > 0)
            {
                // The amount shown is the number of entries in Charges, not a sum over them.
                StorePrizeCell item = new StorePrizeCell(GFXLibrary.ContestReward_ShieldCharges, SK.Text("TOUCH_Z_ShieldCharges", "Shield Charges"), m_offerData.Content.Charges.Count, itemSize);
                item.ForceCenter();
                addPrizeCellItem(item);
            }
        }

        /// <summary>
        /// Appends a cell at the strip's current right edge, vertically centred, then widens the
        /// strip by the cell width plus a gap of 1 * UIScale. For example, with 300-wide cells and
        /// UIScale 2, the second cell starts at X 302 and the strip becomes 604 wide.
        /// </summary>
        void addPrizeCellItem(StorePrizeCell item)
        {
            item.Position = new Point(m_content.Width, 0);
            item.Position = new Point(m_content.Width, m_content.Height / 2 - item.Height / 2);
            m_content.addControl(item);
            m_content.Width += item.Width + 1 * InterfaceMgr.UIScale;
            m_prizeItems.Add(item);
        }

        /// <summary>
        /// Drag handler for the overlay. A strip narrower than the clip window is recentred with
        /// both arrows hidden, so it never scrolls.
        /// </summary>
        void onDrag()
        {
            if(m_content.Width < m_content_ClipRect.Width)
            {
                m_content.X = m_content_ClipRect.Width / 2 - m_content.Width / 2;
                m_leftArrowImg.Visible = false;
                m_rightArrowImg.Visible = false;
                return;
            }

            // Movement per call is limited to a tenth of the screen width and applies only while a
            // draggable is held down.
            int maxMove = UnityEngine.Screen.width / 10;
            int moveAmount = 0;
            if (InterfaceMgr.mouseDownOnDraggable == true)
            {
                moveAmount = UnityEngine.Mathf.Clamp(m_dragOverlay.XDiff, -maxMove, maxMove);
            }
            // X is clamped between clip width minus content width and 0, so neither end of the
            // strip leaves a gap. For example, a clip of 1000 and content of 1600 allows X from
            // -600 to 0.
            m_content.Position = new Point(UnityEngine.Mathf.Clamp(m_content.X + moveAmount, m_content_ClipRect.Width - m_content.Width, 0), m_content.Position.Y);

            // Each arrow appears only when more than a twelfth of the panel width is hidden on its
            // side. With Width 1200, the left arrow shows once X < -100, and the right one shows
            // while the strip's right edge is more than 100 past the panel.
            int arrowRange = -(Width / 12);
            m_leftArrowImg.Visible = (m_content.X < arrowRange);
            m_rightArrowImg.Visible = (m_content.Width + m_content.X + arrowRange) > Width;

        }
    }

    /// <summary>
    /// Store tile for one prize with an "xN" badge in the top right. It is built either from an
    /// image plus a name or from a card definition.
    /// </summary>
    internal class StorePrizeCell : TouchStorePanel
    {
        CSDLabel m_titleLbl;
        CSDLabel m_amountIndicator;
        CSDImage m_image;

        /// <summary>
        /// Shared setup for both public constructors: size and panel colour.
        /// </summary>
        private StorePrizeCell(int prizeAmount, Size size)
        {
            Size = size;
            SetColor(TouchStorePanel.Blue);
        }

        public StorePrizeCell(BaseImage prizeImg, string prizeName, int prizeAmount, Size size) : this(prizeAmount, size)
        {
            m_titleLbl = CSDLabel.ButtonText();
            m_titleLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_titleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_titleLbl.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            m_titleLbl.Font = FontManager.GetFont("Arial", 50, FontStyle.Regular);
            m_titleLbl.Text = prizeName;
            // The title leaves 1.5 padding widths of margin and is fitted to one row before its
            // height is taken.
            m_titleLbl.Width = Width - (int)(GetPadding().X * 1.5f);
            m_titleLbl.FitTextOnRow();
            m_titleLbl.Height = m_titleLbl.TextSize.Height;
            m_titleLbl.Position = new Point(Width / 2 - m_titleLbl.Width / 2, Height - m_titleLbl.Height - (int)(GetPadding().Y * 0.65f));
            addControl(m_titleLbl);


            // The image width leaves 2.5 padding widths of margin, its height keeps the source
            // aspect ratio, and it sits directly above the title.
            float aspectRatio = (float)prizeImg.Width / (float)prizeImg.Height;
            int imageWidth = Width - (int)(GetPadding().X * 2.5f);
            m_image = new CSDImage();
            m_image.Image = prizeImg;
            m_image.Size = new Size(imageWidth, (int)(imageWidth / aspectRatio));
            m_image.Position = new Point(Width / 2 - m_image.Width / 2, m_titleLbl.Rectangle.Top - m_image.Height);
            addControl(m_image);

            addAmount("<b>x" + prizeAmount.ToString("N", GameEngine.NFI) + "</b>");
        }

        /// <summary>
        /// The card variant draws a UICard centred in the cell and sets neither a title nor
        /// m_image, so ForceCenter applies only to cells from the image constructor.
        /// </summary>
        public StorePrizeCell(ContestPrizeCardDefinition cardDef, Size size) : this(cardDef.Amount, size)
        {
            UICard prizeCard = new UICard();
            ICardData cardData = CardTypes.getCardDefinition(cardDef.ID);
            prizeCard = UICard.createCard(cardData, 1);
            // The card's own count is hidden because the badge added below shows the amount.
            prizeCard.countLabel.Visible = false;
            prizeCard.Position = new Point(Width / 2 - prizeCard.Width / 2, Height / 2 - prizeCard.Height / 2 );
            addControl(prizeCard);

            addAmount("<b>x" + cardDef.Amount.ToString("N", GameEngine.NFI) +"</b>");
        }

        public void ForceCenter()
        {
            m_image.X = Width / 2 - m_image.Width / 2;
            m_image.Y = Height / 2 - m_image.Height / 2;
        }

        void addAmount(String amountText)
        {
            // The badge font is a tenth of the cell height and the label is a third of the cell
            // wide, anchored top right inside 0.8 of the padding.
            m_amountIndicator = CSDLabel.HeaderText();
            m_amountIndicator.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
            m_amountIndicator.SetColor(AssetLoader.styleManager.LightTextColor());
            m_amountIndicator.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            m_amountIndicator.Font = FontManager.GetFont("Arial", Height / 10, FontStyle.Regular);
            m_amountIndicator.Text = amountText;
            m_amountIndicator.Width = Width / 3;
            m_amountIndicator.Height = m_amountIndicator.TextSize.Height;
            m_amountIndicator.FitTextOnRow();

            m_amountIndicator.Position = new Point(Width - m_amountIndicator.Width - (int)(GetPadding().X * 0.8f), (int)(GetPadding().Y * 0.8f));
            addControl(m_amountIndicator);
        }
    }
}
