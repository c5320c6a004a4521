/*
 * Provides a side panel that slides in from the left, with a header bar, a scrollable vertical
 * list of items and a column of icon option buttons placed just to the right of the panel.
 * Subclasses set a title or search bar, add options and items, and clear them again. Items stack
 * downward inside content, whose height grows with each one, and contentClipRect shows the visible
 * window. On every unityOverridableUpdate, BuildMenuDragged picks a scroll velocity from a drag,
 * from an arrow-key page move toward targetY, or from decay. It then clamps the content offset and
 * resizes the scroll bar. The Size setter re-lays out the header, options and clip area for a new
 * size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using UnityEngine;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Docked side menu base class combining a dark tinted panel with header, scrolling content and
    /// an options column.
    /// </summary>
    public class TouchSideMenu : CSDImage, IDockedTouchMenu
    {
        // The header and content are invalidated independently to prevent redrawing the
        // header for each frame of the drag to scroll animation, which is expensive
        protected readonly CSDImage headerBgd = new CSDImage();
        /// <summary>
        /// Its width leaves room for one minimum-size button per option.
        /// </summary>
        readonly CSDLabel header = CSDLabel.HeaderText();

        /// <summary>
        /// Null until AddSearchBar, and reset to null by ClearOptions.
        /// </summary>
        private TouchTextField searchBar;

        /// <summary>
        /// Window onto content; content's Y stays between (clip height − content height) and 0.
        /// </summary>
        protected readonly CSDControl contentClipRect = new CSDControl();
        readonly CSDControl content = new CSDControl();

        /// <summary>
        /// Covers the clip area and passes clicks through; its YDiff gives the drag delta used as
        /// scroll velocity.
        /// </summary>
        readonly CSDDragPanel m_dragOverlay = new CSDDragPanel();

        /// <summary>
        /// One border wide; kept hidden until BuildMenuDragged runs with content taller than the
        /// window.
        /// </summary>
        readonly CSDImage scrollBar = new CSDImage();

        readonly List<CSDControl> options = new List<CSDControl>();
        TouchResourceDisplay resourceDisplay;

        readonly List<SideMenuItem> items = new List<SideMenuItem>();

        /// <summary>
        /// Scratch rectangle rebuilt on each isOver call.
        /// </summary>
        Rectangle optionsRect = new Rectangle();

        public enum SwipeDirection
        {
            UP,
            DOWN
        }

        protected ReleaseDelegate releaseDelegate;
        /// <summary>
        /// Callback that receives a SwipeDirection; subclasses set releaseDelegate.
        /// </summary>
        public delegate void ReleaseDelegate(SwipeDirection direction);

        /// <summary>
        /// Width is 300 scaled units; the clip area starts one scaled pixel below the header and
        /// takes the rest of the height.
        /// </summary>
        public TouchSideMenu()
        {
            this.image = AssetLoader.styleManager.DarkTint();
            Width = InterfaceMgr.UIScale * 300;

            headerBgd.Image = AssetLoader.styleManager.ButtonNormal();
            headerBgd.Position = new Point(0, 0);
            headerBgd.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
            addControl(headerBgd);

            header.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            header.Color = AssetLoader.styleManager.LightTextColor();
            header.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            header.Size = new Size(headerBgd.Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.minButtonSize.Width * InterfaceMgr.minButtonSize.Width * options.Count, headerBgd.Height - InterfaceMgr.padding - InterfaceMgr.padding);
            header.Text = string.Empty;
            headerBgd.addControl(header);

            contentClipRect.Width = Width;
            contentClipRect.Y = headerBgd.Rectangle.Bottom + (1 * InterfaceMgr.UIScale);
            contentClipRect.Height = Height - contentClipRect.Y;
            contentClipRect.ClipRect = new Rectangle(0, 0, contentClipRect.Width, contentClipRect.Height);
            addControl(contentClipRect);

            // Starts at zero height and grows through addItem.
            content.Size = new Size(Width, 0);
            contentClipRect.addControl(content);

            m_dragOverlay.Position = contentClipRect.Position;
            m_dragOverlay.Size = contentClipRect.Size;
            // Taps fall through to the items below, while the overlay still tracks drags.
            m_dragOverlay.clickThrough = true;
            m_dragOverlay.setValueChangeDelegate(BuildMenuDragged);
            addControl(m_dragOverlay);

            scrollBar.Image = AssetLoader.styleManager.DarkTint();
            scrollBar.Size = new Size(InterfaceMgr.border, 10);
            scrollBar.Visible = false;
            contentClipRect.addControl(scrollBar);
        }

        /// <summary>
        /// Titles longer than 22 characters use the smaller button text size to fit the header; 22
        /// or fewer use the header size.
        /// </summary>
        protected void SetTitle(string title)
        {
            if (title.Length > 22)
            {
                header.SetFontSize(AssetLoader.styleManager.ButtonTextSize());
            }
            else
            {
                header.SetFontSize(AssetLoader.styleManager.HeaderTextSize());
            }
            header.Text = title;
        }
        /// <summary>
        /// Two-row titles always use the smaller size, joined with "\n\r".
        /// </summary>
        protected void SetTitle(string firstRow, string secondRow)
        {
            header.SetFontSize(AssetLoader.styleManager.ButtonTextSize());
            header.Text = firstRow + "\n\r" + secondRow;
        }

        /// <summary>
        /// Hides the title label and fills the header with a search icon at the left padding and a
        /// text field after one minimum button width. onTypeDelegate goes to the text field.
        /// </summary>
        protected void AddSearchBar(EventHandler onTypeDelegate)
        {
            header.Visible = false;

            CSDImage searchIcon = new CSDImage();
            searchIcon.Image = GFXLibrary.TouchSearch;
            searchIcon.Size = InterfaceMgr.IconSize;
            headerBgd.addControl(searchIcon);
            searchIcon.centerVertically(InterfaceMgr.padding);
            searchBar = new TouchTextField(onTypeDelegate,string.Empty);
            searchBar.Size = new Size(headerBgd.Width - (InterfaceMgr.minButtonSize.Width), headerBgd.Height);
			searchBar.Position = new Point(InterfaceMgr.minButtonSize.Width,0);
            headerBgd.addControl(searchBar);
        }
        /// <summary>
        /// Requires AddSearchBar since the last ClearOptions, because searchBar is null otherwise.
        /// </summary>
        protected string GetSearchString()
        {
            return searchBar.Text;
        }

        /// <summary>
        /// Setting Size widens the header, shrinks the title by one button width per option, and
        /// moves the options column to the new right edge. It then resizes the clip window, its
        /// clip rectangle and the drag overlay to the new height.
        /// </summary>
        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                headerBgd.Width = value.Width;
                header.Width = value.Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.minButtonSize.Width*options.Count;

                // layout option buttons 
                layoutOptions();

                contentClipRect.Width = Width;
                content.Width = contentClipRect.Width;
                contentClipRect.Height = Height - contentClipRect.Y;
                contentClipRect.ClipRect = new Rectangle(0, 0, contentClipRect.Width, contentClipRect.Height);
                m_dragOverlay.Size = contentClipRect.Size;
            }
        }

        /// <summary>
        /// With revealEffect, the panel starts one width off the left edge and eases right by its
        /// width over 0.15s, ending at X 0. Without it, the panel is placed at 0 and any running
        /// easing is cancelled.
        /// </summary>
        public virtual void Show(bool revealEffect)
        {
            if (revealEffect)
            {
                X = -Width;
                Visible = true;

                SetEasingController(new EaseMoveBy(
                    EaseController.EaseEquation.EXPO,
                    EaseController.EaseDirection.OUT,
                    EaseController.EaseLoop.NONE,
                    0.15f,
                    new Point(Width, 0)
                    ));
            }
            else
            {
                X = 0;
                Visible = true;
                SetEasingController(null);
            }
        }

        /// <summary>
        /// Eases from X 0 left by one width over 0.15s. Visible turns false only when the easing
        /// completes, so the panel stays drawn while it slides out.
        /// </summary>
        public virtual void Hide()
        {
            X = 0;
            EaseController hideEasing = new EaseMoveBy(
                    EaseController.EaseEquation.QUAD,
                    EaseController.EaseDirection.IN,
                    EaseController.EaseLoop.NONE,
                    0.15f,
                    new Point(-Width, 0)
                    );
            hideEasing.onComplete = new EaseController.OnEaseComplete(onFinishHide);
            SetEasingController(hideEasing);
            GameEngine.Instance.playInterfaceSound("ios_whoosh");
        }

        void onFinishHide()
        {
            Visible = false;
        }

        /// <summary>
        /// Removes the resource display, every option button and the search bar, so a subclass can
        /// add a new set.
        /// </summary>
        protected void ClearOptions()
        {
            headerBgd.removeControl(resourceDisplay);
            foreach (var b in options)
            {
                b.clearControls();
                removeControl(b);
            }
            options.Clear();

            if (searchBar != null)
            {
                headerBgd.removeControl(searchBar);
            }
            searchBar = null;
        }

        /// <summary>
        /// Also resets the scroll offset and height, so the next addItem places its item at Y 0.
        /// </summary>
        protected virtual void ClearContent()
        {
            content.clearControls();
            content.Y = 0;
            content.Height = 0;
            items.Clear();
        }

        /// <summary>
        /// Adds a highlighted, icon-only button of minimum size to the options column and re-lays
        /// out the column at once.
        /// </summary>
        protected TouchSmallButton addOption(BaseImage icon, CSDControl.CSD_ClickDelegate onClick)
        {
            TouchSmallButton tempButton = new TouchSmallButton();
            tempButton.ImageNorm = icon;
            tempButton.Size = InterfaceMgr.minButtonSize;
            tempButton.Highlighted = true;
            tempButton.SetIconOnly();
            tempButton.setClickDelegate(onClick);
            int x = UnityEngine.Screen.width / InterfaceMgr.smallGridSize.Width;
            int rows = options.Count / x;
            options.Add(tempButton);
            addControl(tempButton);

            layoutOptions();

            return tempButton;
        }

        /// <summary>
        /// Right-aligns the display inside the header with one padding of margin and centres it
        /// vertically.
        /// </summary>
        protected void addResource(TouchResourceDisplay display)
        {
            resourceDisplay = display;
            headerBgd.addControl(resourceDisplay);
            resourceDisplay.centerVertically(headerBgd.Width - InterfaceMgr.padding - resourceDisplay.Width);
        }

        /// <summary>
        /// Stacks options in one column at X = Width + border, starting at Y = border and stepping
        /// textFieldheight; the second sits at border + textFieldheight. Each entry is cast to
        /// CSDButton, so anything stored in options must be one.
        /// </summary>
        void layoutOptions()
        {
            int ox, oy;
            ox = Width + InterfaceMgr.border;
            oy = InterfaceMgr.border;
            foreach (CSDButton option in options)
            {
                option.Position = new Point(ox, oy);
                oy += InterfaceMgr.textFieldheight;
            }
        }

        /// <summary>
        /// Any point with X below Width counts as over the panel, whatever its Y. Otherwise the
        /// point is tested against a padded box spanning the first to the last option, shifted by
        /// the panel's X.
        /// </summary>
        public bool isOver(Point mousePos)
        {

            if (mousePos.X < Width)
            {
                return true;
            }
            if (options.Count > 0)
            {
                optionsRect.X = options[0].X - (InterfaceMgr.padding);
                optionsRect.Y = options[0].Y - (InterfaceMgr.padding);
                // The first and last options bound the box, because layoutOptions stacks them in a
                // single column.
                optionsRect.Width = options[options.Count - 1].Rectangle.Right + InterfaceMgr.padding - optionsRect.X;
                optionsRect.Height = options[options.Count - 1].Rectangle.Bottom + InterfaceMgr.padding - optionsRect.Y;
                optionsRect.X += X;
                if (optionsRect.Contains(mousePos))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Full-width row of textFieldheight, stacked through addItem.
        /// </summary>
        protected SideNavItem addNavItem(BaseImage icon, string label, CSDControl.CSD_ClickDelegate callback)
        {
            SideNavItem item = new SideNavItem();
            item.Icon = icon;
            item.Text = label;
            item.Size = new Size(Width, InterfaceMgr.textFieldheight);
            item.setClickDelegate(callback);
            addItem(item);
            return item;
        }

        protected SideMenuItem addMenuItem(BaseImage icon, string label, CSDControl.CSD_ClickDelegate callback)
        {
            // Same as the four-argument form, without an action image.
            return addMenuItem(icon, null, label, callback);
        }

        protected SideMenuItem addMenuItem(BaseImage icon, BaseImage action, string label, CSDControl.CSD_ClickDelegate callback)
        {

            SideMenuItem item = new SideMenuItem();
            item.Icon = icon;
            item.Text = label;
            // A null action leaves the item's ActionImage untouched.
            if (action != null)
            {
                item.ActionImage = action;
            }
            item.Size = new Size(Width, InterfaceMgr.textFieldheight);
            item.setClickDelegate(callback);
            addItem(item);
            return item;
        }

        protected SideNavItem addSmallTextNavItem(BaseImage icon, string label, CSDControl.CSD_ClickDelegate callback)
        {
            SideNavItem item = new SideNavItem();
            item.Icon = icon;
            // Uses body text size, smaller than the default row text.
            item.FontSize = (int)AssetLoader.styleManager.BodyTextSize();
            item.Text = label;
            item.Size = new Size(Width, InterfaceMgr.textFieldheight);
            item.setClickDelegate(callback);
            addItem(item);
            return item;
        }

        /// <summary>
        /// Places the item at the current content height, then grows content by the item height
        /// plus one scaled pixel. With scale 1 and items of height h, the second item sits at h +
        /// 1.
        /// </summary>
        protected void addItem(SideMenuItem item, bool anchorByPage = false)
        {
            items.Add(item);

            item.Y = content.Height;
            content.addControl(item);
            content.Height += item.Height + (1 * InterfaceMgr.UIScale);
        }

        protected int heightOfContentWindow()
        {
            return contentClipRect.Height;
        }

        /// <summary>
        /// Counts the rows that fit in the window, including the one-pixel gap, rounding down.
        /// Example: window 500, item 49, scale 1 gives 500 / 50 = 10.
        /// </summary>
        protected int getPageSize(int itemHeight)
        {
            int height = heightOfContentWindow();
            itemHeight += (1 * InterfaceMgr.UIScale);
            return height / itemHeight;
        }

        /// <summary>
        /// Scrolling is advanced on every update of the panel.
        /// </summary>
        public override void unityOverridableUpdate(Point parentLocation)
        {
            BuildMenuDragged();
        }

        void BuildMenuDragged()
        {
            // Content that fits in the window never scrolls.
            if (content.Height <= contentClipRect.Height)
            {
                return;
            }
            // An arrow key only sets a page target; movement toward it starts on the next frame.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                shiftUp();
                return;
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                shiftDown();
                return;
            }

            // Dragging overrides any page move; velocity is the drag delta clamped to ± one
            // minimum button height.
            if (InterfaceMgr.mouseDownOnDraggable)
            {
                scrollToTarget = false;
                scrollVelocity = Mathf.Clamp(m_dragOverlay.YDiff, -InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Height);
            }
            else if (scrollToTarget)
            {
                // Page moves cover 10 × deltaTime of the remaining distance per frame. Example:
                // diff −300 at 0.016s gives −48. Once the step rounds to 0 (diff −3 gives −0.48),
                // the content snaps to the target.
                float diff = targetY - content.Position.Y;
                scrollVelocity = Mathf.RoundToInt(diff * Time.deltaTime * 10);
                if (scrollVelocity == 0)
                {
                    content.Position = new Point(content.X, targetY);
                    scrollToTarget = false;
                }
            }
            else
            {
                // Free scrolling decays by 3% per frame and is truncated, so 10 becomes 9 and 1
                // becomes 0.
                scrollVelocity = (int)Mathf.Lerp(scrollVelocity, 0, 0.03f);
            }
            // Clamped so the content's bottom never rises above the window's bottom and its top
            // never drops below 0.
            content.Position = new Point(content.X, Mathf.Clamp(content.Y + scrollVelocity, contentClipRect.Height - content.Height, 0));
            // Bar height and position scale with the visible fraction. Example: window 400 and
            // content 1000 give a bar of 160; content Y −300 puts the bar at 120.
            float percent = (float)contentClipRect.Height / content.Height;
            float percent2 = (float)content.Y / content.Height;
            scrollBar.Height = (int)(contentClipRect.Height * percent);
            scrollBar.Y = (int)(contentClipRect.Height * -percent2);
            scrollBar.Visible = true;
            content.invalidate();
            invalidate();
        }

        /// <summary>
        /// Scroll state shared by BuildMenuDragged, shiftUp and shiftDown.
        /// </summary>
        int scrollVelocity;
        int targetY;
        bool scrollToTarget;
        /// <summary>
        /// Pages up by one window height, stopping at the top; ignored while a page move is still
        /// running. Example: Y −600 with window 400 targets −200.
        /// </summary>
        void shiftUp()
        {
            if (scrollToTarget)
            {
                return;
            }
            scrollToTarget = true;
            targetY = Math.Min(0, content.Y + contentClipRect.Height);
        }
        /// <summary>
        /// Pages down by one window height, stopping at the bottom. Example: content 1000, window
        /// 400, Y −300 targets max(−600, −700) = −600.
        /// </summary>
        void shiftDown()
        {
            if (scrollToTarget)
            {
                return;
            }
            scrollToTarget = true;
            targetY = Math.Max(contentClipRect.Height - content.Height, content.Y - contentClipRect.Height);
        }

    }
}
