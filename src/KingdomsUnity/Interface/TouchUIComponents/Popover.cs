/*
 * Shows a rounded bubble that holds one attached panel and sits next to an anchor rectangle on
 * screen. AttachLayout stores the panel and padding, sizes the bubble, places it and calls Show.
 * Show grows the bubble from zero size, and endShow then adds the panel and places the bubble
 * again at its final size. Hide removes the panel and shrinks the bubble to nothing. Every Size
 * change rebuilds the bubble's controls, so the panel is added only after the final size is set.
 */
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.Screens;
using UnityEngine;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class Popover : CSDExtendingPanel
    {
        /// <summary>
        /// The last target passed to adjustPosition, kept so AttachLayout and endShow can place the
        /// bubble again after its size changes.
        /// </summary>
        Rectangle m_anchorRectangle;

        CSDImage arrow = new CSDImage();

        public bool CloseOnTap;

        /// <summary>
        /// Makes Hide run only once until Show clears it again.
        /// </summary>
        bool hidden = false;
        CSDControl m_attachedPanel;
        /// <summary>
        /// Indexes into the candidate rectangles built in adjustPosition, in the same order, so TOP
        /// through BOTTOMRIGHT name the rectangle at that index.
        /// </summary>
        const int TOP = 0;
        const int LEFT = 1;
        const int RIGHT = 2;
        const int BOTTOM = 3;
        const int TOPLEFT = 4;
        const int TOPRIGHT = 5;
        const int BOTTOMLEFT = 6;
        const int BOTTOMRIGHT = 7;

        public Popover()
        {
            tint = AssetLoader.styleManager.LightTextColor();
            Size = new Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.minButtonSize.Height);
            CreateRounded();

            arrow.Image = GFXLibrary.PopoverArrowDown;
            arrow.Colorise = AssetLoader.styleManager.LightTextColor();
            arrow.Position = new Point(Width / 2 - arrow.Width/2, Height - 3);
        } 
    
        /// <summary>
        /// Setting Size also calls clearControls, which removes every child, including an attached
        /// panel, and then rebuilds the rounded background.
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
                clearControls();
                CreateRounded();
            }
        }
    
        bool isOrthogonal(int layout)
        {
            return layout == TOP || layout == LEFT || layout == RIGHT || layout == BOTTOM;
        }
    
        /// <summary>
        /// Tries the eight candidate places in index order and uses the first one that lies fully
        /// inside the screen. Each candidate leaves one arrow size of margin on every side of the
        /// body. For example, with a 120x50 body, a 10x10 arrow and a target at (100,200,40,40),
        /// the padded size is 140x70. TOP is then (50,130), and Position becomes (60,140).
        /// </summary>
        public void adjustPosition(Rectangle targetRectangle)
        {
            m_anchorRectangle = targetRectangle;
            Rectangle screenRectangle = new Rectangle(0, 0, Screen.width, Screen.height);
    
            Point targetCenter = new Point(targetRectangle.X + targetRectangle.Width / 2,
                                           targetRectangle.Y + targetRectangle.Height / 2);
            Size popoverSize = new Size(Width + arrow.Width + arrow.Width, Height + arrow.Height + arrow.Height);

            bool offScreenLeft = targetCenter.X < 0;
            bool offScreenRight = targetCenter.X > screenRectangle.Width;
            bool offScreenTop = targetCenter.Y < 0;
            bool offScreenBottom = targetCenter.Y > screenRectangle.Height;
    
            Rectangle[] potentialPopoverRectangles = 
            {
            new Rectangle(targetCenter.X - popoverSize.Width/2, 
                          targetRectangle.Top - popoverSize.Height,
                          popoverSize.Width, 
                          popoverSize.Height),
    
            new Rectangle(targetRectangle.Left - popoverSize.Width + 3,
                          targetCenter.Y - popoverSize.Height/2, 
                          popoverSize.Width, 
                          popoverSize.Height),
    
            new Rectangle(targetRectangle.Right - 3,
                          targetCenter.Y - popoverSize.Height/2, 
                          popoverSize.Width, 
                          popoverSize.Height),
    
            new Rectangle(targetCenter.X - popoverSize.Width/2,
                          targetRectangle.Bottom , 
                          popoverSize.Width, 
                          popoverSize.Height),
    
            new Rectangle(targetRectangle.Left - (popoverSize.Width - arrow.Width - arrow.Width),
                          targetRectangle.Top - popoverSize.Height,
                          popoverSize.Width,
                          popoverSize.Height),
    
            new Rectangle(targetRectangle.Right - (3 + arrow.Width + arrow.Width),
                          targetRectangle.Top - popoverSize.Height, 
                          popoverSize.Width, 
                          popoverSize.Height),
    
            new Rectangle(targetRectangle.Left - (popoverSize.Width - arrow.Width - arrow.Width),
                          targetRectangle.Bottom, 
                          popoverSize.Width, 
                          popoverSize.Height),
    
            new Rectangle(targetRectangle.Right - (3 + arrow.Width + arrow.Width),
                          targetRectangle.Bottom, 
                          popoverSize.Width, 
                          popoverSize.Height),
            };

            // Default placement, centred on the screen, used when no candidate fits.
            Rectangle itemRectangle = new Rectangle(new Point(Screen.width / 2 - popoverSize.Width / 2,
                                                              Screen.height / 2 - popoverSize.Height / 2),
                                                    popoverSize);

            List<Rectangle> rejectedRectangles = new List<Rectangle>();
            int chosenIndex = -1;
            for (int i = 0; i < potentialPopoverRectangles.Length; i++)
            {
                Rectangle testRectangle = potentialPopoverRectangles[i];
                // Loop and break together mean the first fitting candidate wins.
                if (screenRectangle.Contains(testRectangle))
                {
                    if (chosenIndex == -1 || isOrthogonal(chosenIndex))
                    {
                        chosenIndex = i;
                        itemRectangle = testRectangle;
                    }
                    break;
                }
            }

            // Without a fitting candidate, chosenIndex is set from the side the target centre left
            // the screen, while itemRectangle stays at the centred default.
            if (chosenIndex == -1)
            {
                if (offScreenTop)
                    chosenIndex = BOTTOM;
                else if (offScreenBottom)
                    chosenIndex = TOP;
                else if (offScreenLeft)
                    chosenIndex = RIGHT;
                else if (offScreenRight)
                    chosenIndex = LEFT;
            }
            // Moves the body inward from the padded rectangle by one arrow size, leaving room for
            // the arrow.
            Position = new Point(itemRectangle.X + arrow.Width, itemRectangle.Y + arrow.Height);

            int verticalDistance = targetRectangle.Y - Position.Y;

            int arrowHeight = 9 * InterfaceMgr.UIScale;
            int padding = InterfaceMgr.padding;
        }

        /// <summary>
        /// Does nothing while already hidden, so onEaseComplete is not called for a repeated Hide.
        /// Shrinks by the current size over 0.3 seconds, to a final size of zero.
        /// </summary>
        public void Hide(EaseController.OnEaseComplete onEaseComplete)
        {
            if (!hidden)
            {
                hidden = true;
                removeControl(m_attachedPanel);
                removeControl(arrow);

                EaseController shrink = new EaseSizeBy(EaseController.EaseEquation.QUAD,
                                                       EaseController.EaseDirection.OUT,
                                                       EaseController.EaseLoop.NONE, 0.3f,
                                                       new Size(-Width, -Height));
                shrink.onComplete = onEaseComplete;
                SetEasingController(shrink);
            }
        }


        /// <summary>
        /// Needs m_attachedPanel to be set already, since the target size is read from it. Setting
        /// Size to zero first clears all children, so the panel stays out until endShow adds it.
        /// </summary>
        public void Show()
        {
            Visible = true;
            hidden = false;
            Size = new Size(0, 0);

            EaseController growthController = new EasePopoverAppear((float)(0.3f),
                                         new Size(m_attachedPanel.Width + layoutPadding + layoutPadding, 
                                                  m_attachedPanel.Height + layoutPadding + layoutPadding));

            growthController.onComplete = endShow;
            SetEasingController(growthController);
        }

        public void AttachLayout(CSDControl panel)
        {
            // Uses the interface's default padding.
            AttachLayout(panel, InterfaceMgr.padding);
        }

        // The space left between the bubble's edge and the attached panel.
        private int layoutPadding = InterfaceMgr.padding;

        /// <summary>
        /// Depends on m_anchorRectangle from an earlier adjustPosition call. Without one, the
        /// anchor is the default rectangle at the origin.
        /// </summary>
        public void AttachLayout(CSDControl panel, int padding)
        {
            layoutPadding = padding;
            m_attachedPanel = panel;

            // The bubble is the panel plus padding on both sides, for example a 100x40 panel with
            // padding 8 gives 116x56.
            Size = new Size(m_attachedPanel.Width + layoutPadding + layoutPadding, m_attachedPanel.Height + layoutPadding + layoutPadding);
            adjustPosition(m_anchorRectangle);
            Show();
        }

        /// <summary>
        /// Runs when the growth ease completes. Setting Size before addControl matters, because
        /// setting Size afterwards would clear the panel out again.
        /// </summary>
        void endShow()
        {
            Size = new Size(m_attachedPanel.Width + layoutPadding + layoutPadding, m_attachedPanel.Height + layoutPadding + layoutPadding);
            m_attachedPanel.Position = new Point(layoutPadding, layoutPadding);
            addControl(m_attachedPanel);

            // Places the bubble again, since its size differs from the one used during growth.
            adjustPosition(m_anchorRectangle);

            m_attachedPanel.Visible = true;
        }
    }
}
