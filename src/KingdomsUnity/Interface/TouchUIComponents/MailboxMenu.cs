/*
 * Shows the mailbox as a two-pane menu, with folders on the left and the mail threads of the
 * chosen folder on the right, plus bottom buttons that switch between normal actions and bulk
 * actions on selected threads. LoadMailbox starts two asynchronous MailManager requests, one for
 * folders and one for thread headers. Each callback sets its own loaded flag, and only when both
 * are set does PopulateMenu rebuild both panes and open the Inbox (folder ID -1). Thread rows come
 * from MailManager.Instance.preSortedHeaders in pages of 15, re-sorted after the selected folder
 * ID is set. Bulk move, read and delete update the local caches at once, save them, and queue one
 * server call per thread on an IntervalQueue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Kingdoms;

using AssetLoading;

using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Menu;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.UnityHelpers;

namespace KingdomsUnity.Interface.TouchUIComponents
{	
	internal class MailboxMenu : DoubleSideMenu
	{
		/// <summary>
		/// When set, the next LoadMailbox does a full reload even if both data sets are already
		/// loaded. It is cleared once that reload has been started.
		/// </summary>
		public static bool NeedsRefresh = false;
		
		private TouchSmallButton createFolderBtn;
		private TouchSmallButton deleteFolderBtn;
		
		private List<ThreadItem> selectedThreads = new List<ThreadItem>();
		private CSDButton selectThreadsBtn;
		private TouchTextField searchField;
		
		private DoubleMenuButton sendMailBtn;
		private DoubleMenuButton manageUsersBtn;
		private DoubleMenuButton moveMailsBtn;
		private DoubleMenuButton readMailsBtn;
		private DoubleMenuButton deleteMailsBtn;
		
		private CSDLabel folderMenuMessageLbl;
		private CSDLabel threadsMenuMessageLbl;
		
		/// <summary>
		/// Null until openFolder matches a folder row. addFolders sets it back to null so that the
		/// following openFolder(-1) is not skipped by its early return.
		/// </summary>
		private FolderItem selectedFolderItem = null;
		
		/// <summary>
		/// Position in preSortedHeaders of the next header to consider, not the number of rows
		/// shown. Headers that are skipped still advance it.
		/// </summary>
		private int thread_index = 0;
		/// <summary>
		/// Row limit for the right pane. It grows by 15 on each Show More and goes back to 15 in
		/// displayThreads.
		/// </summary>
		private int numShownThreads = 15;
		
		private bool isSelectingThreads = false;
		private bool isThreadsLoaded = false;
		private bool isFoldersLoaded = false;
		
		public MailboxMenu(int menuWidth)
			: base (menuWidth, 0.7f)
		{
			SetTitle (SK.Text("TOUCH_Z_Mailbox", "Mailbox"));
			SetLeftMenuTitle (SK.Text("TOUCH_Z_Folders", "Folders"));
			SetRightMenuTitle (SK.Text("TOUCH_Z_Mails", "Mails"));
			
			createFolderBtn = new TouchSmallButton(GFXLibrary.TouchPlus);
			createFolderBtn.Size = new System.Drawing.Size((int)(createFolderBtn.Width * 0.85f), (int)(createFolderBtn.Height * 0.85f));
			createFolderBtn.SetColor(Color.FromArgb(175, AssetLoader.styleManager.ButtonConfirmColor()));
			createFolderBtn.setClickDelegate(delegate {
				InterfaceMgr.Instance.GetTouchInterface ().ChangeStateNested (new ScreenState_CreateFolderPopup ());
			});
			createFolderBtn.Visible = false;
			createFolderBtn.SetIconOnly();
			leftMenu_HeaderBgd.addControl (createFolderBtn);
			// The delete button is placed relative to this button's left edge, so this one must be
			// positioned first.
			createFolderBtn.centerVertically (leftMenu_HeaderBgd.Rectangle.Right - createFolderBtn.Width - InterfaceMgr.padding);
			
			deleteFolderBtn = new TouchSmallButton(GFXLibrary.TouchDelete);
			deleteFolderBtn.Size = new System.Drawing.Size((int)(deleteFolderBtn.Width * 0.85f), (int)(deleteFolderBtn.Height * 0.85f));
			deleteFolderBtn.SetColor(Color.FromArgb (225, AssetLoader.styleManager.ButtonCancelColor()));
			deleteFolderBtn.Visible = false;
			deleteFolderBtn.SetIconOnly();
			leftMenu_HeaderBgd.addControl (deleteFolderBtn);
			deleteFolderBtn.centerVertically (createFolderBtn.Rectangle.Left - deleteFolderBtn.Width);
			
			selectThreadsBtn = CSDButton.StandardButton (rightMenu_HeaderBgd.Width/4, (int)(InterfaceMgr.minButtonSize.Height*0.9f));
			selectThreadsBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
			selectThreadsBtn.Text.Text = SK.Text("TOUCH_Z_SelectMails", "Select Mails");
			selectThreadsBtn.Visible = false;
			selectThreadsBtn.setClickDelegate(delegate {
				setThreadSelection(!isSelectingThreads);
			});
			selectThreadsBtn.Text.FitTextInSize();
			rightMenu_HeaderBgd.addControl(selectThreadsBtn);
			selectThreadsBtn.centerVertically(rightMenu_HeaderBgd.Rectangle.Right - selectThreadsBtn.Width);
			
			searchField = new TouchTextField ("txtSearchMails", onTypeSearch, SK.Text("Stats_Seaarch", "Search"), false);
			searchField.Size = new Size (rightMenu_HeaderBgd.Width/4, (int)(InterfaceMgr.minButtonSize.Height*0.9f));
			searchField.Visible = false;
			rightMenu_HeaderBgd.addControl(searchField);
			// Placed to the left of selectThreadsBtn, so it relies on that button's position
			// already being set.
			searchField.centerVertically(selectThreadsBtn.Rectangle.Left - searchField.Width - InterfaceMgr.border);
			
			// addMenuButtons creates sendMailBtn and manageUsersBtn. It must run before the two
			// lines below, which disable them until PopulateMenu enables them.
			addMenuButtons();
			
			sendMailBtn.DisableButton();
			manageUsersBtn.DisableButton();
		}
		
		/// <summary>
		/// True only after both the folder callback and the thread callback have fired since the
		/// last ResetCachedData.
		/// </summary>
		public bool IsLoaded
		{
			get
			{
				return isThreadsLoaded && isFoldersLoaded;
			}
		}
		
		public void PopulateMenu()
		{
			// The right pane's scroll position is read before the panes are cleared and restored
			// afterwards, so a rebuild does not jump back to the top.
			Point rightMenuContentPos = GetRightContentPosition();
			
			ClearLeftMenu();
			ClearRightMenu();
			
			hideLoadingMessage();
			
			createFolderBtn.Visible = true;
			sendMailBtn.EnableButton();
			manageUsersBtn.EnableButton();
			
			addFolders();
			
			// addFolders has just cleared selectedFolderItem, so this call always goes through and
			// selects the Inbox.
			openFolder(-1);
			
			if (IsRightContentDraggable())
				rightMenu_Content.Position = rightMenuContentPos;
		}
		
		/// <summary>
		/// Only clears flags, without touching the panes, so the next LoadMailbox takes the
		/// full-reload path.
		/// </summary>
		public void ResetCachedData()
		{
			isSelectingThreads = false;
			isFoldersLoaded = false;
			isThreadsLoaded = false;
		}
		
		private void openFolder(long folderID)
		{
			// Tapping the folder that is already open does nothing. If no left row has a matching
			// ID, nothing changes either.
			if (selectedFolderItem != null && folderID == selectedFolderItem.FolderID)
				return;
			
			foreach (SideNavItem item in GetLeftMenuItems())
			{
				FolderItem folderItem = item as FolderItem;
				if (folderItem != null && folderItem.FolderID == folderID)
				{
					MailManager.Instance.selectedFolderID = folderID;
					
					if (selectedFolderItem != null)
						selectedFolderItem.IsHighlighted = false;
					
					selectedFolderItem = folderItem;
					selectedFolderItem.IsHighlighted = true;
					
					String folderTitle = selectedFolderItem.FolderTitle;
					SetRightMenuTitle(folderTitle);
					
					deleteFolderBtn.Visible = folderItem.IsDeleteable;
					// The prompt is rebound on every open, so it shows the current folder's title;
					// removeFolder then acts on selectedFolderItem.
					deleteFolderBtn.setConfirmationDelegate (removeFolder, SK.Text("TOUCH_Z_DeleteFolderConfirmation", "Are you sure you want to delete this folder") + ":\n\n" + selectedFolderItem.FolderTitle);
					
					// Opening a folder always leaves selection mode: the bottom buttons, the flag
					// and the selected list are all reset here.
					addMenuButtons();
					
					isSelectingThreads = false;
					selectThreadsBtn.Visible = true;
					selectThreadsBtn.Text.Text = SK.Text("TOUCH_Z_SelectMails", "Select Mails");
					selectThreadsBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
					selectedThreads.Clear();
					
					searchField.Text = string.Empty;
					searchField.Visible = true;
					
					displayThreads();
					
					break;
				}
			}
		}
		
		/// <summary>
		/// Rows are added in a fixed order: the Inbox with ID -1 first, then the first folder
		/// titled exactly "Archive" if there is one, then the rest in mailFolders order. The loop
		/// skips every folder with that title, so the Archive is never listed twice.
		/// </summary>
		private void addFolders()
		{
			selectedFolderItem = null;
			MailManager.Instance.preSortThreadHeaders();
			
			FolderItem inbox = new FolderItem(SK.Text("MailScreen_Inbox", "Inbox"), -1);
			inbox.IsHighlighted = true;
			inbox.setClickDelegate(delegate {
				openFolder(inbox.FolderID);
			});
			AddLeftMenuItem (inbox, true);
			
			MailFolderItem archive = MailManager.Instance.mailFolders.Find(
				delegate(MailFolderItem X) {
					return X.title == "Archive";
				});
			if (archive != null)
			{
				FolderItem archiveItem = new FolderItem(archive.title, archive.mailFolderID);
				archiveItem.setClickDelegate(delegate {
					openFolder(archiveItem.FolderID);
				});
				AddLeftMenuItem (archiveItem, true);
			}
			
			foreach (MailFolderItem mailFolderItem in MailManager.Instance.mailFolders)
			{
				if (mailFolderItem.title == "Archive")
					continue;
				
				// folder is declared inside the loop body, so each click delegate captures its own
				// row.
				FolderItem folder = new FolderItem(mailFolderItem.title, mailFolderItem.mailFolderID);
				folder.setClickDelegate(delegate {
					openFolder(folder.FolderID);
				});
				AddLeftMenuItem (folder, true);
			}
		}
		
		/// <summary>
		/// Restarts paging from the first header. If no row ends up shown, a "No Items" row with no
		/// click action is added.
		/// </summary>
		private void displayThreads()
		{
			ClearRightMenu();
			
			thread_index = 0;
			numShownThreads = 15;
			MailManager.Instance.preSortThreadHeaders();
			
			addThreads();
			
			if (GetRightMenuItems().Count() == 0)
				AddRightMenuItem(GFXLibrary.TouchCross, SK.Text("Touch_NoItems", "No Items"), null);
		}
		
		/// <summary>
		/// Updates each folder's unread count and binds its click to openFolder again. The move
		/// flow calls it after chooseFolderToMoveThreads has given folders confirmation delegates.
		/// </summary>
		private void refreshFolders()
		{
			foreach (SideMenuItem item in GetLeftMenuItems())
			{
				FolderItem folder = item as FolderItem;
				if (folder != null)
				{
					folder.UpdateUnreadThreads();
					folder.setClickDelegate(delegate {
						openFolder(folder.FolderID);
					});
				}
			}
		}
		
		/// <summary>
		/// numShown counts rows already in the pane, so each call only tops the list up to
		/// numShownThreads. For example, with 40 valid headers the first call shows headers 0–14
		/// and leaves thread_index at 15. Show More then raises the limit to 30, counts 15 rows and
		/// adds headers 15–29.
		/// </summary>
		private void addThreads()
		{
			int numShown = GetRightMenuItems().Count();
			
			while (thread_index < MailManager.Instance.preSortedHeaders.Count && numShown < numShownThreads)
			{
				MailThreadListItem item = MailManager.Instance.preSortedHeaders[thread_index];
				
				//This way only real mail threads are added and not just consecutive ids until the next mail thread is found.
				if( item.mailThreadID >= 0 )
				{
					ThreadItem threadItem = addThreadItem (item);
					if(threadItem != null)
						numShown += 1;
				}
				thread_index++;
			}
			
			// Show More appears whenever any header is left unread, even if all the remaining ones
			// would be skipped; tapping it then adds nothing.
			if (thread_index < MailManager.Instance.preSortedHeaders.Count)
			{
				SideMenuItem item = AddRightMenuItem (GFXLibrary.TouchPlus, SK.Text("TOUCH_Z_ShowMore", "Show More"), null);
				item.SetColor (AssetLoader.styleManager.ButtonConfirmColor());
				item.setClickDelegate (delegate {
					// The delegate removes its own row before counting rows, so the button is not
					// counted toward the new limit.
					RemoveRightMenuItem (item);
					numShownThreads += 15;
					addThreads ();
				});
			}
		}
		
		/// <summary>
		/// Callback for the incremental fetch. The first right row is treated as the newest known
		/// thread. Headers above its ID are inserted at rows 0, 1, 2 and so on, which keeps them in
		/// sorted order at the top. For example, with headers 9, 8, 7 and 7 shown first, 9 goes to
		/// row 0, 8 to row 1, and numNewThreads becomes 2. If the first row is not a thread, such
		/// as the "No Items" row, nothing is added.
		/// </summary>
		private void addOnlyNewThreads()
		{
			MailManager.Instance.preSortThreadHeaders();
			
			int numNewThreads = 0;
			int numNewRows = 0;
			if (GetRightMenuItems().Count() > 0)
			{
				ThreadItem firstThread = GetRightMenuItems().First() as ThreadItem;
				if (firstThread != null)
				{
					for (int i = 0; i < MailManager.Instance.preSortedHeaders.Count; i++)
					{
						MailThreadListItem item = MailManager.Instance.preSortedHeaders[i];
						if( item.mailThreadID < 0 )
							continue;
						
						if (item.mailThreadID != firstThread.thread.mailThreadID)
						{
							if (addThreadItem (item, numNewRows) != null)
								numNewRows++;
							// This is counted even when addThreadItem refuses the thread, because
							// it counts headers consumed, not rows.
							numNewThreads++;
						}
						else
							break;
					}
				}
			}
			
			// Moves the paging position past the headers now shown at the top, so Show More does
			// not add them a second time.
			thread_index += numNewThreads;
				
			if (numNewThreads > 0)
				refreshFolders();
		}
		
		/// <summary>
		/// An index of -1 appends the row and 0 or more inserts it at that row. If any participant
		/// is blocked the row is marked as blocked. With AggressiveBlocking on it returns null and
		/// adds no row, and callers only count rows when the result is not null.
		/// </summary>
		private ThreadItem addThreadItem(MailThreadListItem listItem, int index = -1)
		{
			bool isBlocked = false;
			if( listItem.otherUser != null )
			{
				foreach( string user in listItem.otherUser )
				{
					if (MailManager.Instance.IsBlocked(user))
					{
						isBlocked = true;
						break;
					}
				}
				if (isBlocked && MailManager.Instance.AggressiveBlocking)
					return null;
			}

			ThreadItem item = new ThreadItem (listItem, isBlocked);
			
			if (index >= 0)
				AddRightMenuItem (item, index, true);
			else
				AddRightMenuItem (item, true);
			
			item.Initialise ();
			item.SetSelectionActive (isSelectingThreads);
			
			// The click action depends on the current mode: it toggles membership in
			// selectedThreads while selecting, and opens the thread otherwise.
			if (isSelectingThreads)
			{
				if( selectedThreads.Contains (item) )
					selectThread (item);
				item.setClickDelegate (delegate {
					if (selectedThreads.Contains(item))
						unselectThread (item);
					else
						selectThread (item);
				});
			} else
			{
				item.setClickDelegate (delegate {
					viewThread (item);
				});
			}
			
			return item;
		}
		
		/// <summary>
		/// Clears the selection both when entering and when leaving the mode. ClearButtons swaps
		/// the bottom button set, and the bulk buttons start disabled until a thread is picked.
		/// </summary>
		private void setThreadSelection(bool isActive)
		{
			selectedThreads.Clear();
			isSelectingThreads = isActive;
			
			if (isActive)
			{
				selectThreadsBtn.Text.Text = SK.Text("TOUCH_Z_StopSelection", "Stop Selection");
				selectThreadsBtn.Text.FitTextInSize();
				selectThreadsBtn.SetColor (AssetLoader.styleManager.ButtonCancelColor());
				
				addMailSelectionButtons();
			} else
			{
				selectThreadsBtn.Text.Text = SK.Text("TOUCH_Z_SelectMails", "Select Mails");
				selectThreadsBtn.Text.FitTextInSize();
				selectThreadsBtn.SetColor (AssetLoader.styleManager.ButtonNormalColor());
					
				addMenuButtons();
			}
			
			// Rows that already exist are rebound so that their taps match the new mode.
			// threadItem is declared per iteration, so each closure keeps its own row.
			foreach (SideMenuItem item in GetRightMenuItems())
			{
				ThreadItem threadItem = item as ThreadItem;
				if (threadItem != null)
				{
					threadItem.SetSelectionActive(isSelectingThreads);
					if( isSelectingThreads )
					{
						threadItem.setClickDelegate (delegate {
							if (selectedThreads.Contains(threadItem))
								unselectThread (threadItem);
							else
								selectThread (threadItem);
						});
					} else
					{
						threadItem.setClickDelegate (delegate {
							viewThread (threadItem);
						});
					}
				}
			}
		}
		
		/// <summary>
		/// Any selection enables all three bulk buttons. unselectThread disables them again only
		/// when the list becomes empty.
		/// </summary>
		private void selectThread(ThreadItem item)
		{
			item.SelectThread();
			selectedThreads.Add (item);
			
			moveMailsBtn.EnableButton();
			readMailsBtn.EnableButton();
			deleteMailsBtn.EnableButton();
		}
		
		private void unselectThread(ThreadItem item)
		{
			item.UnselectThread();
			selectedThreads.Remove (item);
			
			if (selectedThreads.Count == 0)
			{
				moveMailsBtn.DisableButton();
				readMailsBtn.DisableButton();
				deleteMailsBtn.DisableButton();
			}
		}
		
		/// <summary>
		/// The folder is dropped from the local list before the server call, which is passed no
		/// callback. PopulateMenu then rebuilds both panes and returns to the Inbox.
		/// </summary>
		private void removeFolder()
		{
			InterfaceMgr.Instance.closePopover();
			
			MailFolderItem folder = MailManager.Instance.mailFolders.Find(
				delegate(MailFolderItem X) {
					return X.mailFolderID == selectedFolderItem.FolderID;
				});
			MailManager.Instance.mailFolders.Remove(folder);
			
			MailManager.Instance.RemoveFolder(selectedFolderItem.FolderID, null);
			
			PopulateMenu();
		}
		
		private void addMenuButtons()
		{
			ClearButtons();
			
			sendMailBtn = AddButton(GFXLibrary.TouchEdit, AssetLoader.styleManager.ButtonConfirmColor(), SK.Text("UserInfoScreen_Send_Mail", "Send Mail"), changeToSendMail);
			manageUsersBtn = AddButton(GFXLibrary.TouchPlayer, AssetLoader.styleManager.ButtonNormalColor(), SK.Text("TOUCH_Z_ManageUsers", "Manage Users"), changeToManageUsers);
		}
		
		private void addMailSelectionButtons()
		{
			ClearButtons();
			
			moveMailsBtn = AddButton(GFXLibrary.TouchMoveFolder, AssetLoader.styleManager.ButtonNormalColor(), SK.Text("TOUCH_Z_MoveSelectedMails", "Move Mails"), chooseFolderToMoveThreads);
			moveMailsBtn.DisableButton ();
			
			readMailsBtn = AddButton(GFXLibrary.TouchPreview, AssetLoader.styleManager.ButtonNormalColor(), SK.Text("TOUCH_Z_MarkAsRead", "Read Mails"), readSelectedThreads);
			readMailsBtn.DisableButton ();
			
			deleteMailsBtn = AddButton(GFXLibrary.TouchDelete, AssetLoader.styleManager.ButtonCancelColor(), SK.Text("TOUCH_Z_DeleteSelectedmails", "Delete Mails"), null);
			deleteMailsBtn.setConfirmationDelegate (deleteSelectedThreads, SK.Text("TOUCH_Z_DeleteMailConfirmation", "Are you sure you want to Delete All the selected mails") + " ?");
			deleteMailsBtn.DisableButton ();
		}
		
		/// <summary>
		/// Clears the shared draft so that no earlier subject, body, recipients or thread ID
		/// carries into the new mail.
		/// </summary>
		private void changeToSendMail()
		{
			MailManager.Instance.CurrentDraft.Subject = string.Empty;
			MailManager.Instance.CurrentDraft.Body = string.Empty;
			MailManager.Instance.CurrentDraft.Recipients.ClearRecipients ();
			
			MailManager.Instance.CurrentDraft.threadID = -1;
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_DraftMail(MailManager.MailType.NORMAL));
		}
		
		private void changeToManageUsers()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ManageMailUsers(ManageMailUsersMenu.MenuCategory.ManageUsers));
		}
		
		/// <summary>
		/// The local read flag is set before refreshFolders so that the unread counts already
		/// reflect this thread. The server update follows, and then the thread screen opens.
		/// </summary>
		private void viewThread(ThreadItem item)
		{
			item.thread.readStatus = true;
			item.IsHighlighted = false;
			
			refreshFolders();
			MailManager.Instance.SetThreadReadStatus(item.thread.mailThreadID, true);
			
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewThread(item.thread.mailThreadID));
		}
		
		/// <summary>
		/// Turns the folder pane into a picker for the destination. Thread rows and header controls
		/// are hidden, the Move button becomes Cancel, and each folder gets a confirmation that
		/// moves the selection. The prompt reuses threadsMenuMessageLbl, which showLoadingMessage
		/// creates.
		/// </summary>
		private void chooseFolderToMoveThreads()
		{
			ClearRightMenu();
			
			threadsMenuMessageLbl.Visible = true;
			threadsMenuMessageLbl.Text = SK.Text("TOUCH_Z_ChooseFolder_MoveMails", "Choose a folder to move the selected mails to.");
			
			moveMailsBtn.ChangeText(SK.Text("GENERIC_Cancel", "Cancel"));
			moveMailsBtn.SetColor(AssetLoader.styleManager.ButtonCancelColor());
			moveMailsBtn.setClickDelegate(delegate {
				setThreadSelection(false);
				threadsMenuMessageLbl.Visible = false;
				
				createFolderBtn.Visible = true;
				// A thread list is only shown after openFolder has set selectedFolderItem, so it
				// is not null here.
				deleteFolderBtn.Visible = selectedFolderItem.IsDeleteable;
				selectThreadsBtn.Visible = true;
				searchField.Visible = true;
				
				refreshFolders();
				displayThreads();
			});
			
			readMailsBtn.DisableButton ();
			deleteMailsBtn.DisableButton ();
			
			createFolderBtn.Visible = false;
			deleteFolderBtn.Visible = false;
			selectThreadsBtn.Visible = false;
			searchField.Visible = false;
			
			foreach(SideMenuItem item in GetLeftMenuItems())
			{
				FolderItem folder = item as FolderItem;
				if( folder != null )
				{				
					// The ID is copied into a local so that each folder's delegate moves the
					// selection to its own folder.
					long folderID = folder.FolderID;
					folder.setConfirmationDelegate (delegate {
						moveSelectedThreads (folderID);
					}, SK.Text("TOUCH_Z_MoveMailConfirmation", "Are you sure you want to Move All the selected mails") + "?");
				}
			}
		}
		
		private void moveSelectedThreads(long folderID)
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			
			IntervalQueue intervals = new IntervalQueue();
			foreach (ThreadItem item in selectedThreads)
			{
				long threadID = item.thread.mailThreadID;
				
				intervals.AddDelegate (delegate {
					RemoteServices.Instance.MoveToMailFolder (threadID, folderID);
				});
				
				// The cached header is updated at once, so the re-sort in displayThreads already
				// sees the thread in its new folder.
				MailThreadListItem threadListItem = (MailThreadListItem)MailManager.Instance.storedThreadHeaders[threadID];
				threadListItem.folderID = folderID;
			}
			// Starts running the queued server calls, with 0.2 passed as the interval.
			intervals.Start(0.2f);
			
			MailManager.Instance.saveMail ();
			
			setThreadSelection(false);
			threadsMenuMessageLbl.Visible = false;
			
			createFolderBtn.Visible = true;
			deleteFolderBtn.Visible = selectedFolderItem.IsDeleteable;
			selectThreadsBtn.Visible = true;
			searchField.Visible = true;
			
			refreshFolders();
			displayThreads();
		}
		
		/// <summary>
		/// Marks each selected thread as read: its cached header, every cached message in
		/// storedThreads for it, and the server status through the queue. Rows whose ID is negative
		/// or that have no cached header are skipped, apart from losing their highlight. The rows
		/// stay in place; only the unread counts are refreshed.
		/// </summary>
		private void readSelectedThreads()
		{
			IntervalQueue intervals = new IntervalQueue();
			bool isRead = true;
			
			foreach (ThreadItem item in selectedThreads)
			{
				item.IsHighlighted = false;
				
				long mailID = item.thread.mailThreadID;
				
				if( mailID >= 0 )
				{					
					MailThreadListItem threadListItem = (MailThreadListItem)MailManager.Instance.storedThreadHeaders[mailID];
					if( threadListItem != null )
					{
						threadListItem.readStatus = isRead;
						
						if( MailManager.Instance.storedThreads[mailID] != null)
						{
							MailThreadItem[] threads = (MailThreadItem[])MailManager.Instance.storedThreads[mailID];
							foreach( MailThreadItem thread in threads )
								thread.readStatus = isRead;
						}
						
						intervals.AddDelegate (delegate {
							MailManager.Instance.SetThreadReadStatus(mailID, isRead);
						});
					}
				}
			}
			
			intervals.Start (0.2f);
			MailManager.Instance.saveMail ();
			
			setThreadSelection(false);
			refreshFolders();
		}
		
		/// <summary>
		/// Rows are removed at once and the cache entries for each ID are set to null.
		/// displayThreads is not called, so the paging position stays the same and the list is not
		/// topped up.
		/// </summary>
		private void deleteSelectedThreads()
		{
			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			
			IntervalQueue intervals = new IntervalQueue();
			foreach (ThreadItem item in selectedThreads)
			{
				long mailID = item.thread.mailThreadID;
				if( mailID >= 0 )
				{					
					RemoveRightMenuItem (item);
					
					intervals.AddDelegate (delegate {
						RemoteServices.Instance.DeleteMailThread(mailID);
					});
					
					MailManager.Instance.storedThreads[mailID] = null;
					MailManager.Instance.storedThreadHeaders[mailID] = null;
				}
			}
			intervals.Start(0.2f);
			
			MailManager.Instance.saveMail ();
			setThreadSelection(false);
			
			refreshFolders();
		}
		
		private void onTypeSearch(object sender, EventArgs e)
		{
			// Both sides are lowercased, so matching ignores case. Under 3 characters the normal
			// paged list comes back.
			string search = searchField.Text.ToLower();
			if (string.IsNullOrEmpty(search) || search.Length < 3)
			{
				displayThreads();
				return;
			}
			
			ClearRightMenu();
			
			// Only the first participant's name is searched. All matches are listed with no paging
			// and no Show More row.
			for(int i = 0; i < MailManager.Instance.preSortedHeaders.Count; i++)
			{
				MailThreadListItem item = MailManager.Instance.preSortedHeaders[i];
				if (item.mailThreadID >= 0 && item.otherUser != null && item.otherUser.Length > 0 && item.otherUser[0] != null && item.otherUser[0].ToLower().Contains(search))
				{
					this.addThreadItem(item);
				}
			}
		}
		
		/// <summary>
		/// Does a full reload when data is missing or NeedsRefresh is set. Otherwise it only
		/// fetches threads newer than the top row.
		/// </summary>
		public void LoadMailbox()
		{
			if (!IsLoaded || NeedsRefresh)
			{
				ClearLeftMenu();
				ClearRightMenu();
				
				showLoadingMessage();
				
				loadFolders();
				loadThreads();
				
				NeedsRefresh = false;
			} else
			{
				loadNewThreads();
			}
		}
		
		private void loadFolders()
		{
			MailManager.Instance.getFolders(onGotFolders);
		}
		
		private void loadThreads()
		{
			ClearRightMenu();

			MailManager.Instance.openYesterday = true;
			MailManager.Instance.open3Days = true;
			MailManager.Instance.openThisWeek = true;
			MailManager.Instance.openThisMonth = true;
			MailManager.Instance.openAll = true;

			// onGotThreads runs when the header list arrives.
			MailManager.Instance.GetMailThreadList (true, 5, onGotThreads);
		}
		
		private void loadNewThreads()
		{
			// The callback is addOnlyNewThreads, which inserts rows and leaves the rest of the
			// pane as it is.
			MailManager.Instance.GetMailThreadList (false, 1, addOnlyNewThreads);
			
			MailManager.Instance.openYesterday = true;
			MailManager.Instance.open3Days = true;
			MailManager.Instance.openThisWeek = true;
			MailManager.Instance.openThisMonth = true;
			MailManager.Instance.openAll = true;
		}
		
		/// <summary>
		/// Whichever callback arrives second triggers PopulateMenu, so the order in which the
		/// requests finish does not matter.
		/// </summary>
		private void onGotFolders()
		{
			isFoldersLoaded = true;
			
			if (IsLoaded)
				PopulateMenu();
		}
		
		private void onGotThreads()
		{
			isThreadsLoaded = true;
			
			if (IsLoaded)
				PopulateMenu();
		}
		
		/// <summary>
		/// Both labels are created on the first call and reused afterwards; later calls reset their
		/// text and size. The text must be reset because chooseFolderToMoveThreads puts its own
		/// prompt in threadsMenuMessageLbl.
		/// </summary>
		private void showLoadingMessage()
		{
			if (folderMenuMessageLbl == null)
			{
				folderMenuMessageLbl = CSDLabel.HeaderText();
				folderMenuMessageLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				folderMenuMessageLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
				folderMenuMessageLbl.SetColor(AssetLoader.styleManager.LightTextColor());
				folderMenuMessageLbl.Text = SK.Text("TOUCH_Z_LoadingFolder", "Loading Folders");
				folderMenuMessageLbl.Size = new Size (leftMenu.Width - InterfaceMgr.border * 2, leftMenu.Height - leftMenu_HeaderBgd.Height);
				folderMenuMessageLbl.Position = new Point (InterfaceMgr.border, leftMenu_HeaderBgd.Rectangle.Bottom);
				leftMenu.addControl (folderMenuMessageLbl);
			} else
			{
				folderMenuMessageLbl.Text = SK.Text("TOUCH_Z_LoadingFolder", "Loading Folders");
				folderMenuMessageLbl.Size = new Size (leftMenu.Width - InterfaceMgr.border * 2, leftMenu.Height - leftMenu_HeaderBgd.Height);
			}
			
			if (threadsMenuMessageLbl == null)
			{
				threadsMenuMessageLbl = CSDLabel.HeaderText();
				threadsMenuMessageLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
				threadsMenuMessageLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize());
				threadsMenuMessageLbl.SetColor(AssetLoader.styleManager.LightTextColor());
				threadsMenuMessageLbl.Text = SK.Text("TOUCH_Z_LoadingMails", "Loading Mails");
				threadsMenuMessageLbl.Size = new Size (rightMenu.Width - InterfaceMgr.border * 2, rightMenu.Height - rightMenu_HeaderBgd.Height);
				threadsMenuMessageLbl.Position = new Point (InterfaceMgr.border, rightMenu_HeaderBgd.Rectangle.Bottom);
				rightMenu.addControl (threadsMenuMessageLbl);
			} else
			{
				threadsMenuMessageLbl.Text = SK.Text("TOUCH_Z_LoadingMails", "Loading Mails");
				threadsMenuMessageLbl.Size = new Size (rightMenu.Width - InterfaceMgr.border * 2, rightMenu.Height - rightMenu_HeaderBgd.Height);
			}
			
			searchField.Visible = false;
			selectThreadsBtn.Visible = false;
			
			folderMenuMessageLbl.Visible = true;
			threadsMenuMessageLbl.Visible = true;
		}
		
		/// <summary>
		/// Expects the labels created by showLoadingMessage. It also shows the search field and the
		/// select button again.
		/// </summary>
		private void hideLoadingMessage()
		{
			searchField.Visible = true;
			selectThreadsBtn.Visible = true;
			
			folderMenuMessageLbl.Visible = false;
			threadsMenuMessageLbl.Visible = false;
		}
	}
}
