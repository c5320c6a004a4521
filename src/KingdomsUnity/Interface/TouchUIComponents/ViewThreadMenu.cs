/*
 * Shows one mail thread in a touch side menu, one page of messages at a time. OpenThread resets
 * the menu and paging, marks the mail read through MailManager and asks it for the thread, passing
 * onGotThread as the callback. onGotThread rebuilds the whole menu from the manager's stored
 * thread and header: per-message date rows with report and block buttons, bodies, attachment
 * options, and items for newer and older pages. The shared offset index is set to zero by
 * OpenThread and shifted by nextMessages and previousMessages, which redraw from the stored data
 * without fetching again. Reply, forward, attachment and report actions open nested screen states.
 */
using System;
using System.Collections.Generic;
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.UnityHelpers;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ViewThreadMenu : TouchSideMenu
    {
        /// <summary>
        /// Cached MailManager singleton, the source of thread data, read state and the block list.
        /// </summary>
        MailManager mailController;
        /// <summary>
        /// Offset of the first message on the current page; it moves in steps of messagesPerPage.
        /// </summary>
        int index;
        CustomSelfDrawPanel.CSDButton replyMailBtn;
        CustomSelfDrawPanel.CSDButton forwardMailBtn;
        /// <summary>
        /// Thread shown; stays -1 until OpenThread runs, and the paging and reply or forward
        /// actions reuse it.
        /// </summary>
        long m_threadID = -1;
        int messagesPerPage = 10;

        public ViewThreadMenu()
        {
            mailController = MailManager.Instance;
        }

        /// <summary>
        /// Clears the title, header buttons, content and options first, so nothing from a previous
        /// thread shows while the new one loads, and restarts at the first page.
        /// </summary>
        public void OpenThread(long threadID)
        {
            this.SetTitle(string.Empty);
            hideReplyForwardButtons();

            ClearContent();
            ClearOptions();

            index = 0;

            this.m_threadID = threadID;

            mailController.SetMailRead(m_threadID);

            mailController.getMailThread(m_threadID, onGotThread);
        }

        /// <summary>
        /// Redraws the menu for the page starting at index; the paging methods also call it
        /// directly.
        /// </summary>
        void onGotThread(long mailThreadID)
        {
            ClearOptions();
            ClearContent();

            // The Newer Messages item appears only after the first page, which keeps index from
            // going below zero.
            if (index > 0)
            {
                addMenuItem(GFXLibrary.TouchArrowUp, SK.Text("Touch_NewerMessages", "Newer Messages"), previousMessages);
            }

            long highestID = -1;
            int count = 0;

            // With no stored thread for this id, the menu stays empty after the clears above.
            if (mailController.storedThreads[mailThreadID] != null)
            {
                MailThreadItem[] mailThread = (MailThreadItem[])mailController.storedThreads[mailThreadID];
                MailThreadListItem threadItem = (MailThreadListItem)mailController.storedThreadHeaders[mailThreadID];

                // A missing header shows an alert and taps out of the menu, but the method still
                // runs, so each later use of threadItem checks for null.
                if (threadItem == null)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_LoadThreadError", "Could not load thread"));

                    InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
                }

                if (threadItem != null)
                {
                    this.SetTitle(mailController.GetSubject(threadItem));
                }

                count = mailThread.Length;

                string fromString = String.Empty;
                bool systemMessage = false;

                // Read-only threads with specialType 1 are shown as sent by the team and flagged
                // systemMessage, which later picks this sender name and removes the report and
                // block buttons.
                if (threadItem != null && threadItem.readOnly)
                {
                    switch (threadItem.specialType)
                    {
                        case 1:
                            fromString += SK.Text("The_Kingdoms_Team", "The Kingdoms Team");
                            systemMessage = true;
                            break;
                    }
                }
                else if (mailThread.Length > 0)
                {
                    fromString += mailThread[0].otherUser;
                }

                // Reply and Forward appear only when a header exists and the thread is not
                // read-only.
                if (threadItem != null && !threadItem.readOnly)
                    addReplyForwardButtons();
                else
                    hideReplyForwardButtons();

                // Shows at most messagesPerPage messages from index. With 25 messages and index 20
                // the loop covers 20 to 24; with index 10 it covers 10 to 19.
                for (int i = index; i < Math.Min(index + messagesPerPage, mailThread.Length); i++)
                {
                    MailThreadItem thisMail = mailThread[i];

                    // Blocked senders are skipped but still use a page slot, so a page can show
                    // fewer than ten messages.
                    if (MailManager.Instance.IsBlocked(thisMail.otherUser))
                        continue;

                    if (thisMail.mailID > highestID)
                        highestID = thisMail.mailID;

                    List<MailLink> attachments = mailController.parseAttachmentString(thisMail.body);

                    // Formats the date with the long date pattern of the current culture.
                    string mailDateTimeString = thisMail.mailTime.ToString("D");

                    SideMenuItem timeItem = addMenuItem(GFXLibrary.TimeIcon, mailDateTimeString, null);

                    // Report and block buttons go only on non-system messages that the current
                    // user did not send.
                    if (!systemMessage && thisMail.otherUser != RemoteServices.Instance.UserName)
                    {
                        //Add report button to top-right corner
                        int buttonSize = (int)(timeItem.Height * 0.85f);
                        TouchExtendingButton reportBtn = new TouchExtendingButton(buttonSize, buttonSize);
                        reportBtn.SetImage(GFXLibrary.TouchAlert, new System.Drawing.Size((int)(buttonSize * 0.7f), (int)(buttonSize * 0.7f)));
                        reportBtn.SetColor(AssetLoader.styleManager.ButtonCancelColor());
                        reportBtn.setClickDelegate(
                            () =>
                            {
                                // thisMail is declared inside the loop, so each button's lambda
                                // captures its own message.
                                this.reportMail(thisMail.mailID, mailThreadID, thisMail.otherUser);
                            }
                        );
                        timeItem.addControl(reportBtn, -1);
                        // Report sits at the row's right edge inset by padding; the block button
                        // is placed to its left with a border gap, so report must be laid out
                        // first.
                        reportBtn.centerVertically((timeItem.Width - reportBtn.Width) - InterfaceMgr.padding);

                        //Add block button next to report button
                        TouchExtendingButton blockBtn = new TouchExtendingButton(buttonSize, buttonSize);
                        blockBtn.SetImage(GFXLibrary.TouchLock, new System.Drawing.Size((int)(buttonSize * 0.7f), (int)(buttonSize * 0.7f)));
                        blockBtn.SetColor(AssetLoader.styleManager.ButtonCancelColor());

                        // After confirmation, blocks the sender of this message, then closes
                        // all pop-overs.
                        blockBtn.setConfirmationDelegate(
                            () =>
                            {
                                this.blockUser(thisMail.otherUser);

                                InterfaceMgr.Instance.getTouchOverlay().HideAllPopOvers();
                            },
                            SK.Text("TOUCH_Z_BlockUserConfirmation", "Are you sure you want to block this user") + ":\n\n" + thisMail.otherUser);

                        timeItem.addControl(blockBtn, -1);
                        blockBtn.centerVertically((reportBtn.Rectangle.Left - blockBtn.Width) - InterfaceMgr.border);
                    }

                    string strBodyText = mailController.getBodyTextFromString(thisMail.body);

                    // Team messages have their body rewritten: the tutorial subject gets two fixed
                    // localized paragraphs separated by a blank line, and other subjects go
                    // through languageSplitString.
                    if (threadItem != null && threadItem.readOnly && threadItem.specialType == 1)
                    {
                        if (MailManager.isSplitStringTutorialMessage(threadItem.subject))
                        {
                            strBodyText = SK.Text("TOUCH_X_TutorialMail1", "Congratulations, you have skilfully completed the tutorial! Now it is time to grow your village to a flourishing empire, explore & expand across the world map, and prepare your castle for attacks by those who wish to grab the throne before you. Not sure what to do next? Your Advisors are available to point you in the right direction, so don’t be afraid to look to them for ideas on what to do next! In addition, the Quests and Achievements will offer a great way to further explore the game step by step, boost your growth with rewards, and establish yourself within the Community.");

                            strBodyText = strBodyText + System.Environment.NewLine + System.Environment.NewLine;

                            strBodyText += SK.Text("TOUCH_X_TutorialMail2", "You’ve got a long and adventurous road ahead of you, but remember: you are not alone. Each village on the world map is owned by a real person like yourself. Some may want to see your castle burn, while others will become dear friends and loyal allies as you defend your lands together. Are you ready to rule to world?");
                        }
                        else
                        {
                            strBodyText = MailManager.languageSplitString(strBodyText);
                        }
                    }

                    // The fromPlayer flag is set when the message's other user ID equals the
                    // current user's ID.
                    if (threadItem != null && systemMessage)
                        addMailBody(strBodyText, fromString, thisMail.otherUserID == RemoteServices.Instance.UserID, thisMail.mailTime, attachments);
                    else
                        addMailBody(strBodyText, thisMail.otherUser, thisMail.otherUserID == RemoteServices.Instance.UserID, thisMail.mailTime, attachments);

                    // Each message with attachments adds its own highlighted option. The
                    // attachment list is stored as the button's dataObject, where openAttachments
                    // reads it back.
                    if (attachments.Count > 0)
                    {
                        TouchSmallButton btnOpenAttachments = addOption(GFXLibrary.TouchMailAttachment, openAttachments);
                        btnOpenAttachments.dataObject = attachments;
                        btnOpenAttachments.highlightColor = ColorTransforms.SysDrawToUnityColor(AssetLoader.styleManager.ButtonConfirmColor());
                        btnOpenAttachments.Highlighted = true;
                    }

                }

                // Older Messages appears only when messages remain past this page; with 25
                // messages, index 0 and 10 show it and index 20 does not.
                if (index + messagesPerPage < mailThread.Length)
                {
                    addNavItem(GFXLibrary.TouchArrowDown, SK.Text("Touch_OlderMessages", "Older Messages"), nextMessages);
                }

                // The thread is marked read only after the page has been built.
                markThreadAsRead(mailThreadID);
            }
        }

        /// <summary>
        /// Adds a full-width message item at the minimum button height.
        /// </summary>
        void addMailBody(string bodyString, string fromString, bool fromPlayer, DateTime mailTime, List<MailLink> mailLinks)
        {
            MessageItem messageItem = new VerticalMenus.MessageItem(fromString, bodyString, mailTime);
            messageItem.Size = new System.Drawing.Size(Width, InterfaceMgr.minButtonSize.Height);
            messageItem.FromPlayer = fromPlayer;

            addItem(messageItem, false);
        }

        /// <summary>
        /// Buttons are created once and later only made visible again. Reply is created first
        /// because Forward is positioned from Reply's left edge. Each is a quarter of the header's
        /// width and 92.5% of its height.
        /// </summary>
        void addReplyForwardButtons()
        {
            if (this.replyMailBtn == null)
            {
                this.replyMailBtn = CustomSelfDrawPanel.CSDButton.StandardButton((int)(headerBgd.Width * 0.25f), (int)(headerBgd.Height * 0.925f));
                this.replyMailBtn.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Regular);
                this.replyMailBtn.Text.Text = SK.Text("MailScreen_Reply", "Reply");
                this.replyMailBtn.setClickDelegate(this.replyToMail);

                headerBgd.addControl(this.replyMailBtn, -1);
                this.replyMailBtn.centerVertically(headerBgd.Rectangle.Right - this.replyMailBtn.Width - InterfaceMgr.border);
            }
            else
            {
                this.replyMailBtn.Visible = true;
            }

            if (this.forwardMailBtn == null)
            {
                this.forwardMailBtn = CustomSelfDrawPanel.CSDButton.StandardButton((int)(headerBgd.Width * 0.25f), (int)(headerBgd.Height * 0.925f));
                this.forwardMailBtn.Text.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), System.Drawing.FontStyle.Regular);
                this.forwardMailBtn.Text.Text = SK.Text("MailScreen_Forward", "Forward");
                this.forwardMailBtn.setClickDelegate(this.forwardMail);

                headerBgd.addControl(this.forwardMailBtn, -1);
                this.forwardMailBtn.centerVertically(this.replyMailBtn.Rectangle.Left - forwardMailBtn.Width - InterfaceMgr.padding);
            }
            else
            {
                this.forwardMailBtn.Visible = true;
            }
        }

        /// <summary>
        /// Null checks are needed because the buttons exist only after the first call to
        /// addReplyForwardButtons.
        /// </summary>
        void hideReplyForwardButtons()
        {
            if (this.replyMailBtn != null)
                this.replyMailBtn.Visible = false;

            if (this.forwardMailBtn != null)
                this.forwardMailBtn.Visible = false;
        }

        /// <summary>
        /// Pages forward by redrawing from stored data; no new fetch is made.
        /// </summary>
        void nextMessages()
        {
            index += messagesPerPage;
            onGotThread(m_threadID);
        }

        void previousMessages()
        {
            index -= messagesPerPage;
            onGotThread(m_threadID);
        }

        /// <summary>
        /// Opens a nested forward draft for the current thread.
        /// </summary>
        void forwardMail()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_DraftMail(MailManager.MailType.FORWARD, this.m_threadID));
        }

        /// <summary>
        /// Opens a nested reply draft for the current thread.
        /// </summary>
        void replyToMail()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_DraftMail(MailManager.MailType.REPLY, this.m_threadID));
        }

        /// <summary>
        /// Reads the attachment list from the clicked control's dataObject, which onGotThread set
        /// on the attachment option.
        /// </summary>
        void openAttachments()
        {
            List<MailLink> links = (List<MailLink>)CustomSelfDrawPanel.StaticClickedControl.dataObject;
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewAttachments(links));
        }

        /// <summary>
        /// Does nothing for negative ids or headers already read. Otherwise it sets the header
        /// flag, tells the manager, and marks each stored message in the thread read.
        /// </summary>
        void markThreadAsRead(long mailThreadID)
        {
            if (mailThreadID >= 0)
            {
                MailThreadListItem threadItem = (MailThreadListItem)mailController.storedThreadHeaders[mailThreadID];

                if (threadItem != null && threadItem.readStatus == false)
                {
                    threadItem.readStatus = true;
                    mailController.SetThreadReadStatus(mailThreadID, true);

                    if (mailController.storedThreads[mailThreadID] != null)
                    {
                        MailThreadItem[] mailThread = (MailThreadItem[])mailController.storedThreads[mailThreadID];

                        foreach (MailThreadItem thread in mailThread)
                        {
                            thread.readStatus = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the name only if it is not already in the block list, flags the mailbox for refresh
        /// and sends the updated list. The menu is closed either way.
        /// </summary>
        void blockUser(string name)
        {
            List<string> blocklist = MailManager.Instance.getBlockedList();

            if (!blocklist.Contains(name))
            {
                blocklist.Add(name);

                MailboxMenu.NeedsRefresh = true;

                MailManager.Instance.updateBlockedList(blocklist);
            }

            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Opens the report popup for one message, passing its mail id, thread id and sender.
        /// </summary>
        void reportMail(long mailID, long threadID, string username)
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenStates.General.ScreenState_ReportMailPopup(mailID, threadID, username));
        }
    }
}
