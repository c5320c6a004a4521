/*
 * A message row that stacks the sender's name, the message text in italics, and the time sent,
 * with the standard icon and action icon hidden. The Size setter keeps the requested width but
 * ignores the requested height. It re-lays the three labels top to bottom and then sets the row
 * height to fit them, so long messages make taller rows. FromPlayer only changes opacity.
 */
using System;
using Kingdoms;
using AssetLoading;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;



namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
    public class MessageItem : SideMenuItem
    {
        CSDLabel sender = CSDLabel.BodyText();
        CSDLabel time = CSDLabel.BodyText();

        public MessageItem(String fromName, String message, DateTime timeSent)
        {
            sender.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Regular);
            sender.SetColor(AssetLoader.styleManager.LightTextColor());
            sender.Width = Width - InterfaceMgr.padding - InterfaceMgr.padding;
            sender.Text = fromName;
            // The name label's height is fixed to its rendered text height, so the message can
            // start directly below it.
            sender.Height = sender.TextSize.Height;
            sender.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            addControl(sender);
            this.Text = message;
            label.Position = new Point(InterfaceMgr.padding, sender.Rectangle.Bottom+InterfaceMgr.border);
            label.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            label.Alignment = CSD_Text_Alignment.TOP_LEFT;
            icon.Visible = false;
            actionIcon.Visible = false;
            time.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.BodyTextSize(), FontStyle.Underline);
            time.SetColor(AssetLoader.styleManager.LightTextColor());
            time.Alignment = CSD_Text_Alignment.TOP_RIGHT;
            // Only the clock time is shown, formatted by the current culture; the date is dropped.
            time.Text = timeSent.ToShortTimeString();
            // The time is right-aligned, and the Size setter later gives it nearly the full row
            // width, so it lines up at the right edge under the message.
            time.Position = new Point(InterfaceMgr.padding, label.Rectangle.Bottom + InterfaceMgr.border);
            addControl(time);
        }

        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = new Size(value.Width, base.Size.Height);
                sender.Width = Width - InterfaceMgr.padding - InterfaceMgr.padding;
                sender.Height = sender.TextSize.Height;
                label.Position = new Point(InterfaceMgr.padding, sender.Rectangle.Bottom + InterfaceMgr.border);
                label.Width = Width - InterfaceMgr.minButtonSize.Width-InterfaceMgr.padding - InterfaceMgr.padding;
                // Message width leaves room for one button on the right; the row height is set
                // after the time label is placed.
                label.Height = label.TextSize.Height + InterfaceMgr.padding + InterfaceMgr.padding;
                // The time label spans the row less padding on both sides and is exactly one text
                // line tall.
                time.Width = Width - InterfaceMgr.padding - InterfaceMgr.padding;
                time.Height = time.TextSize.Height;
                time.Position = new Point(InterfaceMgr.padding, label.Rectangle.Bottom + InterfaceMgr.border);
                // The row's own layout would stretch the message over the row: it keeps its place.
                Rectangle message = label.Rectangle;
                // The final row height is the time label's bottom plus one border.
                base.Size = new Size(Width, time.Rectangle.Bottom+InterfaceMgr.border);
                label.Position = message.Location;
                label.Size = message.Size;

            }
        }

        /// <summary>
        /// This property is write-only. Messages from the player show fully opaque, and all others
        /// are faded to 0.6.
        /// </summary>
        public virtual bool FromPlayer
        {
            set
            {
                if (value)
                {
                    this.Alpha = 1.0f;
                }
                else
                {
                    this.Alpha = 0.6f;
                }
            }
        }
    }
}
