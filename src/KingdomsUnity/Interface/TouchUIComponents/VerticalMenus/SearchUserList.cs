using System;
using System.Collections.Generic;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus
{
	/// <summary>
	/// Side menu that searches players by name. On its own a tapped name opens that player's
	/// info; for mail it fills a recipient list, starting from the recent and favourite names, and
	/// a tapped name is added to or removed from the list.
	/// </summary>
	class SearchUserList : TouchSideMenu
	{
		RecipientList recipients;
		RecipientSearchType searchType = RecipientSearchType.Search;

		public void populateMenu()
		{
			recipients = null;
			ClearOptions();
			ClearContent();
			AddSearchBar(onTypeSearch);
		}

		public void populateMenuForMail(RecipientList recipientList)
		{
			recipients = recipientList;
			ClearOptions();
			ClearContent();
			AddSearchBar(onTypeSearch);
			addOption(GFXLibrary.TimeIcon, delegate { showList(RecipientSearchType.Recent); });
			addOption(GFXLibrary.TouchPlayer, delegate { showList(RecipientSearchType.Favourites); });
			showList(RecipientSearchType.Recent);
		}

		/// <summary>
		/// The chosen recipients come first, then the names of the chosen list that are not
		/// chosen yet.
		/// </summary>
		void showList(RecipientSearchType type)
		{
			searchType = type;
			ClearContent();
			List<string> names = new List<string>(recipients.GetRecipients());
			foreach (string name in type == RecipientSearchType.Favourites ? MailManager.Instance.favourites : MailManager.Instance.recipientHistory)
			{
				if (!recipients.ContainsRecipient(name))
				{
					names.Add(name);
				}
			}
			addNames(names.ToArray());
		}

		void onTypeSearch(object sender, EventArgs e)
		{
			string search = GetSearchString();
			// Searches start from two letters; fewer show the list chosen before.
			if (search.Length < 2)
			{
				if (recipients != null && searchType != RecipientSearchType.Search)
				{
					showList(searchType);
				}
				return;
			}
			MailManager.Instance.resetUpdateTimer();
			RemoteServices.Instance.set_GetMailUserSearch_UserCallBack(onGotSearch);
			RemoteServices.Instance.GetMailUserSearch(search);
		}

		void onGotSearch(GetMailUserSearch_ReturnType returnData)
		{
			if (returnData.Success)
			{
				ClearContent();
				addNames(returnData.mailUsersSearch ?? new string[0]);
				if (returnData.mailUsersSearch == null || returnData.mailUsersSearch.Length == 0)
				{
					addMenuItem(GFXLibrary.TouchCross, SK.Text("Touch_NoItems", "No Items"), null);
				}
			}
		}

		void addNames(string[] names)
		{
			foreach (string name in names)
			{
				SideNavItem item = addNavItem(GFXLibrary.TouchPlayer, name, onClickName);
				item.dataObject = name;
				item.IsHighlighted = recipients != null && recipients.ContainsRecipient(name);
			}
		}

		void onClickName()
		{
			SideMenuItem item = (SideMenuItem)StaticClickedControl;
			string name = (string)item.dataObject;
			if (recipients != null)
			{
				if (recipients.ContainsRecipient(name))
				{
					recipients.RemoveRecipient(name);
				}
				else
				{
					recipients.AddRecipient(name);
				}
				item.IsHighlighted = recipients.ContainsRecipient(name);
			}
			else
			{
				RemoteServices.Instance.set_GetUserIDFromName_UserCallBack(onGotUserID);
				RemoteServices.Instance.GetUserIDFromName(name);
			}
		}

		void onGotUserID(GetUserIDFromName_ReturnType returnData)
		{
			if (returnData.Success && returnData.userID != -1)
			{
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_UserInfo(returnData.userID));
			}
		}
	}
}
