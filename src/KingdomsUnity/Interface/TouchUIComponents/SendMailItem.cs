/*
 * Builds a side-navigation panel for composing mail. It has a subject row, a "To" row of recipient
 * chips, a "Targets" row of target chips, a body text box that grows with its text, and a send
 * button. The constructor creates and lays out the children and wires the three click delegates it
 * is given to the send button and to the recipient and target rows. Recipients and targets come
 * back in through addRecipients and Addtarget. Each of those, setText and the Size setter runs
 * resize, which restacks the rows and recomputes Height.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class SendMailItem : SideNavItem
    {
        /// <summary>
        /// The first three backgrounds start after a left column bigButtonSize.Width wide that
        /// holds the right-aligned labels. bodyBgd spans the full width less padding on both sides.
        /// </summary>
        CSDExtendingPanel subjectBgd = new CSDExtendingPanel();
        CSDExtendingPanel recipientsBgd = new CSDExtendingPanel();
        CSDExtendingPanel attachmentsBgd = new CSDExtendingPanel();
        CSDExtendingPanel bodyBgd = new CSDExtendingPanel();

        CSDLabel subjectLabel = CSDLabel.LabelText();
        CSDLabel recipientsLabel = CSDLabel.LabelText();
        CSDLabel attachmentsLabel = CSDLabel.LabelText();

        /// <summary>
        /// The subject box stays hidden until SetSubject shows it. While it is hidden, GetSubject
        /// returns the item's own Text instead.
        /// </summary>
        CSDTextBoxUnity m_editableSubjectBox = new CSDTextBoxUnity();
        CSDTextBoxUnity m_editableBodyBox = new CSDTextBoxUnity();

        CSDButton sendButton;

        string defaultText = SK.Text("Touch_TypeHere", "Type Here");

        /// <summary>
        /// Names are appended in the order added and are not checked. A repeated name gets a second
        /// entry and a second chip.
        /// </summary>
        List<String> m_recipients = new List<String>();

        /// <summary>
        /// Each list is in placement order, and its last chip anchors where the next one goes.
        /// Nothing here removes chips.
        /// </summary>
        List<AttachmentChip> recipientChips = new List<AttachmentChip>();
        List<AttachmentChip> targetChips = new List<AttachmentChip>();

        /// <summary>
        /// Only setText invokes this, and only when the item's overall Height changed. It may be
        /// null.
        /// </summary>
        public OnResizeDelegate OnResize;

        public delegate void OnResizeDelegate(SideNavItem item);

        public SendMailItem(CSDControl.CSD_ClickDelegate sendMailDelegate, CSDControl.CSD_ClickDelegate addTargetDelegate, CSDControl.CSD_ClickDelegate addPersonDelegate)
        {
            // These sizes use the Width inherited at construction; resize recomputes them from the
            // current Width later. The body starts two text-field heights tall.
            subjectBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.bigButtonSize.Width, InterfaceMgr.textFieldheight);
            recipientsBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.bigButtonSize.Width, InterfaceMgr.textFieldheight);
            attachmentsBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.bigButtonSize.Width, InterfaceMgr.textFieldheight);
            bodyBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.textFieldheight * 2);

            subjectBgd.Position = new Point(InterfaceMgr.padding + InterfaceMgr.bigButtonSize.Width, InterfaceMgr.padding);
            // Rows stack with a border gap, and each reads the previous row's Rectangle.Bottom, so
            // this order must be kept.
            recipientsBgd.Position = new Point(InterfaceMgr.padding + InterfaceMgr.bigButtonSize.Width, subjectBgd.Rectangle.Bottom + InterfaceMgr.border);
            attachmentsBgd.Position = new Point(InterfaceMgr.padding + InterfaceMgr.bigButtonSize.Width, recipientsBgd.Rectangle.Bottom + InterfaceMgr.border);
            bodyBgd.Position = new Point(InterfaceMgr.padding, attachmentsBgd.Rectangle.Bottom + InterfaceMgr.border);

            subjectBgd.tint = AssetLoader.styleManager.LightTextColor();
            recipientsBgd.tint = AssetLoader.styleManager.LightTextColor();
            // The recipient and target rows are dimmed from the start. The subject row is dimmed
            // only when SetSubject makes it read-only.
            recipientsBgd.Alpha = 0.75f;
            attachmentsBgd.tint = AssetLoader.styleManager.LightTextColor();
            attachmentsBgd.Alpha = 0.75f;
            bodyBgd.tint = AssetLoader.styleManager.LightTextColor();

            subjectBgd.CreateRounded();
            recipientsBgd.CreateRounded();
            attachmentsBgd.CreateRounded();
            bodyBgd.CreateRounded();

            addControl(subjectBgd);
            addControl(recipientsBgd);
            addControl(attachmentsBgd);
            addControl(bodyBgd);

            m_editableSubjectBox.Color = AssetLoader.styleManager.DarkTextColor();
            m_editableSubjectBox.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            m_editableSubjectBox.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_editableSubjectBox.Size = new Size(subjectBgd.Width - InterfaceMgr.padding - InterfaceMgr.padding, subjectBgd.Height);
            m_editableSubjectBox.Position = new Point(InterfaceMgr.padding, 0);
            // This replaces the height just set by Size, leaving the subject box minButtonSize
            // tall while keeping the computed width.
            m_editableSubjectBox.Height = InterfaceMgr.minButtonSize.Height;
            m_editableSubjectBox.Visible = false;
            m_editableSubjectBox.HideBackground = true;
            subjectBgd.addControl(m_editableSubjectBox);

            sendButton = CSDButton.StandardButton(InterfaceMgr.bigButtonSize.Width);
            sendButton.Text.Text = SK.Text("ChatScreen_Send", "Send");
            sendButton.Text.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            sendButton.Text.Size = sendButton.Size;
            sendButton.tint = AssetLoader.styleManager.ButtonConfirmColor();
            // The button sits right-aligned under the body; resize repeats this placement after
            // the body moves or grows.
            sendButton.Position = new Point(Width - sendButton.Width - InterfaceMgr.padding, bodyBgd.Rectangle.Bottom + InterfaceMgr.border);
            sendButton.setClickDelegate(sendMailDelegate);
            // Because Text.Size was set equal to the button size, both offsets compute to zero.
            // For example, (200/2 − 200/2, 60/2 − 60/2) gives (0, 0).
            sendButton.Text.Position = new Point(sendButton.Width / 2 - sendButton.Text.Width / 2, sendButton.Height / 2 - sendButton.Text.Height / 2);
            addControl(sendButton);

            m_editableBodyBox.Color = AssetLoader.styleManager.DarkTextColor();
            m_editableBodyBox.Size = new Size(bodyBgd.Width - InterfaceMgr.padding - InterfaceMgr.padding, bodyBgd.Height);
            m_editableBodyBox.Position = new Point(InterfaceMgr.padding, InterfaceMgr.border);
            m_editableBodyBox.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Italic);
            m_editableBodyBox.Text = "Body text";
            m_editableBodyBox.HideBackground = true;
            m_editableBodyBox.GotFocus = onFocus;
            // Every edit of the body goes through typedSomething into setText, so the box grows or
            // shrinks as the text changes.
            m_editableBodyBox.TextChanged = typedSomething;
            m_editableBodyBox.MaxLength = 6000;
            bodyBgd.addControl(m_editableBodyBox);

            subjectLabel.Size = new Size(InterfaceMgr.bigButtonSize.Width - InterfaceMgr.padding, InterfaceMgr.textFieldheight);
            recipientsLabel.Size = new Size(InterfaceMgr.bigButtonSize.Width - InterfaceMgr.padding, InterfaceMgr.textFieldheight);
            attachmentsLabel.Size = new Size(InterfaceMgr.bigButtonSize.Width - InterfaceMgr.padding, InterfaceMgr.textFieldheight);

            subjectLabel.Position = new Point(InterfaceMgr.padding, subjectBgd.Y);
            recipientsLabel.Position = new Point(InterfaceMgr.padding, recipientsBgd.Y);
            attachmentsLabel.Position = new Point(InterfaceMgr.padding, attachmentsBgd.Y);

            subjectLabel.Color = AssetLoader.styleManager.LightTextColor();
            recipientsLabel.Color = AssetLoader.styleManager.LightTextColor();
            attachmentsLabel.Color = AssetLoader.styleManager.LightTextColor();

            subjectLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT; ;
            recipientsLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT; ;
            attachmentsLabel.Alignment = CSD_Text_Alignment.CENTER_RIGHT; ;

            subjectLabel.Text = SK.Text("MailScreen_Subject", "Subject");
            recipientsLabel.Text = SK.Text("MailScreen_To", "To");
            attachmentsLabel.Text = SK.Text("MailScreen_Attachments", "Targets");

            // The background and the label of each row fire the same delegate, so tapping either
            // behaves the same.
            recipientsBgd.setClickDelegate(addPersonDelegate);
            recipientsLabel.setClickDelegate(addPersonDelegate);
            attachmentsBgd.setClickDelegate(addTargetDelegate);
            attachmentsLabel.setClickDelegate(addTargetDelegate);

            addControl(subjectLabel);
            addControl(recipientsLabel);
            addControl(attachmentsLabel);
        }

        /// <summary>
        /// Setting Size reruns resize, which widens the rows to the new width. resize then
        /// overwrites Height with the content height, so the height in the assigned value does not
        /// persist.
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
                resize();
            }
        }

        /// <summary>
        /// Shows the subject box and fills it. When not editable, the box is read-only and the row
        /// is dimmed to 0.75; otherwise the row is fully opaque.
        /// </summary>
        public void SetSubject(string subjectString, bool editable)
        {
            m_editableSubjectBox.Visible = true;
            m_editableSubjectBox.Text = subjectString;
            m_editableSubjectBox.ReadOnly = !editable;
            if (!editable)
            {
                subjectBgd.Alpha = 0.75f;
            }
            else
            {
                subjectBgd.Alpha = 1f;
            }
        }

        /// <summary>
        /// Returns the typed subject only once SetSubject has shown the box.
        /// </summary>
        public string GetSubject()
        {
            if (m_editableSubjectBox.Visible)
            {
                return m_editableSubjectBox.Text;
            }
            return Text;
        }

        /// <summary>
        /// Re-applies the box's current text as editable, which also restores full opacity on the
        /// subject row.
        /// </summary>
        void typedSubject()
        {
            SetSubject(m_editableSubjectBox.Text, true);
        }

        void typedSomething(object sender, EventArgs e)
        {
            setText(m_editableBodyBox.Text);
        }

        private void onFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The body height is the larger of the measured text height and two text-field heights.
        /// For example, with textFieldheight 40 and text measuring 50, the box is 80 and bodyBgd is
        /// 80 plus two paddings. A measured height of 130 gives 130 instead. resize then restacks
        /// the rows, and OnResize fires only if the total Height changed.
        /// </summary>
        public void setText(string bodyText)
        {
            int oldHeight = Height;
            m_editableBodyBox.Text = bodyText;
            // Taking the maximum keeps a short or empty body from collapsing below its starting
            // size.
            m_editableBodyBox.Height = Math.Max(m_editableBodyBox.TextSize.Height, InterfaceMgr.textFieldheight * 2);
            bodyBgd.Height = m_editableBodyBox.Height + InterfaceMgr.padding + InterfaceMgr.padding;
            resize();
            if (Height != oldHeight)
            {
                if (OnResize != null)
                {
                    OnResize(this);
                }
            }
        }

        public string getText()
        {
            return m_editableBodyBox.Text;
        }

        /// <summary>
        /// Adds all names to the list first, then creates one chip per name in array order.
        /// </summary>
        public void addRecipients(string[] recipients)
        {
            m_recipients.AddRange(recipients);
            foreach (String recipient in recipients)
            {
                addRecipientChip(recipient);
            }
        }

        /// <summary>
        /// Single-name overload; it appends and creates a chip the same way as the array version.
        /// </summary>
        public void addRecipients(string recipient)
        {
            m_recipients.Add(recipient);
            addRecipientChip(recipient);
        }

        /// <summary>
        /// Returns a copy of the list as an array, so callers cannot change the stored names
        /// through it.
        /// </summary>
        public string[] getRecipients()
        {
            return m_recipients.ToArray();
        }

        /// <summary>
        /// The first chip goes at (padding, padding), and later chips go right of the last one with
        /// a border gap. A chip wraps to a new line when its right edge plus two paddings exceeds
        /// the row width. For example, with width 300, padding 10 and border 5, a last chip ending
        /// at 200 and a new chip 80 wide gives a right edge of 285. Since 285 + 20 &gt; 300, the
        /// chip moves to x = 10, below the last chip. Placement uses the width at the time of
        /// adding, and resize does not re-flow existing chips.
        /// </summary>
        private void addRecipientChip(String recipient)
        {
            MailLink targLink = new MailLink();
            targLink.linkType = 1;
            targLink.objectName = recipient;

            AttachmentChip chip = new AttachmentChip(targLink);
            chip.setText(recipient);
            chip.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            if (recipientChips.Count > 0)
            {
                AttachmentChip lastChip = recipientChips[recipientChips.Count - 1];
                chip.X = lastChip.Rectangle.Right + InterfaceMgr.border;
                chip.Y = lastChip.Y;
                if (chip.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding > recipientsBgd.Width)
                {
                    chip.X = InterfaceMgr.padding;
                    chip.Y = lastChip.Rectangle.Bottom + InterfaceMgr.border;
                }
            }
            recipientsBgd.addControl(chip);
            // The row grows to enclose the newest chip, which is always the lowest because chips
            // only move right or down.
            recipientsBgd.Height = chip.Rectangle.Bottom + InterfaceMgr.padding;
            recipientChips.Add(chip);

            resize();
        }

        /// <summary>
        /// Same placement rule as recipient chips, applied to the targets row. The chip's Data
        /// carries the target's objectID, and the chip also keeps the link itself.
        /// </summary>
        public void Addtarget(MailLink target)
        {
            AttachmentChip chip = new AttachmentChip(target);
            chip.setText(target.objectName);
            chip.Data = target.objectID;
            chip.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
            if (targetChips.Count > 0)
            {
                AttachmentChip lastChip = targetChips[targetChips.Count - 1];
                chip.X = lastChip.Rectangle.Right + InterfaceMgr.border;
                chip.Y = lastChip.Y;
                if (chip.Rectangle.Right + InterfaceMgr.padding + InterfaceMgr.padding > attachmentsBgd.Width)
                {
                    chip.X = InterfaceMgr.padding;
                    chip.Y = lastChip.Rectangle.Bottom + InterfaceMgr.border;
                }
            }
            attachmentsBgd.addControl(chip);
            attachmentsBgd.Height = chip.Rectangle.Bottom + InterfaceMgr.padding;
            targetChips.Add(chip);
            resize();
        }

        /// <summary>
        /// Recomputes widths from the current Width but keeps each row's own height, which chips
        /// and setText control. It then restacks the rows top to bottom and refits both text boxes
        /// to their backgrounds.
        /// </summary>
        private void resize()
        {
            subjectBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.bigButtonSize.Width, subjectBgd.Height);
            recipientsBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.bigButtonSize.Width, recipientsBgd.Height);
            attachmentsBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.bigButtonSize.Width, attachmentsBgd.Height);
            bodyBgd.Size = new Size(Width - InterfaceMgr.padding - InterfaceMgr.padding, bodyBgd.Height);

            subjectBgd.Position = new Point(InterfaceMgr.padding + InterfaceMgr.bigButtonSize.Width, InterfaceMgr.padding);
            recipientsBgd.Position = new Point(InterfaceMgr.padding + InterfaceMgr.bigButtonSize.Width, subjectBgd.Rectangle.Bottom + InterfaceMgr.border);
            attachmentsBgd.Position = new Point(InterfaceMgr.padding + InterfaceMgr.bigButtonSize.Width, recipientsBgd.Rectangle.Bottom + InterfaceMgr.border);
            bodyBgd.Position = new Point(InterfaceMgr.padding, attachmentsBgd.Rectangle.Bottom + InterfaceMgr.border);

            m_editableBodyBox.Size = new Size(bodyBgd.Width - InterfaceMgr.padding - InterfaceMgr.padding, bodyBgd.Height);
            
            m_editableSubjectBox.Size = new Size(subjectBgd.Width - InterfaceMgr.padding - InterfaceMgr.padding, subjectBgd.Height);

            // The send button follows the body, so body growth pushes it down.
            sendButton.Position = new Point(Width - sendButton.Width - InterfaceMgr.padding, bodyBgd.Rectangle.Bottom + InterfaceMgr.border);

            // The item's height is derived from the button's bottom edge plus padding, so every
            // row change ends up reflected here.
            Height = sendButton.Rectangle.Bottom + InterfaceMgr.padding;
        }
    }
}
