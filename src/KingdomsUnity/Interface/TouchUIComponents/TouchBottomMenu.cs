/*
 * A menu docked at the bottom of the screen that slides in and out with short easing animations.
 * It holds a top row of option buttons laid out on the small-button grid from the left. Resource
 * widgets stack right to left from the menu's right edge. Both groups sit at negative Y, above the
 * menu body. Subclasses fill the row with addOption and addResource and empty it with clearTopRow.
 * An optional cards button is kept at the front of the options. isOver reports whether a screen
 * point falls on the menu body or on either group.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class TouchBottomMenu : CSDControl, IDockedTouchMenu
    {
        /// <summary>
        /// Card category for the cards screen. −1 means no category and opens the plain, reversible
        /// cards screen.
        /// </summary>
        private int m_CardCategory = -1;
        private bool hasCardButton;
        private List<TouchSmallButton> options = new List<TouchSmallButton>();
        private List<CSDControl> resources = new List<CSDControl>();
        private Rectangle optionsRect;
        private Rectangle resourcesRect;

        public TouchBottomMenu()
        {
        }

        public virtual void Show(bool revealEffect)
        {
            if (revealEffect)
            {
                // The reveal starts with the menu just below the screen and eases it up by its own
                // height over 0.15 seconds.
                Y = Screen.height;
                Visible = true;
                SetEasingController(new EaseMoveBy(EaseController.EaseEquation.EXPO, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.15f, new Point(0, -Height)));
            }
            else
            {
                Y = Screen.height - Height;
                Visible = true;
                SetEasingController(null);
            }
        }

        public virtual void Hide()
        {
            // The menu is first snapped to its resting place, so the downward move always starts
            // there. The move also adds the padding and a button height, so the row above the menu
            // leaves the screen too. It becomes invisible only when the ease completes.
            Y = Screen.height - Height;
            EaseController easer = new EaseMoveBy(EaseController.EaseEquation.QUAD, EaseController.EaseDirection.IN, EaseController.EaseLoop.NONE, 0.15f, new Point(0, Height + InterfaceMgr.padding + InterfaceMgr.padding + InterfaceMgr.minButtonSize.Height));
            easer.onComplete = this.onFinishHide;
            SetEasingController(easer);
            GameEngine.Instance.playInterfaceSound("ios_whoosh");
        }

        private void onFinishHide()
        {
            Visible = false;
        }

        /// <summary>
        /// Options fill left to right and wrap upward. If the screen is 1080 wide and the grid is
        /// 120, a row holds 9. The tenth option then goes to column 0, row −2. A button already in
        /// the list is logged and skipped.
        /// </summary>
        protected void addOption(TouchSmallButton btn)
        {
            if (!options.Contains(btn))
            {
                int perRow = Screen.width / InterfaceMgr.smallGridSize.Width;
                int numRow = options.Count / perRow;
                ++numRow;

                btn.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, options.Count % perRow, -numRow);
                btn.Y -= InterfaceMgr.border;
                options.Add(btn);
                addControl(btn);
            }
            else
            {
                UniversalDebugLog.Log("ignoring duplicate button");
            }
        }

        /// <summary>
        /// Adds the cards button only once until clearTopRow runs. The existing options shift right
        /// by one grid width and the new button takes column 0 and index 0.
        /// </summary>
        public void AddCardButton(int category = -1)
        {
            if (hasCardButton)
            {
                return;
            }
            hasCardButton = true;
            this.m_CardCategory = category;

            TouchSmallButton btn = new TouchSmallButton(GFXLibrary.card_circles_card, global::CommonTypes.SK.Text("GENERIC_Cards", "Cards"));
            btn.setClickDelegate(new CSD_ClickDelegate(this.openCards));
            btn.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.TOPLEFT, 0, -1);
            btn.Y -= InterfaceMgr.border;

            foreach (TouchSmallButton opt in options)
            {
                opt.Position = new Point(opt.X + InterfaceMgr.smallGridSize.Width, opt.Y);
            }

            addControl(btn);
            options.Insert(0, btn);
        }

        /// <summary>
        /// Does nothing while a control is isolated. Otherwise it opens the cards screen, nested
        /// with the stored category when one was given.
        /// </summary>
        private void openCards()
        {
            if(CustomSelfDrawPanel.IsolatedControl!=null){
                return;
            }

            if (this.m_CardCategory > -1)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Cards(m_CardCategory));
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_Cards());
            }
        }

        /// <summary>
        /// Each new resource is placed just left of the previous one, or against the menu's right
        /// edge if it is the first. Its bottom sits one button height above the menu's top.
        /// </summary>
        protected void addResource(CSDControl btn)
        {
            if (!resources.Contains(btn))
            {
                int rightEdge = Width;
                if (resources.Count > 0)
                {
                    rightEdge = resources[resources.Count - 1].X;
                }
                btn.Position = new Point(rightEdge - btn.Width, -InterfaceMgr.minButtonSize.Height);
                resources.Add(btn);
                addControl(btn);
            }
        }

        /// <summary>
        /// Lays the resources out again from the right edge in insertion order, for use after their
        /// widths change.
        /// </summary>
        protected void adjustResourceSpacing()
        {
            int rightEdge = Width;
            foreach (CSDControl res in resources)
            {
                res.Position = new Point(rightEdge - res.Width, -InterfaceMgr.minButtonSize.Height);
                rightEdge = res.X;
            }
        }

        /// <summary>
        /// Removes every option and resource from the menu and clears both lists. It also allows
        /// AddCardButton to add the cards button again.
        /// </summary>
        protected void clearTopRow()
        {
            foreach (TouchSmallButton opt in options)
            {
                opt.clearControls();
                removeControl(opt);
            }
            foreach (CSDControl res in resources)
            {
                res.clearControls();
                removeControl(res);
            }
            options.Clear();
            resources.Clear();
            hasCardButton = false;
        }

        /// <summary>
        /// Any point below the menu's top counts. Otherwise the padded box around the option row,
        /// from the first option to the last, is moved to screen Y and tested.
        /// </summary>
        public bool isOver(Point mousePos)
        {
            if (mousePos.Y > Y)
            {
                return true;
            }
            if (options.Count > 0)
            {
                optionsRect.X = options[0].X - InterfaceMgr.padding;
                optionsRect.Y = options[0].Y - InterfaceMgr.padding;
                optionsRect.Width = options[options.Count - 1].Rectangle.Right + InterfaceMgr.padding - optionsRect.X;
                optionsRect.Height = options[options.Count - 1].Rectangle.Bottom + InterfaceMgr.padding - optionsRect.Y;
                optionsRect.Y += Y;

                if (optionsRect.Contains(mousePos))
                {
                    return true;
                }
            }
            if (resources.Count > 0)
            {
                // Resources grow leftward, so the last one gives the left edge of the box and the
                // first gives the right edge.
                resourcesRect.X = resources[resources.Count - 1].X - InterfaceMgr.padding;
                resourcesRect.Y = resources[resources.Count - 1].Y - InterfaceMgr.padding;
                resourcesRect.Width = resources[0].Rectangle.Right + InterfaceMgr.padding - resourcesRect.X;
                resourcesRect.Height = resources[0].Rectangle.Bottom + InterfaceMgr.padding - resourcesRect.Y;
                resourcesRect.Y += Y;

                if (resourcesRect.Contains(mousePos))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
