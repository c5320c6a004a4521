/*
 * Builds the touch widgets for two tasks: the on-screen controls for placing a building in the
 * castle view, and a framed vertical switch whose pages slide between top, middle and bottom.
 * BuildingPlacementControls groups corner nudge handles and resize buttons into two parent
 * squares, which showCastleHandles sizes from the castle's placement rectangle projected to
 * screen. Callers choose nudge-only or nudge-and-resize mode by calling one of the two
 * SetXxxCallbacks methods. CircleFrameControl moves a page container with a drag overlay, arms its
 * up or down delegate after a short hold at either end, and fires it on release.
 * CircleFramePageDraggable and CircleIconOverlay supply the pages and the round icons drawn on
 * them.
 */
using AssetLoading;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity;
using KingdomsUnity.UnityHelpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents.OtherWidgets
{
    /// <summary>
    /// Placement widget whose own Position is the building centre; all child positions are offsets
    /// from that centre.
    /// </summary>
    class BuildingPlacementControls : CSDControl
    {
        #region members
        /// <summary>
        /// Blank highlight whose bottom edge sits on the centre; its height is the base for the
        /// vertical offsets of the resource circle.
        /// </summary>
        private CSDImage placementHighlight = new CSDImage();
        private TouchSmallButton confirmPlacementButton = new TouchSmallButton();
        private TouchSmallButton cancelPlacementButton = new TouchSmallButton();
        private TouchResourceCircle resources;
        /// <summary>
        /// The same four corners exist twice: resize buttons sit diagonally outside the nudge
        /// handles declared below.
        /// </summary>
        private BuildingPlacementResize resizeNW = new BuildingPlacementResize(BuildingPlacementResize.NW);
        private BuildingPlacementResize resizeNE = new BuildingPlacementResize(BuildingPlacementResize.NE);
        private BuildingPlacementResize resizeSW = new BuildingPlacementResize(BuildingPlacementResize.SW);
        private BuildingPlacementResize resizeSE = new BuildingPlacementResize(BuildingPlacementResize.SE);
        private BuildingPlacementHandle handleNW = new BuildingPlacementHandle(BuildingPlacementHandle.NW);
        private BuildingPlacementHandle handleNE = new BuildingPlacementHandle(BuildingPlacementHandle.NE);
        private BuildingPlacementHandle handleSE = new BuildingPlacementHandle(BuildingPlacementHandle.SE);
        private BuildingPlacementHandle handleSW = new BuildingPlacementHandle(BuildingPlacementHandle.SW);
        /// <summary>
        /// Two invisible parent rectangles: YHandleSquare carries the NW and SE buttons,
        /// XHandleSquare the NE and SW buttons, so each pair is placed by sizing one rectangle.
        /// </summary>
        private CSDImage XHandleSquare = new CSDImage();
        private CSDImage YHandleSquare = new CSDImage();
        private const bool DEBUG = false;
        #endregion members
        #region constructor

        public BuildingPlacementControls()
        {
            // Highlight is half a big button wide and a quarter high; the negative X and Y put it
            // centred horizontally and directly above the origin.
            placementHighlight.Image = BaseImage.Blank;
            placementHighlight.Size = new System.Drawing.Size(InterfaceMgr.bigButtonSize.Width / 2, InterfaceMgr.bigButtonSize.Height / 4);
            placementHighlight.Position = new Point(-placementHighlight.Width / 2, -placementHighlight.Height);
            this.addControl(placementHighlight);

            //Confirm and cancel buttons
            confirmPlacementButton.Position = new Point(InterfaceMgr.border, -placementHighlight.Height - (InterfaceMgr.minButtonSize.Height) - (InterfaceMgr.minButtonSize.Height));
            cancelPlacementButton.Position = new Point(-InterfaceMgr.minButtonSize.Width, -placementHighlight.Height - (InterfaceMgr.minButtonSize.Height) - (InterfaceMgr.minButtonSize.Height));

            // Resize and handle buttons must be children of these squares before
            // UpdateHandlePositions runs, because their positions are computed relative to the
            // square they belong to.
            YHandleSquare.addControl(resizeNW);
            YHandleSquare.addControl(resizeSE);

            XHandleSquare.addControl(resizeNE);
            XHandleSquare.addControl(resizeSW);

            // Data holds the corner constant, which is all that tells apart the four buttons of a
            // kind, since they share one delegate.
            resizeNW.Data = BuildingPlacementResize.NW;
            resizeNE.Data = BuildingPlacementResize.NE;
            resizeSE.Data = BuildingPlacementResize.SE;
            resizeSW.Data = BuildingPlacementResize.SW;

            YHandleSquare.addControl(handleNW);
            YHandleSquare.addControl(handleSE);

            XHandleSquare.addControl(handleNE);
            XHandleSquare.addControl(handleSW);

            handleNW.Data = BuildingPlacementHandle.NW;
            handleNE.Data = BuildingPlacementHandle.NE;
            handleSE.Data = BuildingPlacementHandle.SE;
            handleSW.Data = BuildingPlacementHandle.SW;


            // The squares are added last, after the highlight.
            addControl(XHandleSquare);
            addControl(YHandleSquare);

        }
        #endregion constructor

        #region functions
        /// <summary>
        /// Setup callbacks for nudge
        /// </summary>
        public void SetNudgeCallbacks(CSD_ClickDelegate tapNudge, CSD_MouseDownDelegate dragNudge, CSD_MouseDownDelegate releaseNudge)
        {

            // Nudge-only mode: all four corner handles share one tap delegate and one drag/release
            // pair, and the resize buttons are disarmed below.
            handleNW.setClickDelegate(tapNudge);
            handleNE.setClickDelegate(tapNudge);
            handleSE.setClickDelegate(tapNudge);
            handleSW.setClickDelegate(tapNudge);

            handleNW.setMouseDownDelegate(dragNudge, releaseNudge);
            handleNE.setMouseDownDelegate(dragNudge, releaseNudge);
            handleSE.setMouseDownDelegate(dragNudge, releaseNudge);
            handleSW.setMouseDownDelegate(dragNudge, releaseNudge);

            // The explicit cast picks the click overload for a null argument; clearing the
            // delegates means the hidden resize buttons cannot react even if shown later.
            resizeNW.setClickDelegate((CSD_ClickDelegate)null);
            resizeNE.setClickDelegate((CSD_ClickDelegate)null);
            resizeSE.setClickDelegate((CSD_ClickDelegate)null);
            resizeSW.setClickDelegate((CSD_ClickDelegate)null);

            resizeNW.setMouseDownDelegate(null, null);
            resizeNE.setMouseDownDelegate(null, null);
            resizeSE.setMouseDownDelegate(null, null);
            resizeSW.setMouseDownDelegate(null, null);

            // Resize buttons stay hidden until SetNudgeAndHandleCallbacks makes them visible
            // again; the two setup methods are meant to replace each other.
            resizeNW.Visible = false;
            resizeNE.Visible = false;
            resizeSE.Visible = false;
            resizeSW.Visible = false;
        }

        /// <summary>
        /// Setup callbacks for nudge and resize handles
        /// </summary>
        public void SetNudgeAndHandleCallbacks(CSD_ClickDelegate tapHandle, CSD_MouseDownDelegate dragHandle, CSD_MouseDownDelegate releaseHandle, CSD_ClickDelegate tapResize, CSD_MouseDownDelegate dragResize, CSD_MouseDownDelegate releaseResize)
        {
            // Full mode: handles get their own tap/drag/release delegates, and the resize buttons
            // get a separate set so callers can tell nudging from resizing.
            handleNW.setClickDelegate(tapHandle);
            handleNE.setClickDelegate(tapHandle);
            handleSE.setClickDelegate(tapHandle);
            handleSW.setClickDelegate(tapHandle);

            handleNW.setMouseDownDelegate(dragHandle, releaseHandle);
            handleNE.setMouseDownDelegate(dragHandle, releaseHandle);
            handleSE.setMouseDownDelegate(dragHandle, releaseHandle);
            handleSW.setMouseDownDelegate(dragHandle, releaseHandle);

            resizeNW.setClickDelegate(tapResize);
            resizeNE.setClickDelegate(tapResize);
            resizeSE.setClickDelegate(tapResize);
            resizeSW.setClickDelegate(tapResize);

            resizeNW.setMouseDownDelegate(dragResize, releaseResize);
            resizeNE.setMouseDownDelegate(dragResize, releaseResize);
            resizeSE.setMouseDownDelegate(dragResize, releaseResize);
            resizeSW.setMouseDownDelegate(dragResize, releaseResize);

            // Shows the resize buttons that SetNudgeCallbacks hid.
            resizeNW.Visible = true;
            resizeNE.Visible = true;
            resizeSE.Visible = true;
            resizeSW.Visible = true;
        }

        /// <summary>
        /// Takes four points in the same space as this control's Position and lays out both handle
        /// squares. YHandleSquare spans the first point to the fourth, XHandleSquare spans the
        /// third point to the second, and each corner button is then attached to a corner of its
        /// square.
        /// </summary>
        public void UpdateHandlePositions(Point topleft, Point topright, Point bottomleft, Point bottomright)
        {
            // Subtracting this control's X and Y turns parent-space points into child offsets, so
            // Position must already be current; showCastleHandles sets it just before calling.
            YHandleSquare.Position = new Point(topleft.X - X, topleft.Y - Y);
            YHandleSquare.Width = bottomright.X - topleft.X;
            YHandleSquare.Height = bottomright.Y - topleft.Y;

            // Width and height come straight from point differences and are not clamped. For
            // example, bottomleft (80,120) and topright (160,60) give Height 60, Width 80 and
            // Position (80,60) minus this control's origin.
            XHandleSquare.Height = bottomleft.Y - topright.Y;
            XHandleSquare.Width = topright.X - bottomleft.X;
            XHandleSquare.Position = new Point(bottomleft.X - X, topright.Y - Y);

            // Handles sit just outside the square: NW above-left of its origin, SE at its far
            // corner. For XHandleSquare, NE sits at its right edge above the top and SW left of
            // its bottom edge.
            handleNW.Position = new Point(-handleNW.Width, -handleNW.Height);
            handleNE.Position = new Point(XHandleSquare.Width, -handleNE.Height);
            handleSE.Position = new Point(YHandleSquare.Width, YHandleSquare.Height);
            handleSW.Position = new Point(-handleSW.Width, XHandleSquare.Height);

            // Each resize button is pushed one more handle size further out along the same
            // diagonal, so it never overlaps its handle.
            resizeNW.Position = new Point((-resizeNW.Width - handleNW.Width), (-resizeNW.Height - handleNW.Height));
            resizeNE.Position = new Point(XHandleSquare.Width + handleNE.Width, (-resizeNE.Height - handleNE.Height));
            resizeSE.Position = new Point(YHandleSquare.Width + handleSE.Width, (YHandleSquare.Height + handleSE.Height));
            resizeSW.Position = new Point((-resizeSW.Width - handleSW.Width), (XHandleSquare.Height + handleSW.Height));

        }

        /// <summary>
        /// Shows a resource cost label on a circle above the highlight. ok selects the confirm
        /// colour and otherwise the cancel colour.
        /// </summary>
        public void UpdateResource(GameResource resource, string label, bool ok)
        {
            // The circle is created only on the first call, so the position below is fixed from
            // the sizes at that moment.
            if (resources == null)
            {
                resources = new TouchResourceCircle(resource);
                // Centred horizontally; vertically it stacks above the highlight by three minimum
                // button heights plus one border.
                resources.Position = new Point(-resources.Width / 2, -placementHighlight.Height - (InterfaceMgr.minButtonSize.Height) - (InterfaceMgr.minButtonSize.Height) - (InterfaceMgr.minButtonSize.Height) - InterfaceMgr.border);
                addControl(resources);
            }
            // The resource is assigned only when it differs, avoiding a reassignment on each
            // update.
            if (resources.Resource != resource)
                resources.Resource = resource;
            // The same label is always shown; only the colour reflects ok.
            if (ok)
            {
                resources.ShowCustom(label, AssetLoader.styleManager.ButtonConfirmColor());
            }
            else
            {
                resources.ShowCustom(label, AssetLoader.styleManager.ButtonCancelColor());
            }

        }

        /// <summary>
        /// Repositions the whole widget onto the castle's current placement rectangle. It does
        /// nothing when there is no castle.
        /// </summary>
        public void showCastleHandles()
        {

            if (GameEngine.Instance.Castle != null)
            {
                Point buildingCenter = GameEngine.Instance.Castle.GetCenterOfPlacementOnScreen();
                Rectangle rect = GameEngine.Instance.Castle.GetCurrentPlacementRect();

                // Each rectangle corner, in map tiles, is projected to screen. Right and Bottom
                // are exclusive rectangle edges, so the far corners lie on the outer tile
                // boundary.
                Point topleft = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Left, rect.Top));
                Point topright = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Right, rect.Top));
                Point botright = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Right, rect.Bottom));
                Point botleft = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Left, rect.Bottom));

                // The centre and all four corners go through the same inverse zoom adjustment;
                // adjusting only some would misalign handles against Position.
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref buildingCenter);
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref topleft);
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref topright);
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref botright);
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref botleft);

                // Each point is an edge midpoint with truncating integer division. N is the top
                // edge, S is the right edge (topright to botright), W is the left edge and E is
                // the bottom edge. For example, topleft (100,50) and topright (141,71) give N
                // (120,60).
                Point N = new Point((topleft.X + topright.X) / 2, (topleft.Y + topright.Y) / 2);
                Point S = new Point((botright.X + topright.X) / 2, (botright.Y + topright.Y) / 2);
                Point W = new Point((topleft.X + botleft.X) / 2, (topleft.Y + botleft.Y) / 2);
                Point E = new Point((botright.X + botleft.X) / 2, (botright.Y + botleft.Y) / 2);

                // Position must be set before UpdateHandlePositions, which subtracts X and Y from
                // the points it receives.
                Position = new Point(buildingCenter.X, buildingCenter.Y);
                UpdateHandlePositions(N, S, W, E);
            }
        }

        #endregion functions
    }

    /// <summary>
    /// Tinted corner or edge button whose art is chosen by a direction constant.
    /// </summary>
    class BuildingPlacementHandle : CSDButton
    {
        #region members
        private UnityEngine.Color colorA;
        private UnityEngine.Color colorB;
        /// <summary>
        /// The first four values match BuildingPlacementResize's corner constants, so the same
        /// integer means the same corner in both classes.
        /// </summary>
        public const int NW = 0, NE = 1, SE = 2, SW = 3, N = 4, S = 5, W = 6, E = 7;


        #endregion members

        #region constructor

        /// <summary>
        /// Only the N direction is made partly transparent (alpha 0.75); all others keep the
        /// default.
        /// </summary>
        public BuildingPlacementHandle(int direction)
        {
            switch (direction)
            {
                case (NW):
                    {

                        ImageNorm = GFXLibrary.TouchBuildingHandleNW;
                        break;
                    }
                case (SW):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleSW;
                        break;
                    }
                case (NE):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleNE;
                        break;
                    }
                case (SE):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleSE;
                        break;
                    }
                case (N):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleN;
                        Alpha = 0.75f;
                        break;
                    }
                case (S):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleS;
                        break;
                    }
                case (W):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleW;
                        break;
                    }
                case (E):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingHandleE;
                        break;
                    }
            }

            // Every handle gets the confirm colour tint.
            tint = AssetLoader.styleManager.ButtonConfirmColor();
            // The button is half the image's pixel size, then scaled by the UI scale. For example,
            // a 64x64 image with UIScale 1.5 gives 48x48.
            Size = new Size(ImageNorm.Size.Width / 2, ImageNorm.Size.Height / 2) * InterfaceMgr.UIScale;


        }
        #endregion constructor
    }

    /// <summary>
    /// Corner resize button, built the same way as BuildingPlacementHandle but limited to the four
    /// corners.
    /// </summary>
    class BuildingPlacementResize : CSDButton
    {
        #region members
        private UnityEngine.Color colorA;
        private UnityEngine.Color colorB;
        /// <summary>
        /// The values are kept equal to BuildingPlacementHandle.NW..SW, so Data values from both
        /// kinds of button compare directly.
        /// </summary>
        public const int NW = 0, NE = 1, SE = 2, SW = 3;
        #endregion members
        public BuildingPlacementResize(int direction)
        {
            switch (direction)
            {
                case (NW):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingResizeNW;
                        break;
                    }
                case (SW):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingResizeSW;
                        break;
                    }
                case (NE):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingResizeNE;
                        break;
                    }
                case (SE):
                    {
                        ImageNorm = GFXLibrary.TouchBuildingResizeSE;
                        break;
                    }
            }

            tint = AssetLoader.styleManager.ButtonConfirmColor();
            // Sizing uses the same half-size times UIScale rule as the handles, so the offsets in
            // UpdateHandlePositions stay proportional.
            Size = new Size(ImageNorm.Size.Width / 2, ImageNorm.Size.Height / 2) * InterfaceMgr.UIScale;
        }

    }

    /// <summary>
    /// Vertical three-position switch: a frame one and a half big buttons tall, inside which a page
    /// container slides. Holding the container at the top or bottom end for switchHoldDuration arms
    /// UpDelegate or DownDelegate, and the armed delegate fires when the drag is released.
    /// </summary>
    class CircleFrameControl : CSDImage
    {
        #region members
        /// <summary>
        /// The static colours are shared with CircleFramePageDraggable, which tints its frame with
        /// widgetInsetColor.
        /// </summary>
        public static System.Drawing.Color parentTileColor = AssetLoader.styleManager.DarkTextColor();
        public static System.Drawing.Color widgetInsetColor = parentTileColor.DarkTint();
        private CSDImage frame = new CSDImage();
        private CSDLabel upLabel;
        private CSDLabel downLabel;
        public CSD_ClickDelegate UpDelegate;
        public CSD_ClickDelegate DownDelegate;

        /// <summary>
        /// Unclamped drag position accumulated from the overlay's Y deltas; it is clamped to the
        /// travel range and then copied into pageContainer.Y.
        /// </summary>
        private int theoreticalYpos;

        /// <summary>
        /// The delegate armed by a completed hold; it is invoked once on release and then cleared.
        /// </summary>
        private CSD_ClickDelegate fireOnRelease;
        /// <summary>
        /// Hold progress in seconds, from 0 to switchHoldDuration; it also drives the scale of the
        /// switchConfirm circle.
        /// </summary>
        private float switchTimer;
        private bool dragging;

        private CSDImage pageContainer = new CSDImage();
        private CSDImage switchConfirm = new CSDImage();

        private List<CircleFramePageDraggable> pages = new List<CircleFramePageDraggable>();

        private CSDDragPanel dragOverlay = new CSDDragPanel();

        /// <summary>
        /// CurrentPosition picks the snap target after release. PossiblePositions is a flag mask of
        /// the positions allowed; by default only BOTTOM is allowed, so neither the top switch nor
        /// the middle position can be reached.
        /// </summary>
        public SwitchPositions CurrentPosition = SwitchPositions.BOTTOM;
        public SwitchPositions PossiblePositions = SwitchPositions.BOTTOM;
        /// <summary>
        /// Seconds the page must be held at an end before the switch arms.
        /// </summary>
        private float switchHoldDuration = 0.3f;
        #endregion members

        /// <summary>
        /// Children are added as background container, progress circle, frame, then drag overlay,
        /// with the overlay last over the full area.
        /// </summary>
        public CircleFrameControl()
        {
            Image = new BaseImage(widgetInsetColor.SysDrawToUnityColor());
            Size = new System.Drawing.Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.bigButtonSize.Height + (InterfaceMgr.bigButtonSize.Height / 2));
            // ClipRect keeps sliding content inside the control's own bounds.
            ClipRect = new Rectangle(0, 0, Width, Height);

            #region pageContainer
            pageContainer.Image = new BaseImage(UnityEngine.Color.white);
            pageContainer.Colorise = widgetInsetColor;
            pageContainer.Size = Size;
            pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);
            this.addControl(pageContainer);
            #endregion pageContainer

            #region switchConfirm
            switchConfirm.Image = GFXLibrary.TouchResourceCircle;
            switchConfirm.Size = InterfaceMgr.bigButtonSize;
            switchConfirm.Position = new Point(0, 0);
            // The progress circle starts at scale 0, so it is invisible until a hold begins.
            switchConfirm.Scale = 0;
            switchConfirm.Colorise = ARGBColors.White;
            switchConfirm.Alpha = 0.5f;
            this.addControl(switchConfirm);
            #endregion switchConfirm

            #region frame
            frame.Image = GFXLibrary.TouchAvatarFrame;
            frame.Size = Size;
            frame.Colorise = parentTileColor;
            this.addControl(frame);
            #endregion frame

            // The overlay must be set up before it is added; it routes every value change to
            // BuildMenuDragged.
            setDragOverlay();
            addControl(dragOverlay);
        }


        /// <summary>
        /// The label is created on the first assignment only and sits across the top edge. The
        /// property is write-only.
        /// </summary>
        public string UpText
        {
            set
            {
                if (upLabel == null)
                {
                    upLabel = CSDLabel.LabelText();
                    upLabel.Color = ARGBColors.White;
                    upLabel.Position = new Point(0, 0);
                    upLabel.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
                    upLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                    addControl(upLabel);
                }
                upLabel.Text = value;
            }
        }

        public string DownText
        {
            set
            {
                if (downLabel == null)
                {
                    downLabel = CSDLabel.LabelText();
                    downLabel.Color = ARGBColors.White;
                    downLabel.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
                    // The label is placed against the bottom edge using Height at the moment of
                    // first assignment.
                    downLabel.Position = new Point(0, Height - downLabel.Height);
                    downLabel.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                    addControl(downLabel);
                }
                downLabel.Text = value;
            }
        }

        /// <summary>
        /// Sizes the overlay to the whole control and wires its value-change callback. Call it
        /// again if Size changes later.
        /// </summary>
        public void setDragOverlay()
        {
            dragOverlay.Position = new Point(0, 0);
            dragOverlay.Size = Size;
            dragOverlay.setValueChangeDelegate(BuildMenuDragged);
        }

        /// <summary>
        /// True only when every bit of position is set in PossiblePositions. For example,
        /// TOP|BOTTOM (5) &amp; MIDDLE (2) is 0, which is not 2, so the result is false.
        /// </summary>
        private bool CheckPositionPossible(SwitchPositions position)
        {
            return (PossiblePositions & position) == position;
        }

        /// <summary>
        /// Per-change drag handler. While the finger is down, it moves the page, clamps it and runs
        /// the hold timer at either end. Otherwise it fires any armed delegate, decays the timer
        /// and eases the page toward the snap target of CurrentPosition.
        /// </summary>
        private void BuildMenuDragged()
        {

            //if mouse is down, we're actually moving and interactable
            if (InterfaceMgr.mouseDownOnDraggable && (dragOverlay.YDiff != 0 || dragging) && Enabled)
            {
                //we've got a value
                int value = dragOverlay.YDiff;
                // Once dragging is set, later calls with zero delta keep the drag branch running
                // until the mouse is released.
                dragging = true;

                //apply diff to y, and clamp
                theoreticalYpos += value;
                // Travel runs from 0 to Height minus one big button height. With a big button 100
                // high, Height is 150, so the range is 0..50.
                if (theoreticalYpos <= 0)
                {
                    theoreticalYpos = 0;
                    //if at top, we can't go up and we have a delegate for it
                    if (CheckPositionPossible(SwitchPositions.TOP) && UpDelegate != null)
                    {
                        //start increasing timer
                        switchTimer = Math.Min(switchHoldDuration, switchTimer + Time.deltaTime);
                        // The timer is capped at switchHoldDuration, so this comparison becomes
                        // true exactly when the cap is reached. For example, at 60 fps about 18
                        // frames reach 0.3.
                        if (switchTimer >= switchHoldDuration)
                        {
                            // The delegate is armed only when the position actually changes, so
                            // holding at the current end arms nothing.
                            if (CurrentPosition != SwitchPositions.TOP)
                            {
                                CurrentPosition = SwitchPositions.TOP;
                                fireOnRelease = UpDelegate;
                            }
                        }
                    }
                }
                else if (theoreticalYpos >= this.Height - InterfaceMgr.bigButtonSize.Height)
                {
                    // The bottom end mirrors the top: it clamps, then arms DownDelegate after the
                    // same hold time.
                    theoreticalYpos = this.Height - InterfaceMgr.bigButtonSize.Height;
                    //if at bottom, we can't go down and we have a delegate for it
                    if (CheckPositionPossible(SwitchPositions.BOTTOM) && DownDelegate != null)
                    {
                        //start increasing timer
                        switchTimer = Math.Min(switchHoldDuration, switchTimer + Time.deltaTime);
                        if (switchTimer >= switchHoldDuration)
                        {
                            if (CurrentPosition != SwitchPositions.BOTTOM)
                            {
                                CurrentPosition = SwitchPositions.BOTTOM;
                                fireOnRelease = DownDelegate;
                            }
                        }
                    }

                }
                else
                {
                    //if we were about to switch to something, chuck that
                    if (fireOnRelease != null)
                    {
                        // Leaving an end with a delegate armed cancels the switch and restores the
                        // position that was current before it: an armed Up means BOTTOM was
                        // current, and an armed Down means TOP.
                        if (fireOnRelease == UpDelegate)
                            CurrentPosition = SwitchPositions.BOTTOM;
                        else if (fireOnRelease == DownDelegate)
                            CurrentPosition = SwitchPositions.TOP;

                        fireOnRelease = null;
                    }

                    // When MIDDLE is allowed, it overrides the restored position, because the page
                    // is now between the ends.
                    if (CheckPositionPossible(SwitchPositions.MIDDLE))
                    {
                        CurrentPosition = SwitchPositions.MIDDLE;
                    }
                    // Between the ends the timer decays at real speed, so briefly touching an end
                    // builds no progress.
                    switchTimer = Math.Max(0, switchTimer - Time.deltaTime);


                }
                pageContainer.Y = theoreticalYpos;
            }
            else
            {
                // Firing happens only here, on release, and once, because the field is cleared
                // straight after.
                if (fireOnRelease != null)
                {
                    //call previously stored delegate
                    fireOnRelease();
                    fireOnRelease = null;

                }
                dragging = false;
                // Snap targets per position. With Height 150 and a big button 100 high, TOP is 0,
                // MIDDLE is 75-50=25 and BOTTOM is 50.
                int snapTarget = 0;
                switch (CurrentPosition)
                {
                    case SwitchPositions.TOP: snapTarget = 0; break;
                    // MIDDLE centres a big-button-tall page inside the frame.
                    case SwitchPositions.MIDDLE: snapTarget = (this.Height / 2) - (InterfaceMgr.bigButtonSize.Height / 2); break;
                    case SwitchPositions.BOTTOM: snapTarget = this.Height - InterfaceMgr.bigButtonSize.Height; break;
                }

                //decrease timer
                switchTimer = Math.Max(0, switchTimer - (Time.deltaTime * 2f));

                //lerping
                pageContainer.Y = (int)Mathf.Lerp(pageContainer.Y, snapTarget, Time.deltaTime * 10);
                // The drag accumulator is synced to the snapped value, so the next drag continues
                // from where the page now rests.
                theoreticalYpos = pageContainer.Y;
            }

            switchConfirm.Y = theoreticalYpos;
            // Maps hold progress to a scale of 0..4. For example, a timer of 0.15 gives scale 2.
            switchConfirm.Scale = (switchTimer / switchHoldDuration) * 4;
        }

        /// <summary>
        /// Flag values are powers of two so PossiblePositions can combine them, for example
        /// TOP|BOTTOM.
        /// </summary>
        [Flags]
        public enum SwitchPositions
        {
            TOP = 1,
            MIDDLE = 2,
            BOTTOM = 4
        }

        /// <summary>
        /// Pages are kept in order of addition, with no duplicate check.
        /// </summary>
        public void addPage(CircleFramePageDraggable page)
        {
            pages.Add(page);
            // Each page is centred horizontally at Y 0 in the container, so all pages overlap and
            // move together with pageContainer.Y.
            page.Position = new Point((pageContainer.Width / 2) - (page.Width / 2), 0);
            pageContainer.addControl(page);
        }

        /// <summary>
        /// Add an overlay to the middle of the drop down centered on the middle (default)
        /// </summary>
        public CircleTextOverlay addTextOverlay()
        {
            // The overlay is centred on the frame, which has the control's full size.
            CircleTextOverlay overlay = new CircleTextOverlay();
            overlay.Position = new Point((this.frame.Width / 2) - (overlay.Width / 2), (frame.Height / 2) - (overlay.Height / 2));
            this.addControl(overlay);
            return overlay;
        }

        /// <summary>
        /// Places the overlay partly outside the chosen corner, offset by padding plus border
        /// horizontally and by two borders vertically. Any other corner value leaves it at its
        /// default position.
        /// </summary>
        public CircleTextOverlay addTextOverlay(InterfaceMgr.Corner corner)
        {
            CircleTextOverlay overlay = new CircleTextOverlay();
            // Left corners use a fixed negative X; right corners align the overlay's right edge
            // with Width and then push it out by the same amount.
            if (corner == InterfaceMgr.Corner.TOPLEFT)
            {
                overlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.TOPRIGHT)
            {
                overlay.Position = new Point(Width - overlay.Width + InterfaceMgr.padding + InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMLEFT)
            {
                overlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, Height - overlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMRIGHT)
            {
                overlay.Position = new Point(Width - overlay.Width + InterfaceMgr.padding + InterfaceMgr.border, Height - overlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }

            this.addControl(overlay);
            return overlay;
        }

        /// <summary>
        /// Icon version of the centred text overlay, placed the same way.
        /// </summary>
        public CircleIconOverlay addIconOverlay()
        {
            CircleIconOverlay overlay = new CircleIconOverlay();
            overlay.Position = new Point((this.frame.Width / 2) - (overlay.Width / 2), (frame.Height / 2) - (overlay.Height / 2));
            this.addControl(overlay);
            return overlay;
        }

        /// <summary>
        /// Uses the same corner offsets as the text overlay, so icon and text badges line up at the
        /// same corner.
        /// </summary>
        public CircleIconOverlay addIconOverlay(InterfaceMgr.Corner corner)
        {
            CircleIconOverlay overlay = new CircleIconOverlay();
            if (corner == InterfaceMgr.Corner.TOPLEFT)
            {
                overlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.TOPRIGHT)
            {
                overlay.Position = new Point(Width - overlay.Width + InterfaceMgr.padding + InterfaceMgr.border, -InterfaceMgr.border - InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMLEFT)
            {
                overlay.Position = new Point(-InterfaceMgr.padding - InterfaceMgr.border, Height - overlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }
            else if (corner == InterfaceMgr.Corner.BOTTOMRIGHT)
            {
                overlay.Position = new Point(Width - overlay.Width + InterfaceMgr.padding + InterfaceMgr.border, Height - overlay.Height + InterfaceMgr.border + InterfaceMgr.border);
            }

            this.addControl(overlay);
            return overlay;
        }
    }

    /// <summary>
    /// Page shown inside CircleFrameControl: a background, an optional card image and a frame. It
    /// can pulse its colour and animate an up arrow while flashing.
    /// </summary>
    public class CircleFramePageDraggable : CSDImage
    {
        #region members
        public CSDImage pageContainer = new CSDImage();
        private CSDImage frame = new CSDImage();
        /// <summary>
        /// Both colours are read once from the style manager when the class initialises.
        /// </summary>
        public static System.Drawing.Color widgetButtonColor = AssetLoader.styleManager.DarkTextColor().LightTint();
        public bool flashing;
        private UnityEngine.Color flash_a = widgetButtonColor.SysDrawToUnityColor();
        private UnityEngine.Color flash_b = AssetLoader.styleManager.ButtonConfirmColor().SysDrawToUnityColor();

        private CircleIconOverlay upArrow;
        #endregion members


        /// <summary>
        /// A null cardImage gives a plain white image tinted with widgetButtonColor. circle selects
        /// a square big-button page with a round frame; otherwise the page is one and a half big
        /// buttons tall with the avatar frame, matching CircleFrameControl's height.
        /// </summary>
        public CircleFramePageDraggable(BaseImage cardImage, bool circle)
        {
            #region pageContainer
            // The tint here applies only to the blank image, but unityOverridableUpdate sets the
            // tint again on every update.
            if (cardImage == null)
            {
                pageContainer.Image = new BaseImage(UnityEngine.Color.white);
                pageContainer.Colorise = widgetButtonColor;
            }
            else
            {
                pageContainer.Image = cardImage;
            }
            Position = new Point(0, 0);
            pageContainer.Position = new Point(0, 0);
            // Size must be decided before pageContainer and frame copy it below.
            if (circle)
            {
                Size = (InterfaceMgr.bigButtonSize);
                frame.Image = GFXLibrary.TouchCircleFrame;
            }
            else
            {
                Size = new System.Drawing.Size(InterfaceMgr.bigButtonSize.Width, InterfaceMgr.bigButtonSize.Height + (InterfaceMgr.bigButtonSize.Height / 2));
                frame.Image = GFXLibrary.TouchAvatarFrame;
            }

            pageContainer.Size = Size;
            pageContainer.ClipRect = new Rectangle(0, 0, Width, Height);
            this.addControl(pageContainer);
            #endregion pageContainer

            #region frame

            frame.Size = Size;
            // Frame tint uses CircleFrameControl's inset colour so pages match the surrounding
            // control.
            frame.Colorise = CircleFrameControl.widgetInsetColor;
            this.addControl(frame);
            #endregion frame

        }

        /// <summary>
        /// Add an overlay in the middle
        /// </summary>
        public CircleTextOverlay addOverlay()
        {
            // Centres a text overlay on this page.
            CircleTextOverlay overlay = new CircleTextOverlay();
            overlay.Position = new Point((this.Width / 2) - (overlay.Width / 2), (this.Height / 2) - (overlay.Height / 2));
            this.addControl(overlay);
            return overlay;
        }

        /// <summary>
        /// Runs after the base update. When not flashing, it resets the tint on every call, so a
        /// tint set elsewhere does not last.
        /// </summary>
        public override void unityOverridableUpdate(Point parentLocation)
        {
            base.unityOverridableUpdate(parentLocation);
            if (flashing)
            {
                //lerp between two colours and overlays icon if flashing
                float lerp = (1 + Mathf.Sin((Time.realtimeSinceStartup * 5f))) / 2;
                // The blend factor is (1+sin(5t))/2, ranging from 0 to 1 on unscaled real time, so
                // pausing game time does not stop the pulse.
                UnityEngine.Color flash;
                flash = UnityEngine.Color.Lerp(flash_a, flash_b, lerp);
                pageContainer.Colorise = flash.UnityToSysDrawColor();
                // flashing needs addUpArrow to have been called first, because upArrow is used
                // here. The easing starts at the centred Y and changes by the amount that ends at
                // 0. For example, Height 100 and arrow 40 move it from 30 to 0, slowly at first.
                upArrow.Y = (int)EasingFunctions.QuintEaseIn(lerp, (Height / 2) - (upArrow.Height / 2), -(Height / 2) + (upArrow.Height / 2), 1);
            }
            else
            {
                // Restores the resting tint whenever flashing is off.
                pageContainer.Colorise = widgetButtonColor;
            }
        }

        /// <summary>
        /// Creates the arrow at the page centre, the same point the flashing animation starts from.
        /// Calling it twice adds a second arrow and updates only the newest.
        /// </summary>
        public void addUpArrow()
        {
            upArrow = new CircleIconOverlay();
            upArrow.Icon = GFXLibrary.TouchArrowUp;
            upArrow.Position = new Point((this.Width / 2) - (upArrow.Width / 2), (this.Height / 2) - (upArrow.Height / 2));
            this.addControl(upArrow);
        }
    }

    /// <summary>
    /// Semi-transparent black circle of minimum button size with an optional centred icon on top.
    /// </summary>
    public class CircleIconOverlay : CSDImage
    {
        #region members
        private CSDImage icon = new CSDImage();
        #endregion members

        /// <summary>
        /// The icon child is added empty; it gets its image and size only when Icon is set.
        /// </summary>
        public CircleIconOverlay()
        {
            Image = GFXLibrary.TouchResourceCircle;
            Size = InterfaceMgr.minButtonSize;
            Colorise = System.Drawing.Color.Black;
            Alpha = 0.5f;
            addControl(icon);
        }

        /// <summary>
        /// Setting the icon also resizes it to the standard icon size and re-centres it using the
        /// circle's current size.
        /// </summary>
        public UnityImage Icon
        {
            get { return icon.Image; }
            set
            {
                icon.Image = value;
                icon.Size = InterfaceMgr.IconSize;
                icon.Position = new Point((Width / 2) - (icon.Width / 2), (Height / 2) - (icon.Height / 2));
            }
        }

        /// <summary>
        /// Dims the circle and its icon to show a disabled state. Nothing in this class restores
        /// the previous alpha.
        /// </summary>
        public void disable()
        {
            Alpha = 0.25f;
            icon.Alpha = 0.5f;
        }
    }



}
