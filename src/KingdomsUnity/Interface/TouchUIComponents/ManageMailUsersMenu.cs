/*
 * Runs a side menu that starts on a two-entry page and opens either the favourite mail users or
 * the blocked ones. The current sub-list is held in category, which every redraw reads;
 * PopulateMenu only replaces it while the menu is on the top page. Typing two or more characters
 * asks the server for matching names and shows them as add entries. Adding or removing a name
 * updates the list held by MailManager and redraws the sub-list.
 */
using System;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// Side menu for the mail users: the favourite names kept on the server and the names blocked
	/// on this device. A name typed in the search is added to the list shown; a listed name is
	/// taken off it after a confirmation.
	/// </summary>
	class ManageMailUsersMenu : TouchSideMenu
	{
		public enum MenuCategory
		{
			ManageUsers,
			Favourites,
			Blocked
		}

		MenuCategory category = MenuCategory.ManageUsers;
		string search = string.Empty;

		public void ResetCategory()
		{
			category = MenuCategory.ManageUsers;
		}

		public void ResetSearch()
		{
			search = string.Empty;
		}

		public void PopulateMenu(MenuCategory menuCategory)
		{
			// The chosen sub-list is kept while returning to this menu.
			if (category == MenuCategory.ManageUsers)
			{
				category = menuCategory;
			}
			ClearOptions();
			ClearContent();

			switch (category)
			{
				case MenuCategory.ManageUsers:
					SetTitle(SK.Text("TOUCH_Z_ManageUsers", "Manage Users"));
					addNavItem(GFXLibrary.TouchPlayer, SK.Text("MailUserPopup_Favourites", "Favourites"), delegate { category = MenuCategory.Favourites; PopulateMenu(category); });
					addNavItem(GFXLibrary.TouchLock, SK.Text("TOUCH_Z_BlockedUsers", "Blocked Users"), delegate { category = MenuCategory.Blocked; PopulateMenu(category); });
					break;
				case MenuCategory.Favourites:
					AddSearchBar(onTypeSearch);
					// The back arrow must reset category itself, because PopulateMenu keeps a
					// sub-list category whatever it is passed.
					addOption(GFXLibrary.TouchArrowLeft, delegate { category = MenuCategory.ManageUsers; PopulateMenu(category); });
					addUsers(MailManager.Instance.favourites);
					break;
				case MenuCategory.Blocked:
					AddSearchBar(onTypeSearch);
					addOption(GFXLibrary.TouchArrowLeft, delegate { category = MenuCategory.ManageUsers; PopulateMenu(category); });
					addUsers(MailManager.Instance.getBlockedList());
					break;
			}
		}

		void addUsers(List<string> users)
		{
			foreach (string name in users)
			{
				string user = name;
				SideMenuItem item = addMenuItem(GFXLibrary.TouchPlayer, GFXLibrary.TouchDelete, user, null);
				// Each entry's delete action asks for confirmation, showing the name, before
				// removeUser runs.
				item.setActionDelegate(delegate { removeUser(user); }, true, SK.Text("TOUCH_Z_RemoveUserConfirmation", "Are you sure you want to remove this user") + ":\n\n" + user);
			}
		}

		void onTypeSearch(object sender, EventArgs e)
		{
			search = GetSearchString();
			// Fewer than two characters sends no request and leaves the list as it is.
			if (search.Length < 2)
			{
				return;
			}
			// The callback is set before the request so that the reply reaches onGotSearch.
			RemoteServices.Instance.set_GetMailUserSearch_UserCallBack(onGotSearch);
			RemoteServices.Instance.GetMailUserSearch(search);
		}

		void onGotSearch(GetMailUserSearch_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				return;
			}
			ClearContent();
			// A null result list is treated as empty, which leaves the content cleared.
			foreach (string name in returnData.mailUsersSearch ?? new string[0])
			{
				string user = name;
				addNavItem(GFXLibrary.TouchPlus, user, delegate { addUser(user); });
			}
		}

		void addUser(string name)
		{
			if (category == MenuCategory.Favourites)
			{
				// Names already present are skipped, so no duplicate is stored or sent to the
				// server.
				if (!MailManager.Instance.favourites.Contains(name))
				{
					MailManager.Instance.favourites.Add(name);
					RemoteServices.Instance.AddUserToFavourites(name);
				}
			}
			else
			{
				List<string> blocked = MailManager.Instance.getBlockedList();
				if (!blocked.Contains(name))
				{
					blocked.Add(name);
					MailManager.Instance.updateBlockedList(blocked);
					// Flags the mailbox menu to refresh after the block list changes.
					MailboxMenu.NeedsRefresh = true;
				}
			}
			PopulateMenu(category);
		}

		void removeUser(string name)
		{
			// Closes the confirmation popover before the list is rebuilt.
			InterfaceMgr.Instance.closePopover();
			if (category == MenuCategory.Favourites)
			{
				MailManager.Instance.favourites.Remove(name);
				RemoteServices.Instance.RemoveUserFromFavourites(name);
			}
			else
			{
				List<string> blocked = MailManager.Instance.getBlockedList();
				blocked.Remove(name);
				MailManager.Instance.updateBlockedList(blocked);
				MailboxMenu.NeedsRefresh = true;
			}
			PopulateMenu(category);
		}
	}
}
