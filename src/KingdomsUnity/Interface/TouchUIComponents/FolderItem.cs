using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Mailbox folder row, titled with the folder name and its count of unread threads. The
	/// inbox (ID -1) and the archive cannot be deleted.
	/// </summary>
	class FolderItem : SideNavItem
	{
		public long FolderID { get; private set; }
		public string FolderTitle { get; private set; }

		public FolderItem(string title, long folderID)
		{
			FolderTitle = title;
			FolderID = folderID;
			Icon = GFXLibrary.TouchMailFolder;
			UpdateUnreadThreads();
		}

		public bool IsDeleteable
		{
			get { return FolderID != -1 && FolderTitle != "Archive"; }
		}

		public void UpdateUnreadThreads()
		{
			int unread = 0;
			foreach (MailThreadListItem header in MailManager.Instance.storedThreadHeaders.Values)
			{
				if (header != null && header.folderID == FolderID && !header.readStatus)
				{
					unread++;
				}
			}
			Text = unread > 0 ? FolderTitle + " (" + unread + ")" : FolderTitle;
		}
	}
}
