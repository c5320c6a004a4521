/*
 * Builds a touch overlay that shows a selected own village's name and description and, for players
 * with more than one village, lets them pick another with a track bar and arrow buttons. The mount
 * image parents the name label, which in turn parents the description and the track bar, so easing
 * the mount slides all of them together. The State property drives the flow: tapping the name
 * switches between VILLAGE_LIST_DOWN and VILLAGE_LIST_UP. The raised state shows the track bar and
 * previews names while dragging. Releasing the bar or tapping the name again lowers the list,
 * selects the chosen village and starts its download. State changes and text updates end in
 * updateVillagePips, which rebuilds the track bar whenever the village count changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using UnityEngine;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class SelectedVillageOverlay : CSDControl
    {
        /// <summary>
        /// Starts as SHOWING_INFO, the enum's first value; only the State setter changes it.
        /// </summary>
        private OverlayState state;
        /// <summary>
        /// Village count at the last track bar rebuild. Starting at 0 means the first
        /// updateVillagePips call that sees at least one village builds the bar.
        /// </summary>
        private int lastPipCount;
        private CSDLabel villageName = new CSDLabel();
        private CSDLabel description = CSDLabel.BodyText();
        private NotificationPip[] villagePips = new NotificationPip[0];
        private CSDImage mount = new CSDImage();
        private CSDTrackBar trackBar = new CSDTrackBar();
        private CSDImage gradient = new CSDImage();
        private CSDButton leftButton = new CSDButton();
        private CSDButton rightButton = new CSDButton();
        /// <summary>
        /// Never added as a child; only its Width is read, to nudge the name right in updateText.
        /// </summary>
        private CSDImage upArrow = new CSDImage();
        /// <summary>
        /// Background drawn behind the name label; updateVillagePips decides its visibility.
        /// </summary>
        private TouchHorzExtendingPanel villageNameBtn = new TouchHorzExtendingPanel(true);
        /// <summary>
        /// VILLAGE_LIST_UP raises the mount and shows the track bar. VILLAGE_LIST_DOWN keeps the
        /// mount lowered with the bar hidden. SHOWING_INFO snaps the mount down without easing.
        /// </summary>
        public enum OverlayState
        {
            SHOWING_INFO,
            VILLAGE_LIST_UP,
            VILLAGE_LIST_DOWN
        }
        public SelectedVillageOverlay()
        {
            this.Size = new Size(300 * InterfaceMgr.UIScale, 200 * InterfaceMgr.UIScale);

            //Gradient
            this.gradient.Image = (UnityImage)GFXLibrary.TouchGradientBottom;
            // Spans the full screen width and is centred on the overlay, so its X goes negative on
            // wide screens; e.g. a 300-wide overlay on a 1000-wide screen gives X = 150 - 500 =
            // -350.
            this.gradient.Size = new Size(UnityEngine.Screen.width, 200 * InterfaceMgr.UIScale);
            this.gradient.Position = new Point(this.Width / 2 - this.gradient.Width / 2, 0);
            this.gradient.Alpha = 0.4f;
            this.addControl(gradient);

            //Mount
            this.mount.Image = null;
            this.mount.Size = new Size(InterfaceMgr.minButtonSize.Width * 5, 200 * InterfaceMgr.UIScale);
            this.addControl(mount);
            // y of one minimum button height, the same lowered position that SetPositionDown uses.
            this.mount.centerHorizontally(InterfaceMgr.minButtonSize.Height);

            //village name
            villageNameBtn.Width = InterfaceMgr.minButtonSize.Width * 5;
            villageNameBtn.Alpha = 0.7f;
            this.mount.addControl(villageNameBtn);
            // updateText recomputes this width and position from the final name label once a name
            // is set.
            villageNameBtn.Width = this.villageName.Width + InterfaceMgr.minButtonSize.Width;
            this.villageNameBtn.Position = new Point(this.villageName.X - InterfaceMgr.minButtonSize.Width / 2, this.villageName.Y - InterfaceMgr.border);
            this.villageNameBtn.resize();

            this.villageName = CSDLabel.HeaderText();
            this.villageName.Color = ARGBColors.White;
            this.villageName.Size = new Size(UnityEngine.Screen.width, InterfaceMgr.minButtonSize.Width);
            // Measures the header font's line height with a one-character string, keeps that
            // height, then clears the text.
            this.villageName.Text = "X";

            this.villageName.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            this.villageName.Height = this.villageName.TextSize.Height;
            this.villageName.Text = string.Empty;
            this.mount.addControl(villageName);
            // Leaves room for one minimum button height and two paddings between the name's bottom
            // and the mount's bottom.
            this.villageName.centerHorizontally(mount.Height - InterfaceMgr.minButtonSize.Height - InterfaceMgr.padding - InterfaceMgr.padding - villageName.Height);
            // Tapping the name toggles the village list; see switchToTrackBar.
            this.villageName.setClickDelegate(new CSD_ClickDelegate(this.switchToTrackBar));

            //Description
            this.description.Color = ARGBColors.White;
            this.description.Alignment = CSD_Text_Alignment.TOP_CENTER;
            this.description.Size = new Size(gradient.Width, 100);
            this.description.Height = this.description.TextSize.Height;
            this.description.Text = CommonTypes.SK.Text("OtherVillagePanel_Your_Village", "Your Village");
            this.villageName.addControl(this.description);
            // Placed directly under the name, at the name label's height.
            this.description.centerHorizontally(villageName.Height);

            // trackbar
            this.trackBar.Width = this.gradient.Width - InterfaceMgr.minButtonSize.Width * 6;
            this.trackBar.Create((int)this.trackBar.Width, InterfaceMgr.minButtonSize.Height);
            this.trackBar.SetTabColor(AssetLoader.styleManager.LightTextColor());
            this.villageName.addControl(this.trackBar);
            // updateText reapplies this same offset after every text change.
            this.trackBar.centerHorizontally(InterfaceMgr.minButtonSize.Height - InterfaceMgr.border + (1 * InterfaceMgr.UIScale));

            // trackbar buttons
            this.leftButton.ImageNorm = GFXLibrary.TouchArrowLeft;
            this.leftButton.Size = InterfaceMgr.IconSize;
            this.leftButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            // The arrows are children of the track bar, so they show and hide with it.
            this.trackBar.addControl(this.leftButton);
            this.leftButton.setClickDelegate(new CSD_ClickDelegate(this.btnVillageLeft_Click));

            this.rightButton.ImageNorm = GFXLibrary.TouchArrowRight;
            this.rightButton.Size = InterfaceMgr.IconSize;
            this.rightButton.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            this.trackBar.addControl(this.rightButton);
            this.rightButton.setClickDelegate(new CSD_ClickDelegate(this.btnVillagesRight_Click));
        }

        public OverlayState State
        {
            get { return state; }
            set
            {
                // Assigning the current state does nothing, not even a pip update.
                if (value != state)
                {
                    // Lowering: snaps the mount to the raised position, then eases it down by one
                    // minimum button height plus a border with a 0.5-second cubic ease-out.
                    if (state == OverlayState.VILLAGE_LIST_UP && value == OverlayState.VILLAGE_LIST_DOWN)
                    {
                        SetPositionUp();
                        EaseMoveBy ease = new EaseMoveBy(EaseController.EaseEquation.CUBIC, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.5f,
                            new Point(0, +InterfaceMgr.minButtonSize.Height + InterfaceMgr.border));

                        mount.SetEasingController(ease);
                        this.trackBar.Visible = false;

                        // Always true in this branch, so lowering the list commits the track bar's
                        // village.
                        if (value == OverlayState.VILLAGE_LIST_DOWN)
                            this.SelectAndDownloadTrackBarVillage();
                    }
                    else if (state == OverlayState.VILLAGE_LIST_DOWN && value == OverlayState.VILLAGE_LIST_UP)
                    {
                        // Raising: snaps the mount to the lowered position, then eases it up by
                        // the same distance and shows the bar.
                        SetPositionDown();
                        EaseMoveBy ease = new EaseMoveBy(EaseController.EaseEquation.CUBIC, EaseController.EaseDirection.OUT, EaseController.EaseLoop.NONE, 0.5f,
                            new Point(0, -(InterfaceMgr.minButtonSize.Height + InterfaceMgr.border)));

                        mount.SetEasingController(ease);
                        this.trackBar.Visible = true;
                    }

                    // From either list state, SHOWING_INFO snaps the mount down without easing.
                    // Transitions such as SHOWING_INFO to a list state only store the new value.
                    if (value == OverlayState.SHOWING_INFO)
                    {
                        SetPositionDown();
                        this.trackBar.Visible = false;
                    }

                    // Stored before updateVillagePips, which reads state to decide whether the
                    // name background shows.
                    state = value;
                    this.updateVillagePips();
                }
            }
        }

        private void updateText(string name, string desc)
        {
            // Widened to the gradient width so TextSize is measured with room for the whole name,
            // then shrunk to that width so centring uses the text's real width.
            this.villageName.Width = this.gradient.Width;
            this.villageName.Text = name;
            this.villageName.Width = this.villageName.TextSize.Width;
            this.villageName.centerHorizontally(this.villageName.Y);
            // Shifts the name right by half the up-arrow width.
            this.villageName.X += this.upArrow.Width / 2;
            // Background is the name width plus one minimum button and starts half a button left
            // of the name, leaving half a button on each side. E.g. a 120-pixel name with 40-pixel
            // buttons gives a 160-pixel background at name.X - 20.
            this.villageNameBtn.Width = this.villageName.Width + InterfaceMgr.minButtonSize.Width;
            this.villageNameBtn.resize();
            this.villageNameBtn.Position = new Point(this.villageName.X - InterfaceMgr.minButtonSize.Width / 2, this.villageName.Y - InterfaceMgr.border);

            this.description.Width = this.gradient.Width;
            this.description.Text = desc;
            this.description.Width = this.description.TextSize.Width;
            // The description and track bar are children of the name label, whose width just
            // changed, so both are recentred.
            this.description.centerHorizontally(this.villageName.Height);
            this.trackBar.centerHorizontally(InterfaceMgr.minButtonSize.Height - InterfaceMgr.border + (1 * InterfaceMgr.UIScale));
            this.updateVillagePips();
        }

        public void ResetName(string name, string desc)
        {
            this.updateText(name, desc);
        }

        public void SetPositionDown()
        {
            this.mount.centerHorizontally(InterfaceMgr.minButtonSize.Height);
        }
        private void SetPositionUp()
        {
            // Raised position: above the lowered position by one minimum button height plus two
            // borders.
            this.mount.centerHorizontally(-InterfaceMgr.border * 2);
        }

        /// <summary>
        /// Uses the track bar value as an index into the user's village ID list, so it relies on
        /// Max being count - 1 as set in updateVillagePips. It then selects the village, shows its
        /// name with a "..." description and starts the download.
        /// </summary>
        private void SelectAndDownloadTrackBarVillage()
        {
            List<int> villages = GameEngine.Instance.World.getUserVillageIDList();
            int village = villages[this.trackBar.Value];

            InterfaceMgr.Instance.selectUserVillage(village, false);

            this.showVillageNameAndLoading(village);
            GameEngine.Instance.downloadCurrentVillage();
        }

        /// <summary>
        /// Does nothing with fewer than two villages or in SHOWING_INFO. From VILLAGE_LIST_UP it
        /// commits the bar's village and then lowers the list, and the setter's lowering branch
        /// also calls SelectAndDownloadTrackBarVillage.
        /// </summary>
        private void switchToTrackBar()
        {
            List<int> villages = GameEngine.Instance.World.getUserVillageIDList();
            if (villages.Count > 1)
            {
                if (this.State == OverlayState.VILLAGE_LIST_DOWN)
                    this.State = OverlayState.VILLAGE_LIST_UP;
                else if (this.State == OverlayState.VILLAGE_LIST_UP)
                {
                    this.SelectAndDownloadTrackBarVillage();
                    this.State = OverlayState.VILLAGE_LIST_DOWN;
                }
            }
        }

        /// <summary>
        /// A point inside the name label always counts. Below the label's top edge, a point counts
        /// while the list is raised or the name is easing, and otherwise only within the name's
        /// horizontal span. Points above the label never count.
        /// </summary>
        public bool isMouseOver(Point mousePos)
        {
            if (this.villageName.DrawRectangle.Contains(mousePos))
                return true;
            if (mousePos.Y > this.villageName.DrawRectangle.Top)
            {
                if (this.State == OverlayState.VILLAGE_LIST_UP)
                    return true;

                if (this.villageName.IsEasing())
                    return true;
                if (mousePos.X > this.villageName.DrawRectangle.Left)
                {
                    if (mousePos.X < this.villageName.DrawRectangle.Right)
                        return true;
                }
            }
            return false;
        }

        #region Town Left/Right - arrows

        private void btnVillageLeft_Click()
        {
            // Moves one step left, previews, commits, then refreshes the text; this handler has no
            // clamp of its own.
            this.trackBar.Value--;
            this.onTrackBarMoved();
            this.SelectAndDownloadTrackBarVillage();
            // Replaces the "..." placeholder written by SelectAndDownloadTrackBarVillage with the
            // selected village's real name and description.
            this.updateVillageNameAndDescription(InterfaceMgr.Instance.OwnSelectedVillage);
        }
        private void btnVillagesRight_Click()
        {
            this.trackBar.Value++;
            // E.g. with three villages Max is 2, so a value of 3 is set back to 2 before it is
            // used as a list index.
            if (this.trackBar.Value > this.trackBar.Max) //TrackBars can't be set past their limits
                this.trackBar.Value = this.trackBar.Max;
            this.onTrackBarMoved();
            this.SelectAndDownloadTrackBarVillage();
            this.updateVillageNameAndDescription(InterfaceMgr.Instance.OwnSelectedVillage);
        }

        #endregion

        public void updateVillagePips()
        {
            List<int> villages = GameEngine.Instance.World.getUserVillageIDList();
            // The name background shows only with more than one village, a selected village that
            // is not a capital, and a list state.
            this.villageNameBtn.Visible = villages.Count > 1 && !InterfaceMgr.Instance.isSelectedVillageACapital() && this.state != OverlayState.SHOWING_INFO;
            bool screenOK = false;

            // The bar is rebuilt only when the village count differs from the last build, so
            // moving between states keeps the current bar.
            if (villages.Count != this.lastPipCount)
            {
                this.lastPipCount = villages.Count;

                int width = (Math.Min(this.gradient.Width - InterfaceMgr.minButtonSize.Width * 6, this.lastPipCount * InterfaceMgr.minButtonSize.Width));
                // One minimum button per village, capped at six minimum buttons less than the
                // gradient; e.g. 3 villages, 40-pixel buttons and an 800-wide gradient give
                // min(560, 120) = 120.
                this.trackBar.Width = Math.Min(this.gradient.Width - InterfaceMgr.minButtonSize.Width * 6, this.lastPipCount * InterfaceMgr.minButtonSize.Width);
                this.trackBar.Create(this.trackBar.Width, InterfaceMgr.minButtonSize.Height);
                this.trackBar.SetTabColor(AssetLoader.styleManager.LightTextColor());
                this.trackBar.SetTrackColor(AssetLoader.styleManager.LightTextColor());
                this.trackBar.addSteps(this.lastPipCount);

                // Max of count - 1 keeps every bar value a valid index into the village list. The
                // loop below points the bar at the selected village; if that village is not in the
                // list, the value stays as it was.
                this.trackBar.Max = this.lastPipCount - 1;
                this.trackBar.Min = 0;

                // Calculate which index is needed to highlight and set it
                for (int i = 0; i < villages.Count; i++)
                {
                    if (InterfaceMgr.Instance.OwnSelectedVillage == villages[i])
                    {
                        this.trackBar.Value = i;
                    }
                }

                this.trackBar.StepValue = 1;

                // Re-bound on every rebuild: dragging previews names, releasing commits.
                this.trackBar.setValueChangeDelegate(new CSD_ValueChangedDelegate(this.onTrackBarMoved));
                this.trackBar.setOnReleaseDelegate(new CSD_ValueChangedDelegate(this.OnRelease));

                // Puts the left arrow at x = border minus its own width and the right arrow at the
                // track width minus border.
                this.leftButton.centerVertically(InterfaceMgr.border - leftButton.Width);
                this.rightButton.centerVertically(trackBar.Width - InterfaceMgr.border);
            }
            // if the panel is showing up activity text
            // or if the only thing we have to display is our amount of villages
            // We will not display the pips but instead the text
            if (screenOK == false || villages.Count <= 1)
            {
                this.description.Visible = true;
                foreach (NotificationPip current in this.villagePips)
                {
                    current.Visible = false;
                }
            }
            else
            {
                this.description.Visible = false;
                if (villages == null || villages.Count == 0)
                {
                    this.description.Visible = true;
                    foreach (NotificationPip current2 in this.villagePips)
                    {
                        current2.Visible = false;
                    }
                }
                else
                {
                    if (villages.Count != this.villagePips.Length)
                    {
                        int num = villages.Count * 20 * InterfaceMgr.UIScale; // pip is 20 pixels and a space between them
                        num += InterfaceMgr.border * (villages.Count - 1); // border between pips
                        if (this.villagePips != null)
                        {
                            NotificationPip[] array = this.villagePips;
                            for (int i = 0; i < array.Length; i++)
                            {
                                NotificationPip notificationPip = array[i];
                                notificationPip.clearControls();
                                this.gradient.removeControl(notificationPip);
                            }
                        }

                        this.villagePips = new NotificationPip[villages.Count];
                        int num2 = 0;
                        foreach (int current3 in villages)
                        {
                            this.villagePips[num2] = new NotificationPip();
                            this.villagePips[num2].Position = new Point(this.gradient.Width / 2 - num / 2 + 20 * InterfaceMgr.UIScale * num2 + InterfaceMgr.border * num2, villageName.Rectangle.Bottom);
                            this.gradient.addControl(this.villagePips[num2]);
                            num2++;
                        }
                    }
                    int num3 = 0;
                    foreach (int current4 in villages)
                    {
                        this.villagePips[num3].Visible = true;
                        this.villagePips[num3].Enabled = (current4 == InterfaceMgr.Instance.OwnSelectedVillage);
                        num3++;
                    }
                }
            }
        }

        private void OnRelease()
        {
            // Acts only while the list is raised. Setting the state lowers the list and commits
            // the village; this method then selects it again and centres the camera on it.
            if (this.State == OverlayState.VILLAGE_LIST_UP)
            {
                this.State = OverlayState.VILLAGE_LIST_DOWN;
                this.SelectAndDownloadTrackBarVillage();

                InterfaceMgr.Instance.centerOnVillage();
            }
        }

        private void onTrackBarMoved()
        {
            // Only previews while raised: the name shows with "..." but nothing is selected or
            // downloaded until release or an arrow tap.
            if (this.State == OverlayState.VILLAGE_LIST_UP)
            {
                List<int> villages = GameEngine.Instance.World.getUserVillageIDList();
                int village = villages[this.trackBar.Value];
                this.showVillageNameAndLoading(village);
            }
        }

        public void updateVillageNameAndDescription(int villageID)
        {
            // The name comes from getVillageNameOrType, which is named to fall back to the village
            // type.
            string name = GameEngine.Instance.World.getVillageNameOrType(villageID);
            string desc = GameEngine.Instance.World.getVillageDescription(villageID);
            this.updateText(name, desc);
        }

        public void showVillageNameAndLoading(int villageID)
        {
            string name = GameEngine.Instance.World.getVillageNameOrType(villageID);
            // Placeholder description until updateVillageNameAndDescription replaces it.
            string desc = "...";
            this.updateText(name, desc);
        }
    }
}
