using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Mailbox row for one thread: its correspondents, subject and date. Unread threads are
	/// highlighted, threads with a blocked correspondent are dimmed, and in selection mode a tick
	/// box shows whether the row is selected.
	/// </summary>
	class ThreadItem : SideMenuItem
	{
		public MailThreadListItem thread;

		readonly bool isBlocked;
		readonly CSDImage tickBox = new CSDImage();
		readonly CSDLabel dateLbl = CSDLabel.BodyText();

		public ThreadItem(MailThreadListItem listItem, bool isBlocked)
		{
			thread = listItem;
			this.isBlocked = isBlocked;
		}

		/// <summary>
		/// Builds the row once it has its size from the menu.
		/// </summary>
		public void Initialise()
		{
			string users = thread.otherUser != null ? string.Join(", ", thread.otherUser) : string.Empty;
			Icon = thread.readOnly ? GFXLibrary.TouchMailIcon : GFXLibrary.TouchPlayer;
			Text = users + "\n" + MailManager.Instance.GetSubject(thread);
			IsHighlighted = !thread.readStatus;
			if (isBlocked)
			{
				Alpha = 0.3f;
				ActionImage = (UnityImage)GFXLibrary.TouchLock;
			}

			dateLbl.Alignment = CSD_Text_Alignment.CENTER_RIGHT;
			dateLbl.SetColor(AssetLoader.styleManager.LightTextColor());
			dateLbl.Text = thread.mailTime.ToShortDateString();
			dateLbl.Size = new Size(Width / 3, Height);
			dateLbl.Position = new Point(Width - dateLbl.Width - InterfaceMgr.minButtonSize.Width, 0);
			addControl(dateLbl);

			tickBox.Image = GFXLibrary.TouchTickboxUnticked;
			tickBox.Size = InterfaceMgr.IconSize;
			tickBox.Visible = false;
			addControl(tickBox);
			tickBox.centerVertically(Width - tickBox.Width - InterfaceMgr.padding);
		}

		public void SetSelectionActive(bool active)
		{
			tickBox.Image = GFXLibrary.TouchTickboxUnticked;
			tickBox.Size = InterfaceMgr.IconSize;
			tickBox.Visible = active;
			actionIcon.Visible = !active && isBlocked;
		}

		public void SelectThread()
		{
			tickBox.Image = GFXLibrary.TouchTickboxTicked;
			tickBox.Size = InterfaceMgr.IconSize;
		}

		public void UnselectThread()
		{
			tickBox.Image = GFXLibrary.TouchTickboxUnticked;
			tickBox.Size = InterfaceMgr.IconSize;
		}
	}
}
