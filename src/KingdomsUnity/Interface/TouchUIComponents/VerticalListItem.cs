/*
 * Builds one row of a touch vertical list as a self-drawn control: a rounded background panel, a
 * text label, an optional icon, a notification pip, an elapsed-time label and a strip of buttons
 * along the bottom. The Size setter drives the layout. Every change to Width, Height or Size
 * passes through it, and it resizes the background, rewidens the label, re-centres the icon and
 * keeps the button mount 55 scaled units above the bottom edge. addTimeElapsed grows the row to
 * fit its label. toggle swaps the light and dark style colours between background and foreground
 * to mark selection. Buttons are laid out right to left, each new one placed left of those already
 * added.
 */
using System;
using System.Collections.Generic;
using AssetLoading;

using System.Drawing;

using UnityEngine;

using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public class VerticalListItem : CSDControl
    {
        /// <summary>
        /// Background panel that is kept the same size as the row; SetColor and GetColor act on it
        /// rather than on the row itself.
        /// </summary>
        private CSDExtendingPanel bgd = new CSDExtendingPanel();

        /// <summary>
        /// Single icon slot shared by AddIcon and AddTopRightIcon; calling either one removes any
        /// icon already shown before adding the new one.
        /// </summary>
        private CSDImage iconImage;

        /// <summary>
        /// Created on the first AddPip call and reused afterwards, so RemovePip followed by AddPip
        /// re-adds the same image object.
        /// </summary>
        private CSDImage pip;
        /// <summary>
        /// Set by addTimeElapsed; toggle recolours it only when it exists.
        /// </summary>
        private CSDLabel timeStamp;

        /// <summary>
        /// Read by toggle() to decide which way to flip; assigning it directly does not recolour
        /// the row.
        /// </summary>
        public bool selected = false;
        /// <summary>
        /// Parent for the buttons from AddButton and AddButtonAlt; button positions are relative to
        /// it, so moving the mount moves every button at once.
        /// </summary>
        private CSDControl buttonMount = new CSDControl();

        public override System.Drawing.Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                bgd.Size = value;
                // The rounded shape is rebuilt after each resize so the corners match the new
                // width and height.
                bgd.CreateRounded();
                // The label starts at x = padding * 2, so subtracting padding * 4 leaves the same
                // margin on the right.
                Text.Width = value.Width - InterfaceMgr.padding * 4;
                if (iconImage != null)
                {
                    // Any icon is re-centred vertically on resize, including one placed at the top
                    // by AddTopRightIcon.
                    iconImage.Position = new System.Drawing.Point(iconImage.X, Height / 2 - iconImage.Height / 2);
                }

                // Removing and re-adding the mount puts it after controls added since
                // construction, such as the icon, pip or time label.
                removeControl(buttonMount);
                addControl(buttonMount);
                // For example, at UIScale 2 and Height 300 the mount sits at y = 300 - 110 = 190.
                buttonMount.Y = Height - 55 * InterfaceMgr.UIScale;
            }
        }

        /// <summary>
        /// Routes through Size so a width change runs the full relayout in the Size setter.
        /// </summary>
        public int Width
        {
            get
            {
                return Size.Width;
            }
            set
            {
                Size = new System.Drawing.Size(value, Size.Height);
            }
        }

        /// <summary>
        /// Routes through Size like Width; addTimeElapsed grows the row through this setter.
        /// </summary>
        public int Height
        {
            get
            {
                return Size.Height;
            }
            set
            {
                Size = new System.Drawing.Size(Size.Width, value);
            }
        }

        public CSDLabel Text = new CSDLabel();

        /// <summary>
        /// Buttons in the order they were added; the add methods walk this list to find the next
        /// free x.
        /// </summary>
        List<CSDButton> buttons = new List<CSDButton>();

        public bool hasButtons()
        {
            return buttons.Count > 0;
        }

        public VerticalListItem()
            : base()
        {
            // The background is added first, before the label and mount.
            bgd.CreateRounded();
            bgd.SetColor(AssetLoader.styleManager.DarkTextColor());
            addControl(bgd);

            // The initialised CSDLabel is replaced here by the styled label from
            // CSDLabel.LabelText.
            Text = CSDLabel.LabelText();
            Text.Color = AssetLoader.styleManager.LightTextColor();
            Text.Text = "???";
            Text.Alignment = CSD_Text_Alignment.TOP_LEFT;
            Text.Position = new System.Drawing.Point(InterfaceMgr.padding * 2, InterfaceMgr.padding * 2);
            Text.Height = InterfaceMgr.IconSize.Height;
            addControl(Text);

            // Width and Height are still whatever the base control starts with here; the next Size
            // assignment recomputes the mount position.
            buttonMount.Width = Width;
            buttonMount.Y = Height - 55 * InterfaceMgr.UIScale;
            addControl(buttonMount);
        }

        /// <summary>
        /// Colour applies to the background only; label and icon colours change through toggle.
        /// </summary>
        public override void SetColor(System.Drawing.Color c)
        {
            bgd.SetColor(c);
        }

        public override System.Drawing.Color GetColor()
        {
            return bgd.GetColor();
        }

        /// <summary>
        /// With right set, the icon goes to the right edge, centred vertically, and the label keeps
        /// its place. Otherwise the icon sits at the left and the label moves right of it. For
        /// example, with padding 10, border 5 and a 40-wide icon on a 400-wide row, the icon is at
        /// x 10, the label starts at x 55 and is 400 - 55 - 10 = 335 wide.
        /// </summary>
        public void AddIcon(BaseImage icon, bool right)
        {
            if (iconImage != null)
            {
                removeControl(iconImage);
            }
            iconImage = new CSDImage();
            iconImage.Image = (UnityImage)icon;
            iconImage.Size = InterfaceMgr.IconSize;
            iconImage.Colorise = AssetLoader.styleManager.LightTextColor();
            if (right)
            {
                iconImage.Position = new System.Drawing.Point(Width - InterfaceMgr.padding - iconImage.Width - InterfaceMgr.border, Height / 2 - iconImage.Height / 2);
                Text.Alignment = CSD_Text_Alignment.TOP_LEFT;
            }
            else
            {
                iconImage.Position = new System.Drawing.Point(InterfaceMgr.padding, Height / 2 - iconImage.Height / 2);
                Text.Position = new System.Drawing.Point(iconImage.Rectangle.Right + InterfaceMgr.border, Text.Position.Y);
                Text.Size = new System.Drawing.Size(Width - Text.X - InterfaceMgr.padding, Height - InterfaceMgr.padding - InterfaceMgr.padding);
                Text.Alignment = CSD_Text_Alignment.TOP_LEFT;
            }
            addControl(iconImage);
        }

        /// <summary>
        /// Places a 25-by-25 scaled image in the top-right corner, inset by padding; removing it
        /// first prevents it from being added twice.
        /// </summary>
        public void AddPip()
        {
            if (pip == null)
                pip = new CSDImage();
            else
                removeControl(pip);
            pip.Image = (UnityImage)GFXLibrary.NotificationPip;
            pip.Size = new System.Drawing.Size(25 * InterfaceMgr.UIScale, 25 * InterfaceMgr.UIScale);
            pip.Position = new System.Drawing.Point(Width - InterfaceMgr.padding - pip.Width, InterfaceMgr.padding);
            addControl(pip);
        }

        public void RemovePip()
        {
            removeControl(pip);
        }

        /// <summary>
        /// Uses the same slot as AddIcon but pins the icon to the top-right rather than centring
        /// it, and leaves the label where it is.
        /// </summary>
        public void AddTopRightIcon(BaseImage icon)
        {
            if (iconImage != null)
            {
                removeControl(iconImage);
            }
            iconImage = new CSDImage();
            iconImage.Image = (UnityImage)icon;
            iconImage.Size = InterfaceMgr.IconSize;
            iconImage.Colorise = AssetLoader.styleManager.LightTextColor();
            iconImage.Position = new System.Drawing.Point(Width - InterfaceMgr.padding - iconImage.Width - InterfaceMgr.border, InterfaceMgr.padding);
            addControl(iconImage);
        }

        /// <summary>
        /// Replaces any earlier time label, places the new one at the current bottom edge and then
        /// grows Height by its height plus padding. Through the Size setter, that pushes the button
        /// mount down below it.
        /// </summary>
        public void addTimeElapsed(TimeSpan deltaTime)
        {
            if (timeStamp != null)
            {
                removeControl(timeStamp);
            }
            timeStamp = CSDLabel.BodyText();
            timeStamp.Alignment = CSD_Text_Alignment.BOTTOM_LEFT;
            timeStamp.Size = new System.Drawing.Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.IconSize.Height);
            timeStamp.Text = getShortTimeString(deltaTime);
            // The label is sized to the measured size of its text, so the height added to the row
            // is the text's own height.
            timeStamp.Size = timeStamp.TextSize;
            timeStamp.Position = new System.Drawing.Point(InterfaceMgr.padding, Height);
            Height += timeStamp.Height + InterfaceMgr.padding;
            timeStamp.Color = AssetLoader.styleManager.LightTextColor();
            addControl(timeStamp);
        }

        /// <summary>
        /// Chooses the largest unit that keeps the value at one or more, truncates it to a whole
        /// number and picks the singular text only for exactly 1. For example, 90 minutes fails the
        /// minutes and hours tests, passes the day test and gives 1 hour. A span of 0.4 seconds
        /// truncates to 0 and is raised to 1.
        /// </summary>
        private string getShortTimeString(TimeSpan deltaTime)
        {
            int acc = 0;
            if (deltaTime.TotalMinutes < 1)
            {
                acc = (int)deltaTime.TotalSeconds;
                // A zero or negative span never shows as 0; it is reported as 1 of the unit.
                if (acc <= 0) acc = 1;
                if (acc != 1)
                    return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Seconds_Ago", "seconds ago");
                else
                    return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Second_Ago", "second ago");
            }
            if (deltaTime.TotalHours < 1)
            {
                acc = (int)deltaTime.TotalMinutes;
                if (acc <= 0) acc = 1;
                if (acc != 1)
                    return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Minutes_Ago", "minutes ago");
                else
                    return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Minute_Ago", "minute ago");
            }
            if (deltaTime.TotalDays < 1)
            {
                acc = (int)deltaTime.TotalHours;
                if (acc <= 0) acc = 1;
                if (acc != 1)
                    return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Hours_Ago", "hours ago");
                else
                    return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Hour_Ago", "hour ago");
            }

            acc = (int)deltaTime.TotalDays;
            if (acc <= 0) acc = 1;
            if (acc != 1)
                return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Days_Ago", "days ago");
            else
                return acc.ToString() + " " + CommonTypes.SK.Text("ParishWallPanel_X_Day_Ago", "day ago");
        }

        public void toggle()
        {
            toggle(!selected);
        }

        /// <summary>
        /// Selected rows use a light background with dark text and icon; unselected rows use the
        /// reverse.
        /// </summary>
        public void toggle(bool setEnabled)
        {
            selected = setEnabled;
            // Size is saved and reassigned at the end so the Size setter reruns: it rebuilds the
            // rounded background and re-adds the button mount.
            Size s = Size;
            if (selected)
            {
                bgd.SetColor(AssetLoader.styleManager.LightTextColor());
                if (iconImage != null)
                    iconImage.Colorise = AssetLoader.styleManager.DarkTextColor();
                Text.Color = AssetLoader.styleManager.DarkTextColor();
                if (timeStamp != null) timeStamp.Color = AssetLoader.styleManager.DarkTextColor();
            }
            else
            {
                bgd.SetColor(AssetLoader.styleManager.DarkTextColor());
                if (iconImage != null)
                    iconImage.Colorise = AssetLoader.styleManager.LightTextColor();
                Text.Color = AssetLoader.styleManager.LightTextColor();
                if (timeStamp != null) timeStamp.Color = AssetLoader.styleManager.LightTextColor();
            }
            Size = s;
        }

        /// <summary>
        /// The new button's x is the right margin (two paddings) minus its own width, minus each
        /// existing button's width plus one padding. For example, on a 400-wide row with padding 10
        /// and existing buttons 80 and 90 wide, a 100-wide button lands at x = 280 - 90 - 100 = 90,
        /// leaving a 10 gap before the second button at 200.
        /// </summary>
        public CSDButton AddButton(Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onConfirm, string confirmButtonLabel)
        {
            CSDButton btn = CSDButton.StandardButton(confirmButtonLabel);
            int x = Width - btn.Width - InterfaceMgr.padding - InterfaceMgr.padding;
            foreach (CSDButton button in buttons)
            {
                x = x - button.Width - InterfaceMgr.padding;
            }
            // y is 0 inside the mount, so vertical placement comes only from the mount's own Y.
            btn.Position = new System.Drawing.Point(x, 0);
            btn.setClickDelegate(onConfirm);
            btn.sTag = "ios_btnup";
            buttonMount.addControl(btn);
            buttons.Add(btn);

            return btn;
        }

        /// <summary>
        /// Same layout as AddButton but tinted with the normal button colour; both methods share
        /// the buttons list, so mixed calls still line up right to left.
        /// </summary>
        public CSDButton AddButtonAlt(Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate onConfirm, string confirmButtonLabel)
        {
            CSDButton btn = CSDButton.StandardButton(confirmButtonLabel);
            btn.tint = AssetLoader.styleManager.ButtonNormalColor();
            int x = Width - btn.Width - InterfaceMgr.padding - InterfaceMgr.padding;
            foreach (CSDButton button in buttons)
            {
                x = x - button.Width - InterfaceMgr.padding;
            }
            btn.Position = new System.Drawing.Point(x, 0);
            btn.setClickDelegate(onConfirm);
            btn.sTag = "ios_btnup";
            buttonMount.addControl(btn);
            buttons.Add(btn);

            return btn;
        }

    }
}
