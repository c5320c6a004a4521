/*
 * Builds one message entry for a mail list: a light body label made in the constructor, an
 * optional "From" header above it, and attachment chips below it. SetText places the header and
 * body, sizes the item to the text, and records the time elapsed since sending. Addtarget then
 * places chips from left to right under the body, wrapping to a new row, and grows the item's
 * height. Call SetText before Addtarget, because chips are placed from the body label's bottom
 * edge and the last chip sets the final Height.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class MailMessage : VerticalListItem
    {
        CSDLabel sentTime;
        CSDLabel fromLabel;
        /// <summary>
        /// Chips in the order they were added; the last one is the anchor for placing the next
        /// chip.
        /// </summary>
        List<AttachmentChip> targetButtons = new List<AttachmentChip>();

        public MailMessage()
        {
            Text = CSDLabel.LabelText();
            Text.Color = AssetLoader.styleManager.LightTextColor();
            addControl(Text);
        }

        public void SetText(String body, String from, bool sentByUser, DateTime sentTime) 
        {
            // A message sent by the user gets no header, so the body starts at the top padding.
            // fromLabel is still built but never added.
            if (sentByUser)
            {
                Text.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            }
            
            fromLabel = CSDLabel.LabelText();
            fromLabel.Color = AssetLoader.styleManager.LightTextColor();
            fromLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            fromLabel.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            // Uses Width, so the item's width must be set before SetText runs.
            fromLabel.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, 50*InterfaceMgr.UIScale);
            fromLabel.Text = SK.Text("MailScreen_From", "From") + ": " + from;
            // Shrinks the header to its measured text height so the body can sit just one border
            // below it.
            fromLabel.Height = fromLabel.TextSize.Height;
            if (!sentByUser)
            {
                addControl(fromLabel);
                Text.Position = new Point(InterfaceMgr.padding, fromLabel.Rectangle.Bottom + InterfaceMgr.border);
            }
            
            Text.Text = body;
            Text.Height = Text.TextSize.Height;
            // The item ends one padding below the body text; Addtarget may replace this height
            // later.
            Height =Text.Rectangle.Bottom +InterfaceMgr.padding;


            if (sentByUser)
            {
                toggle();
            }

            // Elapsed time is measured against the game server's clock, not the device clock.
            TimeSpan timeElapsed =VillageMap.getCurrentServerTime()-sentTime;
            addTimeElapsed(timeElapsed);
        }

        public void Addtarget(MailLink target)
        {
            
            AttachmentChip target1Button = new AttachmentChip(target);
            target1Button.setText(target.objectName);
            target1Button.Data =target.objectID;
            target1Button.link = target;
            // The first chip sits at the left padding, one border below the body text.
            target1Button.Position = new Point(InterfaceMgr.padding, Text.Rectangle.Bottom + InterfaceMgr.border);
            
            // Each later chip goes right of the previous one on the same row. If Width is 300,
            // border is 5, the last chip ends at 200 and the new chip is 120 wide, then X is 205
            // and the right edge is 325. Since 330 > 300, the chip wraps to X = padding, one
            // border below the last chip.
            if (targetButtons.Count>0)
            {
                AttachmentChip lastButton = targetButtons[targetButtons.Count - 1];
                target1Button.X = lastButton.Rectangle.Right + InterfaceMgr.border;
                target1Button.Y = lastButton.Y;
                if (target1Button.Rectangle.Right + InterfaceMgr.border > Width)
                {
                    target1Button.X = InterfaceMgr.padding;
                    target1Button.Y = lastButton.Rectangle.Bottom + InterfaceMgr.border;
                }
            }

            addControl(target1Button);
            targetButtons.Add(target1Button);
            // Height follows the newest chip, which is always the lowest one because chips only
            // move right or down.
            Height = target1Button.Rectangle.Bottom + InterfaceMgr.padding;
        }
    }
}
