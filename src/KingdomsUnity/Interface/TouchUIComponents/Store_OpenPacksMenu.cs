/*
 * Builds a horizontally scrollable strip of the player's owned card packs inside a clipped area
 * under the top bar, with one item for each category in which at least one pack is owned.
 * PopulateMenu clears the strip through ClearMenu and rebuilds it, growing the content control's
 * width one item at a time. It then either keeps the current scroll offset or centres the strip if
 * it fits. A drag panel over the clip area drives onDrag, which keeps the content within its
 * scroll bounds and shows an arrow on each side that still hides items. A label replaces the strip
 * when no packs are owned.
 */
using AssetLoading;
using static CommonTypes.CardTypes;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using FontStyle = System.Drawing.FontStyle;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class Store_OpenPacksMenu : StoreMenu
    {
        /// <summary>
        /// This is a fixed-size viewport whose ClipRect hides the parts of m_content that are
        /// scrolled outside it.
        /// </summary>
        private CSDControl m_content_ClipRect;
        /// <summary>
        /// This holds the pack items. Its Width is the total strip width and its X is the scroll
        /// offset, which is zero or negative while the strip is wider than the viewport.
        /// </summary>
        private CSDControl m_content;
        private CSDDragPanel m_dragOverlay;
        private CSDLabel m_noPacksLbl;
        private CSDImage m_leftArrowImg;
        private CSDImage m_rightArrowImg;

        private List<Store_CardPackItem> m_items;
        private Size m_itemSize;

        public Store_OpenPacksMenu()
        {
            AddTopBar(CommonTypes.SK.Text("TOUCH_Z_OpenCardPacks", "Open Card Packs").ToUpper());
            AddBackButton();
            AddCloseButton();

            m_items = new List<Store_CardPackItem>();

            m_content_ClipRect = new CSDControl();
            m_content_ClipRect.Width = Width;
            m_content_ClipRect.Height = Height - m_topBar.Height;
            m_content_ClipRect.Position = new Point(0, m_topBar.Rectangle.Bottom);
            m_content_ClipRect.ClipRect = new Rectangle(0, 0, m_content_ClipRect.Width, m_content_ClipRect.Height);
            addControl(m_content_ClipRect);

            m_content = new CSDControl();
            m_content.Width = 0;
            m_content.Height = m_content_ClipRect.Height;
            m_content_ClipRect.addControl(m_content);

            m_dragOverlay = new CSDDragPanel();
            m_dragOverlay.Position = m_content_ClipRect.Position;
            m_dragOverlay.Size = m_content_ClipRect.Size;
            // Click-through lets taps reach the pack items underneath, while drags still reach
            // onDrag.
            m_dragOverlay.clickThrough = true;
            m_dragOverlay.setValueChangeDelegate(onDrag);
            addControl(m_dragOverlay);

            // Both arrows use the right arrow's aspect ratio and a height of a third of the menu
            // height.
            float imgRatio = (float)GFXLibrary.store_green_arrow_right.Width / (float)GFXLibrary.store_green_arrow_right.Height;
            int imgHeight = (int)(Height * 0.33f);
            m_leftArrowImg = new CSDImage();
            m_leftArrowImg.Image = GFXLibrary.store_green_arrow_left;
            m_leftArrowImg.Size = new Size((int)(imgHeight * imgRatio), imgHeight);
            m_leftArrowImg.Position = new Point(0, m_content_ClipRect.Height / 2 - m_leftArrowImg.Height / 2);
            m_leftArrowImg.Visible = false;
            m_content_ClipRect.addControl(m_leftArrowImg);

            m_rightArrowImg = new CSDImage();
            m_rightArrowImg.Image = GFXLibrary.store_green_arrow_right;
            m_rightArrowImg.Size = new Size((int)(imgHeight * imgRatio), imgHeight);
            m_rightArrowImg.Position = new Point(Width - m_rightArrowImg.Width, m_content_ClipRect.Height / 2 - m_rightArrowImg.Height / 2);
            // The content width is still zero here, so the right arrow starts hidden; onDrag sets
            // both arrows later.
            m_rightArrowImg.Visible = (m_content.Width > m_content_ClipRect.Width);
            m_content_ClipRect.addControl(m_rightArrowImg);

            // Every pack item shares this size: a quarter of the menu width and 62.5% of the
            // content height.
            m_itemSize = new Size((int)(Width * 0.25f), (int)(m_content.Height * 0.625f));

            m_noPacksLbl = CSDLabel.TitleText();
            m_noPacksLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_noPacksLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_noPacksLbl.Font = FontManager.GetFont("Arial", Screen.height / 10, FontStyle.Regular);
            m_noPacksLbl.Text = CommonTypes.SK.Text("TOUCH_Z_NoCardPacks", "You don't have any Card Packs to open");
            m_noPacksLbl.Size = new Size((int)(m_content_ClipRect.Width * 0.9f), m_content_ClipRect.Height);
            m_noPacksLbl.Position = new Point(m_content_ClipRect.Width / 2 - m_noPacksLbl.Width / 2, m_content_ClipRect.Height / 2 - m_noPacksLbl.Height / 2);
            m_noPacksLbl.FitTextOnRow();
            m_noPacksLbl.Visible = false;
            m_content_ClipRect.addControl(m_noPacksLbl);
        }

        public void PopulateMenu(bool showRevealAnimation)
        {
            ClearMenu();

            // The current scroll offset is kept so that a rebuilt strip stays where the user left
            // it if it still overflows.
            int placementX = m_content.X;

            // This spacing is added only before the first item and after the last one; the items
            // themselves sit edge to edge.
            int itemSpacing = Width / 20;

            m_content.Width = itemSpacing;

            float startDelay = 0;

            foreach (string category in Store_BuyPacksMenu.PacksOrder)
            {
                CardOffer pack = GameEngine.Instance.cardPackManager.getBuyablePackInCategory(category);

                int packCount = GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory(pack.Category);
                if (packCount > 0)
                {
                    // Each item rises by the menu height over 0.4 seconds. The delay grows by 0.1
                    // s for each item shown, so the third item starts at 0.2 s.
                    EaseController moveEasing = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.4f, new Point(0, -Height));
                    moveEasing.AddDelay(startDelay);
                    startDelay += 0.1f;
                    
                    Store_CardPackItem cardPackItem = new Store_CardPackItem(pack, false, m_itemSize, Store_CardPackItem.PackAction.Opening);
                    if (showRevealAnimation)
                    {
                        cardPackItem.X = m_content.Width;
                        // The item starts one menu height below its final, vertically centred
                        // spot, so the upward easing ends exactly there.
                        cardPackItem.Y = m_content.Height / 2 - cardPackItem.Height / 2 + Height;
                        cardPackItem.SetEasingController(moveEasing);
                    }
                    else
                    {
                        cardPackItem.Position = new Point(m_content.Width, m_content.Height / 2 - cardPackItem.Height / 2);
                    }
                    m_content.addControl(cardPackItem);

                    m_content.Width += cardPackItem.Width;

                    m_items.Add(cardPackItem);
                }
            }

            m_content.Width += itemSpacing;

            m_noPacksLbl.Visible = (m_items.Count == 0);

            // Example: with a viewport 1000 wide, an 800-wide strip gets X = 500 - 400 = 100 and
            // is centred, while a 1600-wide strip keeps the saved offset.
            if (m_content.Width > m_content_ClipRect.Width)
            {
                m_content.X = placementX;
            }
            else
            {
                m_content.X = m_content_ClipRect.Width / 2 - m_content.Width / 2;
            }
        }

        public void ClearMenu()
        {
            foreach (Store_CardPackItem packItem in m_items)
            {
                m_content.removeControl(packItem);
            }
            m_items.Clear();
            m_content.Width = 0;
        }

        public void ResetContentPosition()
        {
            m_content.X = 0;
        }

        private void onDrag()
        {
            // A strip narrower than the viewport stays centred and cannot scroll, so both arrows
            // are hidden.
            if (m_content.Width < m_content_ClipRect.Width)
            {
                m_content.X = m_content_ClipRect.Width / 2 - m_content.Width / 2;
                m_leftArrowImg.Visible = false;
                m_rightArrowImg.Visible = false;
            }
            else
            {
                // The drag step applied per call is capped at a tenth of the screen width, for
                // example ±192 pixels on a screen 1920 wide.
                int maxOffset = Screen.width / 10;
                int mouseDownXDiff = 0;
                if (InterfaceMgr.mouseDownOnDraggable)
                {
                    mouseDownXDiff = Mathf.Clamp(m_dragOverlay.XDiff, -maxOffset, maxOffset);
                }
                // The offset is clamped between the viewport width minus the strip width and zero,
                // so the strip's edges never move inside the viewport. With a viewport of 1000 and
                // a strip of 1600, X stays within -600..0.
                m_content.Position = new Point(Mathf.Clamp(m_content.X + mouseDownXDiff, m_content_ClipRect.Width - m_content.Width, 0), m_content.Position.Y);

                // An arrow appears only once more than a twelfth of the menu width is hidden on
                // its side. With a width of 1200, the left arrow shows when X is below -100, and
                // the right arrow when the strip's right edge passes 1300.
                int imgBleed = -(Width / 12);
                m_leftArrowImg.Visible = m_content.X < imgBleed;
                m_rightArrowImg.Visible = m_content.Width + m_content.X + imgBleed > Width;
            }
        }
    }
}
