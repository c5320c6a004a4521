/*
 * Runs the touch mail side menu in three views, each rebuilt from scratch after clearing its
 * content and options. The folder list goes populateMenu, then getFolders, then gotFolders. A
 * folder's thread list goes OpenMailFolder or a filter change, then GetMailThreadList, then
 * gotThreads. A single thread goes openMail, then getMailThread, then onGotThread. The views read
 * the MailManager singleton's cached headers and threads. Clicked rows pass folder or thread IDs
 * through their DataL, and the instance keeps the age filter, the message page offset and the open
 * thread ID. Composing, replying, forwarding and opening a folder all switch to nested screen
 * states instead of rebuilding this menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using AssetLoading;
using Kingdoms;
using UnityEngine;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class MailboxesListMenu:TouchSideMenu
    {
        /// <summary>
        /// Value of specialType that marks the read-only guide mail. That mail gets a fixed team
        /// sender and localized tutorial text in place of its body.
        /// </summary>
        const int SPECIAL_MAIL_NEW_USER_GUIDE = 1;

        MailManager mailController;
        long currentFolder;
        /// <summary>
        /// Offset of the first message shown by onGotThread. It is reset to 0 when a folder or
        /// thread opens and moves by messagesPerPage when paging.
        /// </summary>
        int index = 0;
        int messagesPerPage = 10;
        /// <summary>
        /// Replaced by FILTER_ALL in gotFolders and by the argument in OpenMailFolder. It decides
        /// which "Show Older" step comes next.
        /// </summary>
        int currentMailFilter = Kingdoms.MailManager.MailFilter.FILTER_3DAYS;
        /// <summary>
        /// ID of the thread shown in onGotThread; reply, forward and message paging all act on it.
        /// </summary>
        long threadID = -1;
        /// <summary>
        /// Counts the text-field rows (field height plus border) that fit in the menu height, then
        /// keeps one row back. With Height 500 and 45+5 per row: 10 rows, so 9.
        /// </summary>
        int threadsPerPage { get { int n = Height / (InterfaceMgr.textFieldheight + InterfaceMgr.border); n--; return (n); } }

        public MailboxesListMenu()
        {
            this.mailController = MailManager.Instance;
        }

        public void populateMenu()
        {
            mailController.getRecipientHistory();
            this.ClearContent();
            this.ClearOptions();
            mailFolders();
        }

        void mailFolders()
        {
            // gotFolders is the callback that runs once folders are available and builds the
            // folder list.
            mailController.getFolders(gotFolders);
        }

        void gotFolders()
        {

            this.SetTitle(SK.Text("Touch_MailFolders", "Mail Folders"));

            this.ClearContent();
            this.ClearOptions();
            addOption(GFXLibrary.TouchEdit, CreateNewDraftMail);
            
            mailController.preSortThreadHeaders();
            // The Inbox row is tagged -1 so onClickMailFolder can tell it apart from user folders,
            // which carry their mailFolderID.
            SideNavItem navItem=addNavItem(GFXLibrary.TouchMailFolder, (SK.Text("MailScreen_Inbox", "Inbox")), onClickMailFolder);
            navItem.DataL = -1;
            currentMailFilter = Kingdoms.MailManager.MailFilter.FILTER_ALL;

            foreach (MailFolderItem mfi in mailController.mailFolders)
            {
                SideNavItem nextFolder = addNavItem(GFXLibrary.TouchMailFolder, mfi.title, onClickMailFolder);
                nextFolder.DataL = mfi.mailFolderID;
            }
        }

        public void OpenMailFolder(long folderID, int mailFilter)
        {
            this.SetTitle(string.Empty);
            

            ClearOptions();
            ClearContent();
            
            mailController.selectedFolderID = folderID;

            // Each flag opens one age band. A band turns on when the filter is wider than the band
            // before it, because the comparisons treat the filter constants as ordered from
            // yesterday up to all. For example, FILTER_WEEK opens yesterday, 3 days and this week,
            // but not month or all.
            mailController.openYesterday = true;
            mailController.open3Days = (mailFilter > MailManager.MailFilter.FILTER_YESTERDAY);
            mailController.openThisWeek = (mailFilter > MailManager.MailFilter.FILTER_3DAYS);
            mailController.openThisMonth = (mailFilter > MailManager.MailFilter.FILTER_WEEK);
            mailController.openAll = (mailFilter > MailManager.MailFilter.FILTER_MONTH);
            index = 0;
            currentFolder = folderID;
            currentMailFilter = mailFilter;

            // gotThreads rebuilds the list once the headers arrive.
            mailController.GetMailThreadList(true, currentMailFilter, gotThreads);
        }

        void onClickMailFolder()
        {
            currentMailFilter = Kingdoms.MailManager.MailFilter.FILTER_ALL;

            // The row that was tapped; gotFolders stored its folder ID in DataL.
            CSDControl clickedControl = CSDControl.StaticClickedControl;
            long folderID = clickedControl.DataL;

            TouchInterface ui = InterfaceMgr.Instance.GetTouchInterface();
            ui.ChangeStateNested(new KingdomsUnity.Interface.Screens.ScreenStates.Menu.ScreenState_MailFolder(folderID));
        }

        void refreshFolder()
        {
            // Shows an alert while the thread list is fetched again with the current filter.
            InterfaceMgr.Instance.showAlert(SK.Text("Touch_Refreshing", "Refreshing..."));
            mailController.GetMailThreadList(true, currentMailFilter, gotThreads);
        }

        void gotThreads()
        {
            UniversalDebugLog.Log("index " + index);
            ClearOptions();
            ClearContent();
            SetTitle(mailController.GetFolderName(mailController.selectedFolderID));
            // The first option leaves this folder and goes back to the mail folders screen.
            addOption(GFXLibrary.TouchMailFolder, delegate { InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Mail()); });
            addOption(GFXLibrary.TouchEdit, CreateNewDraftMail);
            mailController.preSortThreadHeaders();
            DateTime serverTime = VillageMap.getCurrentServerTime();
            
            // An empty list shows a single "No Items" row with no click handler.
            if (mailController.preSortedHeaders.Count == 0)
            {
                addMenuItem(GFXLibrary.TouchCross, SK.Text("Touch_NoItems", "No Items"), null);
            }
            else
            {

                for (int i = 0; i < mailController.preSortedHeaders.Count; i++)
                {

                    MailThreadListItem item = mailController.preSortedHeaders[i];
                    // Headers with a negative thread ID are not listed.
                    if (item.mailThreadID >= 0)
                    {
                        this.addMailItem(item, serverTime);
                    }
                }
            }
            // "Show Older" appears until the filter reaches FILTER_ALL, and its label names the
            // next wider band. After FILTER_MONTH the label offers all mail; for any other value
            // not listed, it offers the last 3 days.
            if (currentMailFilter != MailManager.MailFilter.FILTER_ALL)
            {
                String s = SK.Text("TOUCH_Y_Last3Days", "Show Older (Last 3 days)");
                switch (currentMailFilter)
                {
                    case MailManager.MailFilter.FILTER_3DAYS: s = SK.Text("TOUCH_Y_LastWeek", "Show Older (Last Week)"); break;
                    case MailManager.MailFilter.FILTER_WEEK: s = SK.Text("TOUCH_Y_LastMonth", "Show Older (Last Month)"); break;
                    case MailManager.MailFilter.FILTER_MONTH:s = SK.Text("TOUCH_Y_AllMail", "Show Older (All Mail)"); break;
                }

                addMenuItem(GFXLibrary.TouchArrowDown, null, s, onNextFilter);
                
            }
        }

        void onNextFilter()
        {
            // Widens the filter by one step (yesterday to 3 days, then week, then month, then
            // all). Any value not listed jumps straight to all. The open flags are then worked out
            // as in OpenMailFolder, and the list is fetched again.
            int newFilter = MailManager.MailFilter.FILTER_3DAYS;
            switch (currentMailFilter)
            {
                default: newFilter = MailManager.MailFilter.FILTER_ALL; break;
                case MailManager.MailFilter.FILTER_YESTERDAY: newFilter = MailManager.MailFilter.FILTER_3DAYS; break;
                case MailManager.MailFilter.FILTER_3DAYS: newFilter = MailManager.MailFilter.FILTER_WEEK; break;
                case MailManager.MailFilter.FILTER_WEEK: newFilter = MailManager.MailFilter.FILTER_MONTH; break;
                case MailManager.MailFilter.FILTER_MONTH: newFilter = MailManager.MailFilter.FILTER_ALL; break;
            }

            currentMailFilter = newFilter;
            mailController.openYesterday = true;
            mailController.open3Days = (currentMailFilter > MailManager.MailFilter.FILTER_YESTERDAY);
            mailController.openThisWeek = (currentMailFilter > MailManager.MailFilter.FILTER_3DAYS);
            mailController.openThisMonth = (currentMailFilter > MailManager.MailFilter.FILTER_WEEK);
            mailController.openAll = (currentMailFilter > MailManager.MailFilter.FILTER_MONTH);
            refreshFolder();
        }

        void nextThreads()
        {
            this.index += this.threadsPerPage;
            gotThreads();
        }
        void previousThreads()
        {
            this.index -= this.threadsPerPage;
            gotThreads();
        }

        /// <summary>
        /// Paging moves index by messagesPerPage and rebuilds the thread view from the cached
        /// storedThreads entry; onGotThread fetches nothing.
        /// </summary>
        void nextMessages()
        {
            this.index += this.messagesPerPage;
            onGotThread(threadID);
        }
        void previousMessages()
        {
            this.index -= this.messagesPerPage;
            onGotThread(threadID);
        }
   
        SideMenuItem addMailItem(MailThreadListItem listItem, DateTime serverTime)
        {
            String subject = mailController.GetSubject(listItem);
            // Subjects longer than 42 characters become their first 40 characters plus "...". A
            // 50-character subject shows as 43 characters.
            if (subject.Length > 42)
            {
                subject = subject.Substring(0, 40) + "...";
            }
           // Each row shows the subject and the long date on two lines. Unread threads are
           // highlighted, and DataL carries the thread ID for openMail.
           SideMenuItem i=addMenuItem(GFXLibrary.tab_6_normal, null, subject+"\n\r"+listItem.mailTime.ToLongDateString(), openMail);
           i.IsHighlighted = !listItem.readStatus;
           i.DataL = listItem.mailThreadID;
            return i;
        }

        //Add the actual body of the message
        void addMailBody(String bodyString, String fromString, bool fromPlayer, DateTime mailTime, List<MailLink> mailLinks)
        {
            MessageItem bodyItem = new MessageItem(fromString, bodyString, mailTime);
            // Each body item spans the full menu width and starts at the minimum button height.
            bodyItem.Size = new Size(Width,InterfaceMgr.minButtonSize.Height);
            bodyItem.FromPlayer = fromPlayer;
            addItem(bodyItem, false);
        }

        void openMail()
        {
            ClearContent();
            ClearOptions();
            // A newly opened thread always starts on its first page.
            index = 0;
            CSDControl clickedControl = CSDControl.StaticClickedControl;
            // With no tapped control, the menu is left cleared.
            if (clickedControl == null) return;
            
            threadID = clickedControl.DataL;
            // The thread is flagged read first, then fetched; onGotThread gets the thread ID once
            // it is ready.
            mailController.SetMailRead(threadID);
            mailController.getMailThread(threadID, onGotThread);

            
        }

        void onGotThread(long mailThreadID)
        {
            
            UniversalDebugLog.Log("index " + index);
            ClearOptions();
            ClearContent();
            addOption(GFXLibrary.TouchEdit, CreateNewDraftMail);
            // "Newer Messages" appears only once the page has moved past the first message;
            // tapping it steps index back by one page.
            if (index > 0) addMenuItem(GFXLibrary.TouchArrowUp, SK.Text("Touch_NewerMessages", "Newer Messages"), previousMessages);
            
            long latestMailID = -1;
            int numMessages=0;
            // The thread view is built only when the cache holds this thread. Otherwise the menu
            // keeps just the compose option.
            if (mailController.storedThreads[mailThreadID] != null)
            {
                MailThreadItem[] backendThreadItems = (MailThreadItem[])mailController.storedThreads[mailThreadID];

                MailThreadListItem listItem = (MailThreadListItem)mailController.storedThreadHeaders[mailThreadID];
                if(listItem!=null)SetTitle(mailController.GetSubject(listItem));
                numMessages = backendThreadItems.Length;
                string lastDateString="";
                string fromString = SK.Text("MailScreen_From", "From");
                fromString += ": ";
                // The sender label for read-only threads names the team only for the guide mail
                // type. For other threads it uses the other user on the first message.
                if (listItem.readOnly)
                {
                

                    switch (listItem.specialType)
                    {
                        case SPECIAL_MAIL_NEW_USER_GUIDE:
                            fromString += SK.Text("The_Kingdoms_Team", "The Kingdoms Team");
                            break;
                    }
                    
                }
                else
                {
                    if (backendThreadItems.Length>0)
                    {
                        fromString += backendThreadItems[0].otherUser;
                    }
                }
                addOption(GFXLibrary.TouchMailReply, replyToMail);
                addOption(GFXLibrary.TouchMailForward, forwardMail);
                // Shows messages from index up to min(index + messagesPerPage, length). With 23
                // messages, index 20 and 10 per page, that is messages 20 to 22.
                for (int i= index; i < Math.Min(index + this.messagesPerPage, backendThreadItems.Length); i++)
                {
                    MailThreadItem item = backendThreadItems[i];
                    if (item.mailID > latestMailID)
                    {
                        latestMailID = item.mailID;
                    }

                    List<MailLink> mailLinks = mailController.parseAttachmentString(item.body);
                    // A date row is added whenever a message's long date differs from the one
                    // before it, so messages on the same day share one header. Each page starts
                    // with a fresh header.
                    String subjectString = item.mailTime.ToString("D");
                    if (subjectString != lastDateString)
                    {
                        addMenuItem(GFXLibrary.TimeIcon, subjectString, null);
                        lastDateString = subjectString;
                    }

                    string bodyString = mailController.getBodyTextFromString(item.body);
                    // For the guide mail, the body is either replaced by two localized tutorial
                    // paragraphs separated by a blank line, or passed through languageSplitString.
                    // Which one depends on the subject.
                    if (listItem != null && listItem.readOnly && listItem.specialType==SPECIAL_MAIL_NEW_USER_GUIDE)
                    {
                        if (MailManager.isSplitStringTutorialMessage(listItem.subject))
                        {
                            bodyString = SK.Text("TOUCH_X_TutorialMail1", "Congratulations, you have skilfully completed the tutorial! Now it is time to grow your village to a flourishing empire, explore & expand across the world map, and prepare your castle for attacks by those who wish to grab the throne before you. Not sure what to do next? Your Advisors are available to point you in the right direction, so don’t be afraid to look to them for ideas on what to do next! In addition, the Quests and Achievements will offer a great way to further explore the game step by step, boost your growth with rewards, and establish yourself within the Community.");
                            bodyString += Environment.NewLine+Environment.NewLine;
                            bodyString += SK.Text("TOUCH_X_TutorialMail2", "You’ve got a long and adventurous road ahead of you, but remember: you are not alone. Each village on the world map is owned by a real person like yourself. Some may want to see your castle burn, while others will become dear friends and loyal allies as you defend your lands together. Are you ready to rule to world?");
                        }
                        else
                        {
                            bodyString = MailManager.languageSplitString(bodyString);
                        }
                    }

                    


                    List<MailLink> o = new List<MailLink>() { };
                    if (listItem.readOnly)
                    {
                        // Read-only threads label every message with the shared sender label;
                        // other threads use each message's own sender. A message counts as the
                        // player's when its otherUserID matches the signed-in user.
                        addMailBody(bodyString, fromString, item.otherUserID == RemoteServices.Instance.UserID, item.mailTime, o);
                    }
                    else
                    {
                        addMailBody(bodyString, item.otherUser, (item.otherUserID == RemoteServices.Instance.UserID), item.mailTime, o);
                    }

                }
                // "Older Messages" appears only when messages remain past this page.
                if (index + this.messagesPerPage < backendThreadItems.Length)
                {
                    addNavItem(GFXLibrary.TouchArrowDown, SK.Text("Touch_OlderMessages", "Older Messages"), nextMessages);
                }

                // Runs after the page is built, so the cached read flags change only once the
                // thread has been shown.
                markThreadAsRead(mailThreadID);
            }
        }

        

        void forwardMail()
        {
            TouchInterface touchInterface = InterfaceMgr.Instance.GetTouchInterface();
            // Reply and forward open the draft screen for the thread currently shown; threadID is
            // still -1 if no thread was opened.
            touchInterface.ChangeStateNested(new ScreenState_DraftMail(MailManager.MailType.FORWARD, threadID));
        }

        void replyToMail()
        {
            TouchInterface touchInterface = InterfaceMgr.Instance.GetTouchInterface();
            touchInterface.ChangeStateNested(new ScreenState_DraftMail(MailManager.MailType.REPLY, threadID));
        }

        void CreateNewDraftMail()
        {
            TouchInterface touchInterface = InterfaceMgr.Instance.GetTouchInterface();
            touchInterface.ChangeStateNested(new ScreenState_DraftMail());
        }

        /// <summary>
        /// Acts only for a non-negative ID with a cached header that is still unread. It sends the
        /// read status, then marks the header and every cached message as read, so an already-read
        /// thread triggers no further calls.
        /// </summary>
        void markThreadAsRead(long mailThreadID)
        {
            if (mailThreadID >= 0)
            {
                MailThreadListItem threadHeaderListItem = (MailThreadListItem)mailController.storedThreadHeaders[mailThreadID];
                if(threadHeaderListItem!=null)
                {
                    if (!threadHeaderListItem.readStatus)
                    {
                        threadHeaderListItem = (MailThreadListItem)mailController.storedThreadHeaders[mailThreadID];
                        if (threadHeaderListItem != null)
                        {
                            if (!threadHeaderListItem.readStatus)
                            {
                                mailController.SetThreadReadStatus(mailThreadID, true);
                                threadHeaderListItem.readStatus = true;
                                if (mailController.storedThreads[mailThreadID] != null)
                                {
                                    MailThreadItem[] backendThreadItems = (MailThreadItem[])mailController.storedThreads[mailThreadID];
                                    foreach (MailThreadItem item in backendThreadItems)
                                    {
                                        item.readStatus = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        void changeMailFilter()
        {
            // Closes the popover first. A tapped control supplies the new filter through its Data
            // and opens every age band, while the fetch runs with or without one.
            InterfaceMgr.Instance.closePopover();
            CSDControl clickedControl = CSDControl.StaticClickedControl;
            if (clickedControl != null)
            {            
                currentMailFilter = clickedControl.Data;    
                mailController.openYesterday = true;
                mailController.open3Days = true;
                mailController.openThisWeek = true;
                mailController.openThisMonth = true;
                mailController.openAll = true;
                addOption(GFXLibrary.TouchEdit, CreateNewDraftMail);
            }
            mailController.GetMailThreadList(true, currentMailFilter, gotThreads);
        }
    }
}
