using System;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Popup content for choosing the interface scale: the scale in per cent between a smaller and
    /// a larger button. A step is previewed at once on the next update (the interface is rebuilt at
    /// the new scale, which enters the screen state again with a new layout); the stored scale
    /// changes only on confirm.
    /// </summary>
    public class UIScalingPopupLayout : CSDControl
    {
        private const float MIN_SCALE = 0.5f;
        private const float MAX_SCALE = 3f;
        private const float SCALE_STEP = 0.25f;

        /// <summary>
        /// True while the scale shown differs from the stored one, so leaving without confirming
        /// must restore the stored scale.
        /// </summary>
        public bool RevertNeeded;

        private float pendingScale;
        private bool applyPending;

        public void populateLayout()
        {
            float scale = InterfaceMgr.UIScale;
            RevertNeeded = scale != UIScalingFactor.StoredValue;

            CSDLabel label = CSDLabel.ButtonText();
            label.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            label.Text = CommonTypes.SK.Text("TOUCH_X_UIScale", "Interface Scale") + ": " + (int)Math.Round(scale * 100f) + "%";
            label.Size = new Size(InterfaceMgr.minButtonSize.Width * 6, InterfaceMgr.minButtonSize.Height);
            addControl(label);

            CSDButton smaller = CSDButton.StandardButton("-");
            smaller.Position = new Point(0, label.Rectangle.Bottom + InterfaceMgr.padding);
            smaller.setClickDelegate(delegate { changeScale(scale - SCALE_STEP); });
            addControl(smaller);

            CSDButton larger = CSDButton.StandardButton("+");
            larger.Position = new Point(label.Width - larger.Width, smaller.Y);
            larger.setClickDelegate(delegate { changeScale(scale + SCALE_STEP); });
            addControl(larger);

            smaller.Enabled = scale - SCALE_STEP >= MIN_SCALE;
            larger.Enabled = scale + SCALE_STEP <= MAX_SCALE;

            fitContents();
        }

        private void changeScale(float scale)
        {
            pendingScale = Math.Max(MIN_SCALE, Math.Min(MAX_SCALE, scale));
            applyPending = true;
        }

        public void onConfirm()
        {
            UIScalingFactor.StoredValue = InterfaceMgr.UIScale;
            RevertNeeded = false;
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        public void onCancel()
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        public override void unityOverridableUpdate(Point parentLocation)
        {
            if (applyPending)
            {
                applyPending = false;
                InterfaceMgr.UIScale = (UIScalingFactor)pendingScale;
                Program.ChangeResolution();
            }
        }
    }
}
