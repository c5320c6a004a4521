/*
 * Docked, full-height side menu that lists every royal tower in the world. The constructor builds
 * a rounded header with the title and a translucent panel that holds a clipped content area and a
 * drag overlay. PopulateMenu rebuilds the list, stacking one row per tower in the content control
 * and growing its height, and drags scroll that content within the clip rectangle. Show slides the
 * header down and the panel in from the left.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;
using CommonTypes;
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.InterfaceMgr;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class FindRoyalTowersMenu : CSDImage, IDockedTouchMenu
    {
        private CSDExtendingPanel m_headerPanel;
        private CSDLabel m_titleLbl;

        private CSDExtendingPanel m_towersPanel;
        /// <summary>
        /// This is the scrolling list: its Y is the scroll offset and its Height is the sum of the
        /// row heights, starting at 0.
        /// </summary>
        private CSDControl m_towersContent;
        private CSDControl m_towersContent_ClipRect;
        /// <summary>
        /// Covers the same rectangle as the clip area and reports drags to onContentDragged.
        /// </summary>
        private CSDDragPanel m_towersContent_DragOverlay;

        private List<RoyalTowerItem> m_towerItems;

        /// <summary>
        /// Initializes an instance of the FindRoyalTowersMenu class with the given width.
        /// </summary>
        /// <param name="width"></param>
        public FindRoyalTowersMenu(int width)
        {
            // Uses the full screen height; the header takes the top and the tower panel fills the
            // rest.
            Size = new Size(width, Screen.height);

            // Setup header.
            m_headerPanel = new CSDExtendingPanel();
            m_headerPanel.Size = new Size(Width, (int)(InterfaceMgr.minButtonSize.Height * 1.1F));
            m_headerPanel.CreateRounded();
            m_headerPanel.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            m_headerPanel.Alpha = 0.95F;
            addControl(m_headerPanel);

            m_titleLbl = CSDLabel.HeaderText();
            m_titleLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            m_titleLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), System.Drawing.FontStyle.Regular);
            m_titleLbl.SetColor(AssetLoader.styleManager.LightTextColor());
            m_titleLbl.Text = SK.Text("TOUCH_Z_RoyalTowers", "Royal Towers");
            m_titleLbl.Size = new Size(m_headerPanel.Width - (padding * 2), m_headerPanel.Height - (border * 2));
            m_titleLbl.Position = new Point(padding, border);
            m_headerPanel.addControl(m_titleLbl);

            // Setup tower panel.
            m_towersPanel = new CSDExtendingPanel();
            m_towersPanel.Size = new Size(Width, Height - m_headerPanel.Height);
            m_towersPanel.CreateRounded();
            m_towersPanel.SetColor(AssetLoader.styleManager.DarkTextColor());
            m_towersPanel.Alpha = 0.65F;
            m_towersPanel.Position = new Point(0, m_headerPanel.Rectangle.Bottom);
            addControl(m_towersPanel);

            // Create clip rect.
            m_towersContent_ClipRect = new CSDControl();
            m_towersContent_ClipRect.Width = m_towersPanel.Width - (border * 2);
            m_towersContent_ClipRect.Height = m_towersPanel.Height - (border * 2);
            m_towersContent_ClipRect.Position = new Point(border, border);
            // The clip rectangle is in the control's own coordinates, so rows scrolled outside the
            // inset area are cut off.
            m_towersContent_ClipRect.ClipRect = new Rectangle(0, 0, m_towersContent_ClipRect.Width, m_towersContent_ClipRect.Height);
            m_towersPanel.addControl(m_towersContent_ClipRect);

            m_towersContent = new CSDControl();
            m_towersContent.Width = m_towersContent_ClipRect.Width;
            m_towersContent.Height = 0;
            m_towersContent_ClipRect.addControl(m_towersContent);

            m_towersContent_DragOverlay = new CSDDragPanel();
            m_towersContent_DragOverlay.Position = m_towersContent_ClipRect.Position;
            m_towersContent_DragOverlay.Size = m_towersContent_ClipRect.Size;
            m_towersContent_DragOverlay.clickThrough = true;
            m_towersContent_DragOverlay.setValueChangeDelegate(onContentDragged);
            m_towersPanel.addControl(m_towersContent_DragOverlay);

            m_towerItems = new List<RoyalTowerItem>();
        }

        /// <summary>
        /// Clears and re-populates the menu.
        /// </summary>
        public void PopulateMenu()
        {
            // Removes the old rows and resets the scroll offset before rebuilding, so repeated
            // calls do not stack duplicates.
            clearRoyalTowerItems();

            // Grab list of royal towers and sort
            List<VillageData> towers = new List<VillageData>();
            foreach (VillageData vd in GameEngine.Instance.World.getVillageList())
            {
                if (SpecialVillageTypes.IS_ROYAL_TOWER(vd.special))
                {
                    towers.Add(vd);
                }
            }
            // Sorts ascending by special minus 200. Both sides drop the same 200, so the order
            // matches sorting by the raw special value, e.g. 203 comes before 207.
            towers.Sort(delegate(VillageData t1, VillageData t2)
            {
                int t1faction = t1.special - 200;
                int t2faction = t2.special - 200;
                return t1faction.CompareTo(t2faction);
            });

            foreach(VillageData towerData in towers)
            {
                addRoyalTowerItem(towerData);
            }
        }

        private RoyalTowerItem addRoyalTowerItem(VillageData towerData)
        {
            Size itemSize = new Size(m_towersContent.Width, (int)(InterfaceMgr.textFieldheight * 0.9F));
            RoyalTowerItem towerItem = new RoyalTowerItem(towerData, itemSize);

            // Each row is placed at the current content height, so rows stack from top to bottom.
            towerItem.Position = new Point(0, m_towersContent.Height);
            m_towersContent.addControl(towerItem);

            // The content grows by the row plus one UI-scaled gap; with rows 54 high and UIScale
            // 2, rows land at Y 0, 56 and 112.
            m_towersContent.Height += towerItem.Height + (1 * InterfaceMgr.UIScale);

            m_towerItems.Add(towerItem);

            return towerItem;
        }

        private void clearRoyalTowerItems()
        {
            foreach (RoyalTowerItem stat in m_towerItems)
            {
                m_towersContent.removeControl(stat);
            }
            // Y is reset along with the height so a new, shorter list is not left scrolled past
            // its end.
            m_towersContent.Y = 0;
            m_towersContent.Height = 0;
            m_towerItems.Clear();
        }

        /// <summary>
        /// When the contents are being dragged
        /// </summary>
        private void onContentDragged()
        {
            // Nothing scrolls when all rows fit inside the clip area.
            if(m_towersContent.Height <= m_towersContent_ClipRect.Height)
            {
                return;
            }

            // While the mouse is down
            int velocityDir = 0;
            // Drag movement counts only while the pointer is down on a draggable, and is capped at
            // one minimum button height in either direction per update. The new Y is clamped
            // between clip height minus content height and 0, so 800 of content in a 500 clip
            // scrolls from 0 to -300.
            if (InterfaceMgr.mouseDownOnDraggable)
            {
                velocityDir = Mathf.Clamp(m_towersContent_DragOverlay.YDiff, -InterfaceMgr.minButtonSize.Height, InterfaceMgr.minButtonSize.Height);
            }

            // Move position
            m_towersContent.Position = new Point(m_towersContent.X, Mathf.Clamp(m_towersContent.Y + velocityDir, m_towersContent_ClipRect.Height - m_towersContent.Height, 0));
        }

        /// <summary>
        /// Shows the menu.
        /// </summary>
        /// <param name="revealEffect">Determines whether the menu should reveal with a motion effect.</param>
        public void Show(bool revealEffect)
        {
            Visible = true;

            // Parks the header one screen height above and the panel one panel width to the left,
            // then eases both back over half a second.
            m_headerPanel.Y = -Screen.height;
            m_towersPanel.X = -m_towersPanel.Width;

            float time = 0.5F;
            EaseController headerController = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, time, new Point(0, Screen.height));
            // The move is taken from the X just set, so the panel travels exactly its own width
            // back to X 0.
            EaseController controlController = new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, time, new Point(-m_towersPanel.X, 0));
            m_headerPanel.SetEasingController(headerController);
            m_towersPanel.SetEasingController(controlController);
        }

        /// <summary>
        /// Hides the menu.
        /// </summary>
        public void Hide()
        {
            // Only hides the menu; its rows stay until the next PopulateMenu.
            Visible = false;
        }

        /// <summary>
        /// Determines whether the game cursor is over the menu.
        /// </summary>
        /// <param name="mousePos">The game cursor's position.</param>
        /// <returns>True if the game cursor is over the menu, otherwise false.</returns>
        public bool isOver(Point mousePos)
        {
            // Only X is tested against the width, so a point at any height left of the menu's
            // right edge counts as over it.
            if (mousePos.X < Width)
            {
                return true;
            }
            return false;
        }
    }
}
