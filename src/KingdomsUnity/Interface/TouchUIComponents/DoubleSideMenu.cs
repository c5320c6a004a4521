/*
 * Builds a docked menu as tall as the screen. A rounded header bar runs across the top, a left
 * list panel sits above a button panel, and a right list panel fills the remaining width. The
 * constructor must lay these out in order: the right panel sizes itself from the left panel's
 * width, and the button panel from the left panel's bottom. Each list keeps a content control
 * inside a clipping control, with a click-through drag overlay on top whose value changes scroll
 * the content. Item lists record the rows so they can be shifted, removed or cleared. Show can
 * slide the panels in with easing; Hide only makes the menu invisible.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{

    /// <summary>
    /// Meets the docked touch menu contract through Show, Hide and isOver.
    /// </summary>
    public class DoubleSideMenu : CSDImage, IDockedTouchMenu
    {
        /// <summary>
        /// Top bar spanning the full menu width; its bottom edge is the Y origin for both side
        /// panels.
        /// </summary>
        protected CSDExtendingPanel headerBgd;
        private CSDLabel headerTitleLbl;

        #region Left Menu

        protected CSDExtendingPanel leftMenu;
        protected CSDExtendingPanel leftMenu_HeaderBgd;
        private CSDLabel leftMenu_TitleLbl;
        /// <summary>
        /// Fixed-size window whose ClipRect hides the parts of leftMenu_Content scrolled outside
        /// it.
        /// </summary>
        private CSDControl leftMenu_ContentClipRect;
        /// <summary>
        /// Grows in height as items are added; its Y goes negative as the list is scrolled up.
        /// </summary>
        protected CSDControl leftMenu_Content;
        /// <summary>
        /// Covers the clip area with clickThrough set, so taps reach the items while drags scroll
        /// the list.
        /// </summary>
        private CSDDragPanel leftMenu_DragOverlay;
        /// <summary>
        /// Rows in top-to-bottom order, used when clearing and returned by GetLeftMenuItems.
        /// </summary>
        private List<KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem> leftMenu_Items;

        #endregion

        #region Right Menu

        protected CSDExtendingPanel rightMenu;
        protected CSDExtendingPanel rightMenu_HeaderBgd;
        private CSDLabel rightMenu_TitleLbl;
        private CSDControl rightMenu_ContentClipRect;
        protected CSDControl rightMenu_Content;
        private CSDDragPanel rightMenu_DragOverlay;
        /// <summary>
        /// Kept in vertical order; insertion and removal rely on that order to shift the later
        /// rows.
        /// </summary>
        private List<KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem> rightMenu_Items;

        #endregion

        #region Buttons Menu

        /// <summary>
        /// The order of this list is the top-to-bottom order in which refreshButtons stacks the
        /// buttons.
        /// </summary>
        private List<DoubleMenuButton> buttons = new List<DoubleMenuButton>();
        private CSDExtendingPanel buttonsMenu;
        /// <summary>
        /// Holds the buttons; refreshButtons sets its height and centres it vertically in
        /// buttonsMenu.
        /// </summary>
        private CSDControl m_buttonsContainer;

        #endregion

        /// <summary>
        /// leftMenuSizeRation is the share of the height below the header given to the left list;
        /// the button panel takes the rest.
        /// </summary>
        public DoubleSideMenu(int menuWidth, float leftMenuSizeRation = 0.7f)
        {
            // Height comes from the Unity screen height rather than from a parameter.
            Size = new Size(menuWidth, UnityEngine.Screen.height);

            // HEADER
            headerBgd = new CSDExtendingPanel();
            headerBgd.Size = new Size(menuWidth, InterfaceMgr.minButtonSize.Height);
            headerBgd.CreateRounded();
            headerBgd.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            addControl(headerBgd);

            // Left/Right Menu
            initialiseLeftMenu(leftMenuSizeRation);
            initialiseRightMenu();

            // Buttons
            initialiseButtonsMenu();
        }

        #region Initialisation Tools

        private void initialiseLeftMenu(float leftMenuSizeRation)
        {
            // BGD
            leftMenu = new CSDExtendingPanel();
            // Example: screen height 1000, header height 100 and the default 0.7 give a left panel
            // (1000 - 100) * 0.7 = 630 high, leaving 270 for the button panel.
            leftMenu.Size = new Size(375 * InterfaceMgr.UIScale, (int)((Height - headerBgd.Rectangle.Bottom) * leftMenuSizeRation));
            leftMenu.Position = new Point(0, headerBgd.Rectangle.Bottom);
            leftMenu.CreateRounded();
            leftMenu.tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            leftMenu.Alpha = 0.6f;
            addControl(leftMenu);

            // HEADER
            leftMenu_HeaderBgd = new CSDExtendingPanel();
            leftMenu_HeaderBgd.Size = new Size(leftMenu.Width, InterfaceMgr.minButtonSize.Height);
            leftMenu_HeaderBgd.CreateRounded();
            leftMenu_HeaderBgd.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            leftMenu_HeaderBgd.Alpha = 0.25f;
            leftMenu.addControl(leftMenu_HeaderBgd);

            // Content Clip
            leftMenu_ContentClipRect = new CSDControl();
            leftMenu_ContentClipRect.Width = leftMenu.Width - InterfaceMgr.border * 2;
            leftMenu_ContentClipRect.Height = leftMenu.Height - leftMenu_HeaderBgd.Rectangle.Bottom;
            // Shifted up by one border so the content slightly overlaps the header's lower edge;
            // the clip height is the panel height minus the header's bottom.
            leftMenu_ContentClipRect.Position = new Point(InterfaceMgr.border, leftMenu_HeaderBgd.Rectangle.Bottom - InterfaceMgr.border);
            leftMenu_ContentClipRect.ClipRect = new Rectangle(0, 0, leftMenu_ContentClipRect.Width, leftMenu_ContentClipRect.Height);
            leftMenu.addControl(leftMenu_ContentClipRect);

            // Content
            leftMenu_Content = new CSDControl();
            leftMenu_Content.Width = leftMenu_ContentClipRect.Width;
            // Starts empty at zero height; AddLeftMenuItem grows it one row at a time.
            leftMenu_Content.Height = 0;
            leftMenu_ContentClipRect.addControl(leftMenu_Content);

            // DRAG
            leftMenu_DragOverlay = new CSDDragPanel();
            leftMenu_DragOverlay.Position = leftMenu_ContentClipRect.Position;
            leftMenu_DragOverlay.Size = leftMenu_ContentClipRect.Size;
            leftMenu_DragOverlay.clickThrough = true;
            // leftMenuDragged runs whenever the overlay reports a change in its drag value.
            leftMenu_DragOverlay.setValueChangeDelegate(leftMenuDragged);
            leftMenu.addControl(leftMenu_DragOverlay);

            // Items list
            leftMenu_Items = new List<KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem>();
        }

        private void initialiseRightMenu()
        {
            // BGD
            rightMenu = new CSDExtendingPanel();
            // Takes the full width right of the left panel and the full height under the header,
            // so it runs beside both the left list and the button panel.
            rightMenu.Size = new Size(Width - leftMenu.Width, Height - headerBgd.Rectangle.Bottom);
            rightMenu.Position = new Point(leftMenu.Rectangle.Right, headerBgd.Rectangle.Bottom);
            rightMenu.CreateRounded();
            rightMenu.tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            rightMenu.Alpha = 0.6f;
            addControl(rightMenu);

            // HEADER
            rightMenu_HeaderBgd = new CSDExtendingPanel();
            rightMenu_HeaderBgd.Size = new Size(rightMenu.Width, InterfaceMgr.minButtonSize.Height);
            rightMenu_HeaderBgd.CreateRounded();
            rightMenu_HeaderBgd.tint = AssetLoading.AssetLoader.styleManager.ButtonNormalColor();
            rightMenu_HeaderBgd.Alpha = 0.25f;
            rightMenu.addControl(rightMenu_HeaderBgd);

            // Content Clip
            rightMenu_ContentClipRect = new CSDControl();
            rightMenu_ContentClipRect.Width = rightMenu.Width - InterfaceMgr.border * 2;
            rightMenu_ContentClipRect.Height = rightMenu.Height - rightMenu_HeaderBgd.Rectangle.Bottom;
            rightMenu_ContentClipRect.Position = new Point(InterfaceMgr.border, rightMenu_HeaderBgd.Rectangle.Bottom - InterfaceMgr.border);
            rightMenu_ContentClipRect.ClipRect = new Rectangle(0, 0, rightMenu_ContentClipRect.Width, rightMenu_ContentClipRect.Height);
            rightMenu.addControl(rightMenu_ContentClipRect);

            // Content
            rightMenu_Content = new CSDControl();
            rightMenu_Content.Width = rightMenu_ContentClipRect.Width;
            rightMenu_Content.Height = 0;
            rightMenu_ContentClipRect.addControl(rightMenu_Content);

            // DRAG
            rightMenu_DragOverlay = new CSDDragPanel();
            rightMenu_DragOverlay.Position = rightMenu_ContentClipRect.Position;
            rightMenu_DragOverlay.Size = rightMenu_ContentClipRect.Size;
            rightMenu_DragOverlay.clickThrough = true;
            rightMenu_DragOverlay.setValueChangeDelegate(rightMenuDragged);
            rightMenu.addControl(rightMenu_DragOverlay);

            // Items list
            rightMenu_Items = new List<KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem>();
        }

        private void initialiseButtonsMenu()
        {
            buttonsMenu = new CSDExtendingPanel();
            // Fills the space below the left list down to the bottom of the menu.
            buttonsMenu.Size = new Size(leftMenu.Width, Height - leftMenu.Rectangle.Bottom);
            buttonsMenu.Position = new Point(0, leftMenu.Rectangle.Bottom);
            buttonsMenu.CreateRounded();
            buttonsMenu.tint = AssetLoading.AssetLoader.styleManager.DarkTextColor();
            addControl(buttonsMenu);

            m_buttonsContainer = new CSDControl();
            m_buttonsContainer.Width = buttonsMenu.Width - InterfaceMgr.border * 2;
            m_buttonsContainer.Height = 0;
            // Only X is set here; Y is recomputed by refreshButtons each time a button is added.
            m_buttonsContainer.X = InterfaceMgr.border;
            buttonsMenu.addControl(m_buttonsContainer);
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// The label is created on the first call; later calls only replace its text.
        /// </summary>
        public void SetTitle(string title)
        {
            if (headerTitleLbl == null)
            {
                headerTitleLbl = CSDLabel.TitleText();
                headerTitleLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
                headerTitleLbl.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
                headerTitleLbl.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.TitleTextSize());
                headerTitleLbl.Text = title;
                headerTitleLbl.Size = new Size(headerBgd.Width - InterfaceMgr.padding * 2, headerBgd.Height);
                headerTitleLbl.X = InterfaceMgr.padding;
                headerBgd.addControl(headerTitleLbl);
            }
            else
            {
                headerTitleLbl.Text = title;
            }
        }

        public void SetLeftMenuTitle(string title)
        {
            if (leftMenu_TitleLbl == null)
            {
                leftMenu_TitleLbl = CSDLabel.HeaderText();
                leftMenu_TitleLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
                leftMenu_TitleLbl.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
                leftMenu_TitleLbl.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize());
                leftMenu_TitleLbl.Text = title;
                leftMenu_TitleLbl.Size = new Size(leftMenu_HeaderBgd.Width - InterfaceMgr.padding * 2, leftMenu_HeaderBgd.Height);
                leftMenu_TitleLbl.X = InterfaceMgr.padding;
                // Unlike the main title, the left and right titles are refitted on every change so
                // longer text stays on one row.
                leftMenu_TitleLbl.FitTextOnRow();
                leftMenu_HeaderBgd.addControl(leftMenu_TitleLbl);
            }
            else
            {
                leftMenu_TitleLbl.Text = title;
                leftMenu_TitleLbl.FitTextOnRow();
            }
        }

        public void SetRightMenuTitle(string title)
        {
            if (rightMenu_TitleLbl == null)
            {
                rightMenu_TitleLbl = CSDLabel.HeaderText();
                rightMenu_TitleLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
                rightMenu_TitleLbl.SetColor(AssetLoading.AssetLoader.styleManager.LightTextColor());
                rightMenu_TitleLbl.Font = FontManager.GetFont("Arial", AssetLoading.AssetLoader.styleManager.HeaderTextSize());
                rightMenu_TitleLbl.Text = title;
                // The right title gets only half the header width minus padding.
                rightMenu_TitleLbl.Size = new Size(rightMenu_HeaderBgd.Width / 2 - InterfaceMgr.padding * 2, rightMenu_HeaderBgd.Height);
                rightMenu_TitleLbl.X = InterfaceMgr.padding;
                rightMenu_TitleLbl.FitTextOnRow();
                rightMenu_HeaderBgd.addControl(rightMenu_TitleLbl);
            }
            else
            {
                rightMenu_TitleLbl.Text = title;
                rightMenu_TitleLbl.FitTextOnRow();
            }
        }

        public KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem AddLeftMenuItem(AssetLoading.BaseImage itemIcon, string itemText, CSDControl.CSD_ClickDelegate clickDelegate)
        {
            // Left rows built this way are SideNavItem, while the matching right-hand overload
            // builds a plain SideMenuItem.
            KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideNavItem newMenuItem = new KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideNavItem();
            newMenuItem.Icon = itemIcon;
            newMenuItem.Text = itemText;
            newMenuItem.setClickDelegate(clickDelegate);
            AddLeftMenuItem(newMenuItem);
            return newMenuItem;
        }

        /// <summary>
        /// With setDefaultItemSize false the caller's size is kept, so rows of different heights
        /// can be stacked.
        /// </summary>
        public void AddLeftMenuItem(KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem menuItem, bool setDefaultItemSize = true)
        {
            if (setDefaultItemSize)
            {
                menuItem.Size = new Size(leftMenu_Content.Width, InterfaceMgr.textFieldheight);
            }
            // Each row is placed at the current content height, and the content then grows by the
            // row height plus a gap of 1 * UIScale.
            menuItem.Position = new Point(0, leftMenu_Content.Height);
            menuItem.FitTextOnRow();

            leftMenu_Content.addControl(menuItem);
            leftMenu_Content.Height += menuItem.Height + 1 * InterfaceMgr.UIScale;
            leftMenu_Items.Add(menuItem);
        }

        public KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem AddRightMenuItem(AssetLoading.BaseImage itemIcon, string itemText, CSDControl.CSD_ClickDelegate clickDelegate)
        {
            KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem newMenuItem = new KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem();
            newMenuItem.Icon = itemIcon;
            newMenuItem.Text = itemText;
            newMenuItem.setClickDelegate(clickDelegate);
            AddRightMenuItem(newMenuItem);
            return newMenuItem;
        }

        public void AddRightMenuItem(KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem menuItem, bool setDefaultItemSize = true)
        {
            // Passing Count as the index takes the append branch of the indexed overload.
            AddRightMenuItem(menuItem, rightMenu_Items.Count, setDefaultItemSize);
        }

        /// <summary>
        /// An index from 0 to Count - 1 inserts the item at that slot; any other index appends it
        /// at the bottom.
        /// </summary>
        public void AddRightMenuItem(KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem menuItem, int index, bool setDefaultItemSize = true)
        {
            if (setDefaultItemSize)
            {
                menuItem.Size = new Size(rightMenu_Content.Width, InterfaceMgr.textFieldheight);
            }

            // Position
            if (index >= 0 && index < rightMenu_Items.Count)
            {
                if (index > 0)
                {
                    // Example with 40-high rows and UIScale 1: inserting at index 1 places the new
                    // row at 40 + 1 = 41, and the loop below moves every later row down by 41.
                    menuItem.Position = new Point(0, rightMenu_Items[index - 1].Rectangle.Bottom + 1 * InterfaceMgr.UIScale);
                }
                else
                {
                    menuItem.Position = new Point(0, 0);
                }
                rightMenu_Items.Insert(index, menuItem);
            }
            else
            {
                menuItem.Position = new Point(0, rightMenu_Content.Height);
                rightMenu_Items.Add(menuItem);
            }

            rightMenu_Content.addControl(menuItem);
            // Content height grows by the same row-plus-gap step used for shifting, so the scroll
            // range keeps pace with the rows.
            rightMenu_Content.Height += menuItem.Height + 1 * InterfaceMgr.UIScale;

            // Move items if needs be
            for (int i = index + 1; i < rightMenu_Items.Count; ++i)
            {
                // For an append at index Count, i starts at the new Count, so no rows move.
                rightMenu_Items[i].Y += menuItem.Height + 1 * InterfaceMgr.UIScale;
            }
        }

        /// <summary>
        /// Each new button triggers a full re-layout, so every button ends up the same size.
        /// </summary>
        public DoubleMenuButton AddButton(AssetLoading.BaseImage btnIcon, Color btnColor, string btnText, CSDControl.CSD_ClickDelegate clickDelegate)
        {
            DoubleMenuButton button = new DoubleMenuButton(btnIcon, btnText, clickDelegate);
            button.tint = btnColor;

            m_buttonsContainer.addControl(button);
            buttons.Add(button);
            refreshButtons();
            return button;
        }
        
        public void RemoveRightMenuItem(KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem item)
        {
            // An item that is not in the list is ignored and nothing changes.
            int index = rightMenu_Items.IndexOf(item);
            if (index != -1)
            {
                rightMenu_Content.removeControl(item);
                rightMenu_Content.Height -= item.Height + 1 * InterfaceMgr.UIScale;
                rightMenu_Items.Remove(item);

                // Move items if needs be
                for (int i = index; i < rightMenu_Items.Count; ++i)
                {
                    // Later rows move up to close the gap; because the item is already removed,
                    // the loop starts at its old index.
                    rightMenu_Items[i].Y -= item.Height + 1 * InterfaceMgr.UIScale;
                }
            }
        }

        public void ClearLeftMenu()
        {
            foreach (KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem item in leftMenu_Items)
            {
                leftMenu_Content.removeControl(item);
            }
            // Resetting Y also undoes any scroll offset, so a refilled list starts at the top.
            leftMenu_Content.Y = 0;
            leftMenu_Content.Height = 0;
            leftMenu_Items.Clear();
        }

        public void ClearRightMenu()
        {
            foreach (KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem item in rightMenu_Items)
            {
                rightMenu_Content.removeControl(item);
            }
            rightMenu_Content.Y = 0;
            rightMenu_Content.Height = 0;
            rightMenu_Items.Clear();
        }

        public void ClearButtons()
        {
            foreach (DoubleMenuButton item in buttons)
            {
                m_buttonsContainer.removeControl(item);
            }
            // The container's Y is left as it was; the next AddButton recentres it.
            m_buttonsContainer.Height = 0;
            buttons.Clear();
        }

        public KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem[] GetLeftMenuItems()
        {
            // Returns a copy, so callers cannot reorder or change the internal list.
            return leftMenu_Items.ToArray();
        }

        public KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.SideMenuItem[] GetRightMenuItems()
        {
            return rightMenu_Items.ToArray();
        }

        public Point GetRightContentPosition()
        {
            return rightMenu_Content.Position;
        }

        public void ResetLeftContentPosition()
        {
            leftMenu_Content.Position = new Point(0, 0);
        }

        public void ResetRightContentPosition()
        {
            rightMenu_Content.Position = new Point(0, 0);
        }

        public bool IsRightContentDraggable()
        {
            // True when the content is taller than the panel minus its header, meaning there is
            // something to scroll.
            return rightMenu_Content.Height > rightMenu.Height - rightMenu_HeaderBgd.Height;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Splits the usable panel height evenly between the buttons; buttons.Count is at least one
        /// because the only caller adds a button first. A single button gets 60% of that height
        /// instead of all of it. Example: panel 270 and border 10 with three buttons give (270 -
        /// 20) / 3 = 83 each, a 249-high stack centred at Y = 135 - 124 = 11.
        /// </summary>
        private void refreshButtons()
        {
            int w = buttonsMenu.Width - InterfaceMgr.border * 2;
            int h = (buttonsMenu.Height - InterfaceMgr.border * 2) / buttons.Count;
            if (buttons.Count == 1) {
                h = (int)((buttonsMenu.Height - InterfaceMgr.border * 2) * 0.6f);
            }
            Size s = new Size(w, h);
            m_buttonsContainer.Height = 0;
            foreach (DoubleMenuButton btn in buttons)
            {
                btn.Size = s;
                btn.Y = m_buttonsContainer.Height;
                m_buttonsContainer.Height += btn.Height;
            }
            m_buttonsContainer.Y = buttonsMenu.Height / 2 - m_buttonsContainer.Height / 2;
        }

        private void leftMenuDragged()
        {
            // Nothing scrolls when the content fits inside the clip area.
            if (leftMenu_Content.Height <= leftMenu_ContentClipRect.Height)
            {
                return;
            }

            int dragAmount = 0;
            if (InterfaceMgr.mouseDownOnDraggable)
            {
                // Each callback moves the list at most one minimum button height in either
                // direction.
                dragAmount = UnityEngine.Mathf.Clamp(leftMenu_DragOverlay.YDiff, -InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Height);
            }

            // Y is kept between clipHeight - contentHeight and 0. Example: clip 500 and content
            // 800 allow Y from -300, with the last row visible, up to 0, with the first row
            // visible.
            leftMenu_Content.Position =
                new Point(leftMenu_Content.X,
                    UnityEngine.Mathf.Clamp(leftMenu_Content.Y + dragAmount, leftMenu_ContentClipRect.Height - leftMenu_Content.Height, 0)
                );
        }

        private void rightMenuDragged()
        {
            if (rightMenu_Content.Height <= rightMenu_ContentClipRect.Height)
            {
                return;
            }

            // The up arrow or an upward wheel scroll pages back by half the clip height, stopping
            // at 0; the early return skips drag handling for that callback.
            if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.UpArrow) || UnityEngine.Input.GetAxis("Mouse ScrollWheel") > 0.01f) {
                rightMenu_Content.Y = Math.Min(0, rightMenu_Content.Y + rightMenu_ContentClipRect.Height / 2);
                return;
            }
            else if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.DownArrow) || UnityEngine.Input.GetAxis("Mouse ScrollWheel") < -0.01f) {
                // Paging down stops where the last row meets the bottom of the clip area.
                rightMenu_Content.Y = Math.Max(rightMenu_ContentClipRect.Height - rightMenu_Content.Height,
                    rightMenu_Content.Y - rightMenu_ContentClipRect.Height / 2);
                return;
            }

            int dragAmount = 0;
            if (InterfaceMgr.mouseDownOnDraggable)
            {
                dragAmount = UnityEngine.Mathf.Clamp(rightMenu_DragOverlay.YDiff, -InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Height);
            }

            rightMenu_Content.Position =
                new Point(rightMenu_Content.X,
                    UnityEngine.Mathf.Clamp(rightMenu_Content.Y + dragAmount, rightMenu_ContentClipRect.Height - rightMenu_Content.Height, 0)
                );
        }

        #endregion

        #region Inherited

        public void Show(bool revealEffect)
        {
            Visible = true;

            if (revealEffect)
            {
                // The panels are first moved off-screen: the header, left list and buttons to the
                // left, and the right list below the screen.
                headerBgd.X = -headerBgd.Width;
                leftMenu.X = -leftMenu.Width;
                buttonsMenu.X = -buttonsMenu.Width;
                rightMenu.Y = UnityEngine.Screen.height + rightMenu.Height;
                float time = 0.5f;

                EaseController headerEase = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, time, new Point(-headerBgd.X, 0));
                EaseController leftEase = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, time, new Point(-leftMenu.X, 0));
                EaseController buttonsEase = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, time, new Point(-buttonsMenu.X, 0));
                // The right panel moves up by -Y plus the header height, so it ends just under the
                // header; the other three panels end at X 0.
                EaseController rightEase = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, time, new Point(0, -rightMenu.Y + headerBgd.Height));
                headerBgd.SetEasingController(headerEase);
                leftMenu.SetEasingController(leftEase);
                buttonsMenu.SetEasingController(buttonsEase);
                rightMenu.SetEasingController(rightEase);
            }
        }

        public void Hide()
        {
            // There is no hide animation; the positions left by Show stay as they are.
            Visible = false;
        }

        /// <summary>
        /// Only the X coordinate is compared: any point left of the menu's width counts as over it,
        /// whatever its Y.
        /// </summary>
        public bool isOver(Point mousePos)
        {
            // return whether mouse is over panel
            // can compare mousePos.X and mousePos.Y to anything in this panel to see if you need to do anything
            if (mousePos.X < Width)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
