/*
 * Builds a docked side menu for choosing where a trade from a given source village should go. Two
 * header tabs switch the list between the player's other villages and their favourite and recent
 * stock exchanges. Rows are stacked in a clipped content control that the player scrolls by
 * dragging. Tapping a row opens the trade screen. Each row's favourite and remove icons update the
 * shared favourite or history lists and the server, then rebuild the list through a refresh
 * callback. PopulateMenu must be called with the source village before the tabs are used, because
 * the tabs reuse the stored source ID.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Full-height menu made of a header strip holding two tab buttons and, below it, a panel with
    /// the scrollable list.
    /// </summary>
    public class SelectTradeTargetMenu : CSDImage, IDockedTouchMenu
    {
        private CSDExtendingPanel m_header;
        private CSDExtendingPanel m_selectVillageBtn;
        private CSDExtendingPanel m_selectCapitalBtn;
        private CSDExtendingPanel m_villagePanel;
        private CSDControl m_villageContent;
        private CSDControl m_villageContent_ClipRect;
        private CSDDragPanel m_villageContent_DragOverlay;

        /// <summary>
        /// Placeholder row shown only when the list has no items; it is added once and is never
        /// removed by clearVillageItems.
        /// </summary>
        private VerticalMenus.SideMenuItem m_emptyItem;
        /// <summary>
        /// Rows currently in the list, kept in display order. The stock exchange view checks this
        /// list to skip duplicates, and clearVillageItems uses it to know what to remove.
        /// </summary>
        private List<VillageItem> m_villageItems;
        /// <summary>
        /// Source village of the trade. The tab buttons and the row refresh callbacks pass it back
        /// into PopulateMenu.
        /// </summary>
        private int m_fromVillageID;
        /// <summary>
        /// True for the village tab and false for the exchange tab; row refreshes reuse it so the
        /// same tab is rebuilt.
        /// </summary>
        private bool m_isShowingVillages;

        public SelectTradeTargetMenu(int width)
        {
            this.Size = new Size(width, UnityEngine.Screen.height);

            this.m_header = new CSDExtendingPanel();
            // The header is a quarter taller than the minimum button height, and both tabs take
            // their height from it.
            this.m_header.Size = new Size(this.Width, (int) (InterfaceMgr.minButtonSize.Height * 1.25f));
            this.m_header.CreateRounded();
            this.m_header.SetColor(AssetLoader.styleManager.DarkTextColor());
            this.m_header.Alpha = 0.5f;
            addControl(this.m_header);
            
            this.m_selectVillageBtn = new CSDExtendingPanel();
            // Each tab takes half the header width; the capital tab is placed right after this
            // one.
            this.m_selectVillageBtn.Size = new Size(m_header.Width / 2, this.m_header.Height);
            this.m_selectVillageBtn.CreateRounded();
            this.m_selectVillageBtn.SetColor(AssetLoader.styleManager.DarkTextColor());
            this.m_selectVillageBtn.setClickDelegate((() =>
            {
                this.PopulateMenu(this.m_fromVillageID, true);
            }));
            this.m_selectVillageBtn.animationType = ButtonAnimationTypes.EASE;
            this.m_header.addControl(this.m_selectVillageBtn);

            this.m_selectCapitalBtn = new CSDExtendingPanel();
            this.m_selectCapitalBtn.Size = new Size(this.m_header.Width / 2, this.m_header.Height);
            this.m_selectCapitalBtn.CreateRounded();
            this.m_selectCapitalBtn.SetColor(AssetLoader.styleManager.DarkTextColor());
            this.m_selectCapitalBtn.X = this.m_selectVillageBtn.Rectangle.Right;
            this.m_selectCapitalBtn.setClickDelegate((() =>
            {
                this.PopulateMenu(this.m_fromVillageID, false);
            }));
            this.m_selectCapitalBtn.animationType = ButtonAnimationTypes.EASE;
            this.m_header.addControl(this.m_selectCapitalBtn);

            var villageLabel = CSDLabel.HeaderText();
            villageLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            villageLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
            villageLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            villageLabel.Text = SK.Text("Menu_Your_Villages", "Your Villages");
            // Labels are inset by the border on every side, so their size is the button size minus
            // two borders.
            villageLabel.Size = new Size(
                this.m_selectVillageBtn.Width - InterfaceMgr.border * 2,
                this.m_selectVillageBtn.Height - InterfaceMgr.border * 2);
            villageLabel.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            this.m_selectVillageBtn.addControl(villageLabel);

            var exchangeLabel = CSDLabel.ButtonText();
            exchangeLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            exchangeLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
            exchangeLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            exchangeLabel.Text = SK.Text("TOUCH_Z_StockExchanges", "Stock Exchanges");
            exchangeLabel.Size = new Size(
                this.m_selectVillageBtn.Width - InterfaceMgr.border * 2,
                this.m_selectVillageBtn.Height - InterfaceMgr.border * 2);
            exchangeLabel.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            this.m_selectCapitalBtn.addControl(exchangeLabel);

            this.m_villagePanel = new CSDExtendingPanel();
            // The list panel fills the screen height left below the header and is positioned at
            // the header's bottom edge.
            this.m_villagePanel.Size = new Size(
                this.Width,
                this.Height - m_header.Height);
            this.m_villagePanel.CreateRounded();
            this.m_villagePanel.SetColor(AssetLoader.styleManager.DarkTextColor());
            this.m_villagePanel.Alpha = 0.5f;
            this.m_villagePanel.Position = new Point(0, m_header.Rectangle.Bottom);
            addControl(this.m_villagePanel);

            this.m_villageContent_ClipRect = new CSDControl();
            this.m_villageContent_ClipRect.Width = this.m_villagePanel.Width - InterfaceMgr.border * 2;
            this.m_villageContent_ClipRect.Height = this.m_villagePanel.Height - InterfaceMgr.border * 2;
            this.m_villageContent_ClipRect.Position = new Point(InterfaceMgr.border, InterfaceMgr.border);
            // The clip rectangle is in the control's own coordinates, so anything in the content
            // that is scrolled outside it is hidden.
            this.m_villageContent_ClipRect.ClipRect = new Rectangle(0, 0, this.m_villageContent_ClipRect.Width, this.m_villageContent_ClipRect.Height);
            this.m_villagePanel.addControl(this.m_villageContent_ClipRect);

            this.m_villageContent = new CSDControl();
            this.m_villageContent.Width = this.m_villageContent_ClipRect.Width;
            // The content height starts at zero and grows by one row per addVillageItem; its Y
            // position is the scroll offset.
            this.m_villageContent.Height = 0;
            this.m_villageContent_ClipRect.addControl(this.m_villageContent);

            // The drag overlay covers exactly the clip area and reports drag movement to
            // onVillagePanelDragged.
            this.m_villageContent_DragOverlay = new CSDDragPanel();
            this.m_villageContent_DragOverlay.Position = this.m_villageContent_ClipRect.Position;
            this.m_villageContent_DragOverlay.Size = this.m_villageContent_ClipRect.Size;
            this.m_villageContent_DragOverlay.clickThrough = true;
            this.m_villageContent_DragOverlay.setValueChangeDelegate((new CSDControl.CSD_ValueChangedDelegate(this.onVillagePanelDragged)));
            this.m_villagePanel.addControl(this.m_villageContent_DragOverlay);

            this.m_emptyItem = new VerticalMenus.SideMenuItem();
            // Reads the content width, so the content control must already be sized before this
            // point.
            this.m_emptyItem.Size = new Size(this.m_villageContent.Width, InterfaceMgr.textFieldheight);
            this.m_emptyItem.Icon = GFXLibrary.TouchCross;
            this.m_emptyItem.Alpha = 0.8f;
            this.m_emptyItem.SetLabelMaxWidth();
            this.m_villageContent.addControl(this.m_emptyItem);

            this.m_villageItems = new List<VillageItem>();
        }

        public void PopulateMenu(int fromVillageID, bool showVillages)
        {
            // Saves the scroll position now, because clearVillageItems resets it to the top.
            var initialContentPos = this.m_villageContent.Position;

            this.clearVillageItems();

            this.m_fromVillageID = fromVillageID;
            this.m_isShowingVillages = showVillages;

            // The active tab gets the normal button colour, and the other tab returns to the dark
            // header colour.
            if (this.m_isShowingVillages)
            {
                this.m_selectVillageBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                this.m_selectCapitalBtn.SetColor(AssetLoader.styleManager.DarkTextColor());
                this.showUserVillages();
            }
            else
            {
                this.m_selectVillageBtn.SetColor(AssetLoader.styleManager.DarkTextColor());
                this.m_selectCapitalBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                this.showStockExchanges();
            }

            // The placeholder's message depends on the tab, since the village view leaves out the
            // source village and can end up empty.
            this.m_emptyItem.Visible = this.m_villageItems.Count == 0;
            this.m_emptyItem.Text = this.m_isShowingVillages ? "You have only one village." : "You have no Favourite/Recent Exchanges.";
            this.m_emptyItem.FitTextOnRow();

            // Keep the content in the same position as it was before the menu changed. 
            if (this.m_villageContent.Height > this.m_villageContent_ClipRect.Height)
            {
                this.m_villageContent.Position = initialContentPos;
            }
        }

        /// <summary>
        /// Lists every village of the player except the source one, so a village can't be picked as
        /// its own trade target.
        /// </summary>
        private void showUserVillages()
        {
            foreach (var villageId in GameEngine.Instance.World.getUserVillageIDList())
            {
                if (villageId != this.m_fromVillageID)
                {
                    this.addVillageItem(villageId);
                }
            }
        }

        /// <summary>
        /// Favourites come first, then history entries not already listed. For example, favourites
        /// {5, 9} and history {9, 12} give rows 5, 9, 12. Duplicates within the favourites
        /// themselves are not filtered.
        /// </summary>
        private void showStockExchanges()
        {
            foreach (var favouriteExchange in StockExchangePanel.ExchangeFavourites)
            {
                this.addVillageItem(favouriteExchange.villageID);
            }

            foreach (var recentExchange in StockExchangePanel.ExchangeHistory)
            {
                if (!this.m_villageItems.Any(X => X.VillageID == recentExchange.villageID))
                {
                    this.addVillageItem(recentExchange.villageID);
                }
            }
        }

        private void selectVillage(int toVillageID)
        {
            // The trade screen's exchange flag is set to true only when the chosen target is not a
            // capital.
            bool exchangeTrade = !GameEngine.Instance.World.isCapital(toVillageID);
            // The back state is the normal world view, so leaving the trade screen returns to the
            // world map, not to this menu.
            ScreenState backState = new ScreenState_WorldNormal();
            ScreenState toState = new ScreenState_TradeMenu(this.m_fromVillageID, toVillageID, exchangeTrade);
            toState.SetBackState(backState);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(toState);
        }

        /// <summary>
        /// Appends one row at the current bottom of the content and grows the content by the row
        /// height plus a one-UIScale gap. For example, with rows 40 high and UIScale 1, rows sit at
        /// 0, 41 and 82, and the height ends at 123.
        /// </summary>
        private VillageItem addVillageItem(int villageID)
        {
            Size itemSize = new Size(this.m_villageContent.Width, InterfaceMgr.textFieldheight);
            // The refresh callback rebuilds the whole list in the same tab, so a row's favourite
            // or remove action can change which rows appear.
            VillageItem item = new VillageItem(villageID, itemSize, () =>
            {
                this.PopulateMenu(this.m_fromVillageID, this.m_isShowingVillages);
            });
            item.Position = new Point(0, this.m_villageContent.Height);
            item.setClickDelegate((() =>
            {
                this.selectVillage(villageID);
            }));
            this.m_villageContent.addControl(item);

            this.m_villageContent.Height += item.Height + 1 * InterfaceMgr.UIScale;

            this.m_villageItems.Add(item);
            return item;
        }

        /// <summary>
        /// Removes only the village rows, leaving the placeholder. It then scrolls back to the top
        /// and sets the height to zero so addVillageItem starts stacking from Y 0.
        /// </summary>
        private void clearVillageItems()
        {
            foreach(var village in m_villageItems)
            {
                this.m_villageContent.removeControl(village);
            }

            this.m_villageContent.Y = 0;
            this.m_villageContent.Height = 0;
            this.m_villageItems.Clear();
        }
        
        /// <summary>
        /// Scrolls the list by the drag delta. Nothing moves when the content fits in the clip
        /// area.
        /// </summary>
        private void onVillagePanelDragged()
        {
            if(m_villageContent.Height <= m_villageContent_ClipRect.Height)
            {
                return;
            }

            int deltaOffset = 0;
            if (InterfaceMgr.mouseDownOnDraggable)
            {
                // Each callback can move the list by at most one minimum button height in either
                // direction.
                deltaOffset = UnityEngine.Mathf.Clamp(m_villageContent_DragOverlay.YDiff, -InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Height);
            }
            // Y is kept between (clip height minus content height) and 0. For example, with a clip
            // of 500 and content of 800, Y stays within -300..0. At Y -280, a -50 drag clamped to
            // -40 with 40-high buttons gives -320, which is then clamped to -300.
            this.m_villageContent.Position = new Point(
                this.m_villageContent.X, 
                UnityEngine.Mathf.Clamp(this.m_villageContent.Y + deltaOffset, m_villageContent_ClipRect.Height - m_villageContent.Height, 0));
        }

        #region IDockedTouchMenu Implementation

        /// <summary>
        /// Slides the header down from above the screen and the list panel in from the left, both
        /// over half a second with an exponential ease-out. revealEffect is not read.
        /// </summary>
        public void Show(bool revealEffect)
        {
            this.Visible = true;
            this.m_header.Y = -UnityEngine.Screen.height;
            // The panel starts one full width off screen to the left, so moving by -X brings it
            // back to X 0.
            this.m_villagePanel.X = -this.m_villagePanel.Width;


            float animationTime = 0.5f;

            EaseController headerEaseController = new EaseMoveBy(
                EaseController.EaseEquation.EXPO,
                EaseController.EaseDirection.OUT,
                EaseController.EaseLoop.NONE,
                animationTime,
                new Point(0, UnityEngine.Screen.height));

            EaseController villagePanelEaseController = new EaseMoveBy(
                EaseController.EaseEquation.EXPO,
                EaseController.EaseDirection.OUT,
                EaseController.EaseLoop.NONE,
                animationTime,
                new Point(-this.m_villagePanel.X, 0));

            this.m_header.SetEasingController(headerEaseController);
            this.m_villagePanel.SetEasingController(villagePanelEaseController);
        }

        /// <summary>
        /// Hides at once with no reverse animation; the header and panel offsets are reset on the
        /// next Show.
        /// </summary>
        public void Hide()
        {
            Visible = false;
        }

        /// <summary>
        /// Tests only the X coordinate against the menu width, so any point with X less than the
        /// width counts as over the menu, whatever its Y.
        /// </summary>
        public bool isOver(Point mousePos)
        {
            if(mousePos.X < Width)
            {
                return true;
            }
            return false;
        }

        #endregion
    }

    /// <summary>
    /// One list row for a village or exchange, with its own icon and name layout and, for capitals,
    /// favourite and remove controls.
    /// </summary>
    class VillageItem : VerticalMenus.SideMenuItem
    {
        /// <summary>
        /// Supplied by the owning menu; called after any favourite or history change so the list is
        /// rebuilt.
        /// </summary>
        private CSDControl.CSD_ClickDelegate m_refreshMenuDelegate;

        public VillageItem(int villageID, Size size, CSDControl.CSD_ClickDelegate refreshMenuDelegate)
            : base()
        {
            this.VillageID = villageID;
            this.m_refreshMenuDelegate = refreshMenuDelegate;
            Size = size;
            // The base text and icon are cleared because this row draws its own icon and name
            // label.
            Text = string.Empty;
            Icon = null;
            Alpha = 0.8f;

            CSDImage icon = new CSDImage();
            // Capitals get the parish icon and other villages get the village icon.
            icon.Image = IsCapital ? GFXLibrary.ParishIcon : GFXLibrary.VillageTabBar_1_Normal;
            // Icons are three quarters of the row height and centred vertically.
            icon.Size = new Size((int)(Height * 0.75f), (int)(Height * 0.75f));
            icon.Position = new Point(InterfaceMgr.padding, (Height / 2) - (icon.Height / 2));
            addControl(icon);

            CSDLabel nameLabel = CSDLabel.ButtonText();
            nameLabel.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            nameLabel.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize());
            nameLabel.SetColor(AssetLoader.styleManager.LightTextColor());
            nameLabel.Text = GameEngine.Instance.World.getVillageName(this.VillageID);
            addControl(nameLabel);

            // Only capitals get a favourite toggle. A capital that is not a favourite also gets a
            // remove icon at the right edge, and the favourite icon is then moved to the left of
            // it.
            if(this.IsCapital)
            {
                CSDImage favouriteIcon = new CSDImage();
                favouriteIcon.Image = this.IsFavourite ? GFXLibrary.TouchFavourite : GFXLibrary.TouchUnfavourite;
                favouriteIcon.Size = new Size((int)(Height * 0.75f), (int)(Height * 0.75f));
                favouriteIcon.Position = new Point(Width - favouriteIcon.Width - InterfaceMgr.padding, Height / 2 - favouriteIcon.Height / 2);
                favouriteIcon.setClickDelegate(this.favouriteVillage);
                addControl(favouriteIcon);

                if (!this.IsFavourite)
                {
                    CSDImage removeIcon = new CSDImage();
                    removeIcon.Image = GFXLibrary.TouchDelete;
                    removeIcon.SetColor(AssetLoader.styleManager.ButtonCancelColor());
                    removeIcon.Size = new Size((int)(Height * 0.75f), (int)(Height * 0.75f));
                    removeIcon.Position = new Point(Width - removeIcon.Width - InterfaceMgr.padding, Height / 2 - removeIcon.Height / 2);
                    removeIcon.setClickDelegate(this.removeRecentVillage);
                    addControl(removeIcon);

                    favouriteIcon.Position = new Point(removeIcon.Rectangle.Left - favouriteIcon.Width - InterfaceMgr.padding * 2, Height / 2 - favouriteIcon.Height / 2);
                }

                // The name fills the space between the left icon and the favourite icon, less
                // padding on both sides.
                nameLabel.Size = new Size(favouriteIcon.Rectangle.Left - icon.Rectangle.Right - InterfaceMgr.padding * 2, Height - InterfaceMgr.border * 2);
                nameLabel.Position = new Point(icon.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
            }
            else
            {
                // Without right-hand icons, the name extends to the row's right edge, less
                // padding.
                nameLabel.Size = new Size(Width - icon.Rectangle.Right - InterfaceMgr.padding * 2, Height - InterfaceMgr.border * 2);
                nameLabel.Position = new Point(icon.Rectangle.Right + InterfaceMgr.padding, InterfaceMgr.border);
            }
        }

        public int VillageID { get; private set; }

        /// <summary>
        /// Checked against the world each time it is read, not cached.
        /// </summary>
        public bool IsCapital
        {
            get
            {
                return GameEngine.Instance.World.isCapital(this.VillageID);
            }
        }

        /// <summary>
        /// Capitals are looked up in the exchange favourites and other villages in the village
        /// favourites.
        /// </summary>
        public bool IsFavourite
        {
            get
            {
                if (this.IsCapital)
                {
                    return StockExchangePanel.ExchangeFavourites.Any(X => X.villageID == this.VillageID);
                }
                else
                {
                    return MarketTransferPanel.VillageFavourites.Any(X => X.villageID == this.VillageID);
                }
            }
        }

        /// <summary>
        /// Sends the removal to the server, then drops the first matching local history entry and
        /// refreshes. If no entry matches, the menu is not refreshed.
        /// </summary>
        private void removeRecentVillage()
        {
            RemoteServices.Instance.UpdateVillageFavourites(RemoteServices.UpdateVillageFavourites_Type.REMOVE_EXCHANGE_RECENT, this.VillageID);
            foreach(var recentExchange in StockExchangePanel.ExchangeHistory)
            {
                if(recentExchange.villageID == this.VillageID)
                {
                    StockExchangePanel.ExchangeHistory.Remove(recentExchange);
                    this.m_refreshMenuDelegate.Invoke();
                    // Ends the loop right after Remove, so the enumeration does not continue over
                    // the changed collection.
                    break;
                }
            }
        }

        /// <summary>
        /// Toggles the favourite state. It updates the matching local list for capitals or
        /// villages, sends the matching add or remove request to the server, then always refreshes.
        /// After un-favouriting, a capital that is not in the history drops out of the exchange
        /// list.
        /// </summary>
        private void favouriteVillage()
        {
            if(this.IsCapital)
            {
                if(this.IsFavourite)
                {
                    // The entry is located by village ID, so the exact object held in the list is
                    // the one removed.
                    WorldMap.VillageNameItem favourite = StockExchangePanel.ExchangeFavourites.FirstOrDefault(X => X.villageID == this.VillageID);
                    StockExchangePanel.ExchangeFavourites.Remove(favourite);
                    RemoteServices.Instance.UpdateVillageFavourites(RemoteServices.UpdateVillageFavourites_Type.HIDE_EXCHANGE, this.VillageID);
                }
                else
                {
                    WorldMap.VillageNameItem favourite = new WorldMap.VillageNameItem();
                    favourite.villageID = this.VillageID;
                    favourite.villageName = GameEngine.Instance.World.getExchangeName(this.VillageID);
                    StockExchangePanel.ExchangeFavourites.Add(favourite);
                    RemoteServices.Instance.UpdateVillageFavourites(RemoteServices.UpdateVillageFavourites_Type.ADD_EXCHANGE, this.VillageID);
                }
            }
            else
            {
                if(this.IsFavourite)
                {
                    WorldMap.VillageNameItem favourite = MarketTransferPanel.VillageFavourites.FirstOrDefault(X => X.villageID == this.VillageID);
                    MarketTransferPanel.VillageFavourites.Remove(favourite);
                    RemoteServices.Instance.UpdateVillageFavourites(RemoteServices.UpdateVillageFavourites_Type.REMOVE_VILLAGE, this.VillageID);
                }
                else
                {
                    WorldMap.VillageNameItem favourite = new WorldMap.VillageNameItem();
                    favourite.villageID = this.VillageID;
                    favourite.villageName = GameEngine.Instance.World.getExchangeName(this.VillageID);
                    MarketTransferPanel.VillageFavourites.Add(favourite);
                    RemoteServices.Instance.UpdateVillageFavourites(RemoteServices.UpdateVillageFavourites_Type.ADD_VILLAGE, this.VillageID);
                }
            }

            this.m_refreshMenuDelegate.Invoke();
        }
    }
}
