/*
 * Builds and refreshes the touch Politics screen, a two-panel menu whose left side holds four
 * filter rows (houses, all factions, invites, applications) and whose right side lists the entries
 * for the chosen filter. Every filter click goes through PopulateMenu, which records the category,
 * rebuilds the bottom action buttons, updates the invite and application counts and the header
 * buttons, then hands off to one populate method that clears and refills the right list. The
 * all-factions view either pages through the world's faction array with a trailing "Load more" row
 * or, when SearchString is set, lists every name match at once. Search edits and RefreshMenu call
 * back into PopulateMenu with the stored category.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	internal class PoliticsMenu : DoubleSideMenu
	{
		/// <summary>
		/// Category last passed to PopulateMenu; RefreshMenu reuses it to rebuild the same view.
		/// </summary>
		private PoliticsMenu.PoliticsCategory m_currentCategory;

		/// <summary>
		/// Page size used when the all-factions view is rebuilt from the start; zero or less makes
		/// populateAllFactions load 50.
		/// </summary>
		public int NumberOfFactionsToLoad;

		private SideMenuItem m_housesBtn;

		private SideMenuItem m_allFactionsBtn;

		private SideMenuItem m_factionInvitesBtn;

		private SideMenuItem m_factionApplicationsBtn;

		private TouchTextField m_factionSearchField;

		private HouseComparer m_houseComparer = new HouseComparer();

		private CSDButton m_myFactionBtn;

		private CSDButton m_myHouseBtn;

		/// <summary>
		/// Base row size for right-menu items: full right-content width, one text field tall.
		/// </summary>
		private Size m_itemSize;

		public enum PoliticsCategory
		{
			Houses,

			Factions_ALL,

			Factions_Invites,

			Factions_Applications
		}

		/// <summary>
		/// Active faction filter; a non-empty value makes the all-factions view list search matches
		/// instead of paging.
		/// </summary>
		public string SearchString;

		public PoliticsMenu(int menuWidth) : base(menuWidth, 0.7f)
		{
			SetTitle(SK.Text("Touch_Politics", "Politics"));
			SetLeftMenuTitle(SK.Text("TOUCH_Y_Filters", "Filters"));
			m_itemSize = new Size(rightMenu_Content.Width, InterfaceMgr.textFieldheight);
			m_housesBtn = AddLeftMenuItem(GFXLibrary.TouchTrumpet, SK.Text("TOUHC_Z_Houses", "Houses"), null);
			m_housesBtn.setClickDelegate(delegate()
			{
				PopulateMenu(PoliticsMenu.PoliticsCategory.Houses);
			});
			m_housesBtn.FitTextOnRow();
			m_allFactionsBtn = AddLeftMenuItem(GFXLibrary.overview_captains, SK.Text("FactionInvites_All_Factions", "All Factions"), null);
			m_allFactionsBtn.setClickDelegate(delegate()
			{
				PopulateMenu(PoliticsMenu.PoliticsCategory.Factions_ALL);
			});
			m_allFactionsBtn.FitTextOnRow();
			// The invite and application rows start with a count of zero; PopulateMenu rewrites
			// both labels with the real counts.
			m_factionInvitesBtn = AddLeftMenuItem(GFXLibrary.TouchDiplomacy, SK.Text("FactionInvites_Faction_Invites", "Faction Invites") + " (0)", null);
			m_factionInvitesBtn.setClickDelegate(delegate()
			{
				PopulateMenu(PoliticsMenu.PoliticsCategory.Factions_Invites);
			});
			m_factionInvitesBtn.FitTextOnRow();
			m_factionApplicationsBtn = AddLeftMenuItem(GFXLibrary.TouchDiplomacy, SK.Text("TOUCH_Z_FactionApplications", "Faction Applications") + " (0)", null);
			m_factionApplicationsBtn.setClickDelegate(delegate()
			{
				PopulateMenu(PoliticsMenu.PoliticsCategory.Factions_Applications);
			});
			m_factionApplicationsBtn.FitTextOnRow();
			// Both header buttons are 2.25 minimum button widths wide and 90% of the header
			// height, and stay hidden until PopulateMenu decides whether the player has a faction
			// or house.
			m_myFactionBtn = CSDButton.StandardButton((int)((float)InterfaceMgr.minButtonSize.Width * 2.25f), (int)((float)headerBgd.Height * 0.9f));
			m_myFactionBtn.Text.Text = SK.Text("FactionsSidebar_My_Faction", "My Faction");
			m_myFactionBtn.Text.FitTextInSize();
			m_myFactionBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
			m_myFactionBtn.setClickDelegate(openMyFaction);
			m_myFactionBtn.Position = new Point(headerBgd.Width - m_myFactionBtn.Width - InterfaceMgr.border, headerBgd.Height / 2 - m_myFactionBtn.Height / 2);
			m_myFactionBtn.Visible = false;
			headerBgd.addControl(m_myFactionBtn, -1);
			m_myHouseBtn = CSDButton.StandardButton((int)((float)InterfaceMgr.minButtonSize.Width * 2.25f), (int)((float)headerBgd.Height * 0.9f));
			m_myHouseBtn.Text.Text = SK.Text("Touch_My_House", "My House");
			m_myHouseBtn.Text.FitTextInSize();
			m_myHouseBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
			m_myHouseBtn.setClickDelegate(openMyHouse);
			// My House sits directly left of My Faction, one border apart, so My Faction must be
			// positioned first.
			m_myHouseBtn.Position = new Point(m_myFactionBtn.Rectangle.Left - m_myHouseBtn.Width - InterfaceMgr.border, headerBgd.Height / 2 - m_myHouseBtn.Height / 2);
			m_myHouseBtn.Visible = false;
			headerBgd.addControl(m_myHouseBtn, -1);
			// The search box is at most four minimum button widths wide and never wider than half
			// the right header, and is right-aligned and vertically centred in that header.
			int width = Math.Min(InterfaceMgr.minButtonSize.Width * 4, rightMenu_HeaderBgd.Width / 2);
			m_factionSearchField = new TouchTextField("kFactionSearchTxtField", new EventHandler(onSearch), SK.Text("Stats_Seaarch", "Search") + "...", false);
			m_factionSearchField.Size = new Size(width, (int)((float)rightMenu_HeaderBgd.Height * 0.9f));
			m_factionSearchField.Position = new Point(rightMenu_HeaderBgd.Width - m_factionSearchField.Width - InterfaceMgr.padding, rightMenu_HeaderBgd.Height / 2 - m_factionSearchField.Height / 2);
			m_factionSearchField.Visible = false;
			rightMenu_HeaderBgd.addControlAtBack(m_factionSearchField);
		}

		public bool CanGoHeretic
		{
			get
			{
				bool result;
				// True only on a world with the EUAIWorld flag set, when the user's faction ID is
				// negative and World.getRank() returns at least 6.
				if (GameEngine.Instance.LocalWorldData.EUAIWorld && RemoteServices.Instance.UserFactionID < 0 && GameEngine.Instance.World.getRank() >= 6)
				{
					result = true;
				}
				else
				{
					result = false;
				}
				return result;
			}
		}

		public void AddMenuButtons()
		{
			// The bottom buttons are cleared and rebuilt on every call, so the set always matches
			// the current faction, rank and world state.
			ClearButtons();
			if (GameEngine.Instance.World.YourFaction == null)
			{
				int rank = GameEngine.Instance.World.getRank();
				int createList = GameEngine.Instance.LocalWorldData.Faction_CreateAtLevel;
				string text = SK.Text("Touch_CreateFaction", "Create Faction");
				DoubleMenuButton doubleMenuButton = AddButton(GFXLibrary.TouchPlus, AssetLoader.styleManager.ButtonConfirmColor(), text, openCreateFaction);
				// With no faction, Create Faction is always added but is disabled below the
				// threshold; e.g. Faction_CreateAtLevel 10 disables it for ranks 0 to 8 and
				// appends "Rank +10" to its label.
				if (rank < createList - 1)
				{
					string text2 = text;
					text = string.Concat(new object[]
					{
						text2,
						"\n<i>(",
						SK.Text("STATS_CATEGORY_TITLE_RANK", "Rank"),
						" +",
						createList,
						")</i>"
					});
					doubleMenuButton.ChangeText(text);
					doubleMenuButton.DisableButton();
				}
			}
			// Glory Race and, if allowed, Go Heretic are offered only while the world has not
			// ended.
			if (!GameEngine.Instance.World.WorldEnded)
			{
				AddButton(GFXLibrary.TouchGlory, AssetLoader.styleManager.ButtonNormalColor(), SK.Text("TOUCH_Y_GloryRace", "Glory Race"), openGloryRace);
				if (CanGoHeretic)
				{
					AddButton(GFXLibrary.TouchAttacks, AssetLoader.styleManager.ButtonCancelColor(), SK.Text("FactionsSidebar_Heretic", "Go Heretic!"), openGoHeretic);
				}
			}
		}

		public void PopulateMenu(PoliticsMenu.PoliticsCategory category)
		{
			m_currentCategory = category;
			AddMenuButtons();
			int num = 0;
			// Only invites and applications with a positive faction ID are counted, the same
			// filter the invite and application lists use, so the label counts match the rows
			// shown.
			if (GameEngine.Instance.World.FactionInvites != null)
			{
				num = GameEngine.Instance.World.FactionInvites.Count((FactionInviteData X) => X.factionID > 0);
			}
			int num2 = 0;
			if (GameEngine.Instance.World.FactionApplications != null)
			{
				num2 = GameEngine.Instance.World.FactionApplications.Count((FactionInviteData X) => X.factionID > 0);
			}
			m_factionInvitesBtn.Text = SK.Text("FactionInvites_Faction_Invites", "Faction Invites") + " (" + num + ")";
			m_factionApplicationsBtn.Text = SK.Text("TOUCH_Z_FactionApplications", "Faction Applications") + " (" + num2 + ")";
			// My Faction shows only for a faction with a positive ID; My House shows for any
			// non-zero YourHouse.
			m_myFactionBtn.Visible = (GameEngine.Instance.World.YourFaction != null && GameEngine.Instance.World.YourFaction.factionID > 0);
			m_myHouseBtn.Visible = (GameEngine.Instance.World.YourHouse != 0);
			if (category == PoliticsMenu.PoliticsCategory.Houses)
			{
				populateAllHouses();
			}
			else if (category == PoliticsMenu.PoliticsCategory.Factions_ALL)
			{
				populateAllFactions();
			}
			else if (category == PoliticsMenu.PoliticsCategory.Factions_Applications)
			{
				populateFactionApplications();
			}
			else if (category == PoliticsMenu.PoliticsCategory.Factions_Invites)
			{
				populateFactionInvites();
			}
		}

		public void RefreshMenu()
		{
			// The scroll position is saved before repopulating and put back afterwards, when the
			// right content is draggable, so a refresh does not jump the list back to the top.
			Point position = rightMenu_Content.Position;
			if (m_currentCategory == PoliticsMenu.PoliticsCategory.Factions_ALL)
			{
				// The list is rebuilt with as many factions as are now loaded, discounting one row
				// for the "Load more" entry; e.g. 121 rows gives 120, while a short list still
				// loads 50.
				this.NumberOfFactionsToLoad = Math.Max(50, base.GetRightMenuItems().Length - 1);
			}
			PopulateMenu(this.m_currentCategory);
			if (base.IsRightContentDraggable())
			{
				this.rightMenu_Content.Position = position;
			}
		}

		public void ResetSearch()
		{
			// Clears both the text box and the active filter; the list is not rebuilt here.
			this.m_factionSearchField.Text = string.Empty;
			this.SearchString = string.Empty;
		}

		private void populateAllHouses()
		{
			this.ClearRightMenu();
			base.SetRightMenuTitle(SK.Text("TOUHC_Z_Houses", "Houses"));
			this.m_housesBtn.IsHighlighted = true;
			this.m_allFactionsBtn.IsHighlighted = false;
			this.m_factionInvitesBtn.IsHighlighted = false;
			this.m_factionApplicationsBtn.IsHighlighted = false;
			this.m_factionSearchField.Visible = false;
			this.m_housesBtn.FitTextOnRow();
			this.m_allFactionsBtn.FitTextOnRow();
			this.m_factionInvitesBtn.FitTextOnRow();
			this.m_factionApplicationsBtn.FitTextOnRow();
			List<HouseData> list = new List<HouseData>();
			// The houses are copied into a new list and sorted with HouseComparer; the glory
			// statuses below depend on list position.
			list.AddRange(GameEngine.Instance.World.HouseInfo);
			list.Sort(this.m_houseComparer);
			// Houses still in the race are those not marked loser and with a non-zero ID; this
			// count decides which positions are flagged as facing elimination.
			int stillInRace = list.Count((HouseData X) => X.loser == false && X.houseID != 0);
			int yourHouse = 0;
			if (GameEngine.Instance.World.YourFaction != null)
			{
				yourHouse = GameEngine.Instance.World.YourFaction.houseID;
			}
			Size itemSize = new Size(this.m_itemSize.Width, (int)((float)this.m_itemSize.Height * 1.5f));
			// Positions 0 through 20 are read, giving 21 rows; a null entry becomes a blank
			// HouseData with no leading faction.
			for (int i = 0; i <= 20; i++)
			{
				bool flag = list[i] != null;
				HouseData house;
				int leadingFactionID;
				if (flag)
				{
					house = list[i];
					leadingFactionID = house.leadingFactionID;
				}
				else
				{
					house = new HouseData();
					leadingFactionID = -1;
				}
				HouseItem.GloryRoundStatus gloryStatus;
				// Position 0 is always shown as winning. With more than six houses still racing
				// the last two racing positions face elimination, e.g. 10 racing flags positions 8
				// and 9; with six or fewer only the last one does, e.g. 5 racing flags position 4.
				if (i == 0)
				{
					gloryStatus = HouseItem.GloryRoundStatus.Winning;
				}
				else if (house.loser)
				{
					gloryStatus = HouseItem.GloryRoundStatus.Eliminated;
				}
				else if (stillInRace > 6 && i >= stillInRace - 2)
				{
					gloryStatus = HouseItem.GloryRoundStatus.FacingElimination;
				}
				else if (stillInRace <= 6 && i == stillInRace - 1)
				{
					gloryStatus = HouseItem.GloryRoundStatus.FacingElimination;
				}
				else
				{
					gloryStatus = HouseItem.GloryRoundStatus.InRace;
				}
				// Real houses get rows 1.5 times the base height, e.g. 40 becomes 60; entries with
				// a house ID of zero or less keep the base height.
				Size size = (house.houseID > 0) ? itemSize : this.m_itemSize;
				HouseItem houseItem = new HouseItem(size, house, gloryStatus);
				// The player's house is found through YourFaction.houseID, so with no faction the
				// value stays 0 and rows whose house ID is also 0 are highlighted.
				houseItem.IsHighlighted = (house.houseID == yourHouse);
				base.AddRightMenuItem(houseItem, false);
			}
		}

		private void populateAllFactions()
		{
			this.ClearRightMenu();
			base.SetRightMenuTitle(SK.Text("FactionInvites_All_Factions", "All Factions"));
			this.m_housesBtn.IsHighlighted = false;
			this.m_allFactionsBtn.IsHighlighted = true;
			this.m_factionInvitesBtn.IsHighlighted = false;
			this.m_factionApplicationsBtn.IsHighlighted = false;
			this.m_factionSearchField.Visible = true;
			this.m_housesBtn.FitTextOnRow();
			this.m_allFactionsBtn.FitTextOnRow();
			this.m_factionInvitesBtn.FitTextOnRow();
			this.m_factionApplicationsBtn.FitTextOnRow();
			// A search always lists every match; otherwise paging starts at index 0 with
			// NumberOfFactionsToLoad or the default 50.
			bool searching = !string.IsNullOrEmpty(this.SearchString);
			if (searching)
			{
				this.searchFactions();
			}
			else if (this.NumberOfFactionsToLoad > 0)
			{
				this.loadMoreFactions(0, this.NumberOfFactionsToLoad);
			}
			else
			{
				this.loadMoreFactions(0, 50);
			}
			// This message appears whenever nothing was listed, including a search with no
			// matches.
			if (base.GetRightMenuItems().Length == 0)
			{
				SideMenuItem sideMenuItem = base.AddRightMenuItem(GFXLibrary.TouchCross, SK.Text("TOUCH_Z_NoFactions", "There are no factions created."), null);
				sideMenuItem.SetLabelMaxWidth();
			}
		}

		private void populateFactionInvites()
		{
			this.ClearRightMenu();
			base.SetRightMenuTitle(SK.Text("FactionsPanel_Users", "Invites"));
			this.m_housesBtn.IsHighlighted = false;
			this.m_factionInvitesBtn.IsHighlighted = true;
			this.m_allFactionsBtn.IsHighlighted = false;
			this.m_factionApplicationsBtn.IsHighlighted = false;
			this.m_factionSearchField.Visible = false;
			this.m_housesBtn.FitTextOnRow();
			this.m_allFactionsBtn.FitTextOnRow();
			this.m_factionInvitesBtn.FitTextOnRow();
			this.m_factionApplicationsBtn.FitTextOnRow();
			// A null invite collection is treated as empty, and only invites with a positive
			// faction ID become rows.
			foreach (FactionInviteData factionInviteData in GameEngine.Instance.World.FactionInvites ?? Enumerable.Empty<FactionInviteData>())
			{
				if (factionInviteData.factionID > 0)
				{
					FactionInviteItem sideMenuItem = new FactionInviteItem(this.m_itemSize, factionInviteData.factionID, false);
					base.AddRightMenuItem(sideMenuItem, true);
				}
			}
			if (base.GetRightMenuItems().Length == 0)
			{
				string text = "<b>" + SK.Text("TOUCH_Z_NoFactionInvites", "You haven't been invited to join any faction.") + "</b>";
				int rank = GameEngine.Instance.World.getRank();
				// Below rank 6 a rank hint is appended to the empty-list message.
				if (rank < 6)
				{
					text = string.Concat(new object[]
					{
						text,
						"\n<i>(",
						SK.Text("STATS_CATEGORY_TITLE_RANK", "Rank"),
						" +7)</i>"
					});
				}
				SideMenuItem sideMenuItem2 = base.AddRightMenuItem(GFXLibrary.TouchCross, text, null);
				sideMenuItem2.SetLabelMaxWidth();
			}
		}

		private void populateFactionApplications()
		{
			this.ClearRightMenu();
			base.SetRightMenuTitle(SK.Text("FactionInvites_Applications", "Applications"));
			this.m_housesBtn.IsHighlighted = false;
			this.m_factionApplicationsBtn.IsHighlighted = true;
			this.m_allFactionsBtn.IsHighlighted = false;
			this.m_factionInvitesBtn.IsHighlighted = false;
			this.m_factionSearchField.Visible = false;
			this.m_housesBtn.FitTextOnRow();
			this.m_allFactionsBtn.FitTextOnRow();
			this.m_factionInvitesBtn.FitTextOnRow();
			this.m_factionApplicationsBtn.FitTextOnRow();
			// Applications are listed like invites, but the item is built with the third argument
			// true instead of false.
			foreach (FactionInviteData factionInviteData in GameEngine.Instance.World.FactionApplications ?? Enumerable.Empty<FactionInviteData>())
			{
				if (factionInviteData.factionID > 0)
				{
					FactionInviteItem sideMenuItem = new FactionInviteItem(this.m_itemSize, factionInviteData.factionID, true);
					base.AddRightMenuItem(sideMenuItem, true);
				}
			}
			if (base.GetRightMenuItems().Length == 0)
			{
				string text = "<b>" + SK.Text("TOUCH_Z_NoFactionApplication", "You haven't applied to join any faction.") + "</b>";
				int rank = GameEngine.Instance.World.getRank();
				if (rank < 6)
				{
					text = string.Concat(new object[]
					{
						text,
						"\n<i>(",
						SK.Text("STATS_CATEGORY_TITLE_RANK", "Rank"),
						" +7)</i>"
					});
				}
				SideMenuItem sideMenuItem2 = base.AddRightMenuItem(GFXLibrary.TouchCross, text, null);
				sideMenuItem2.SetLabelMaxWidth();
			}
		}

		private void searchFactions()
		{
			int yourFactionId = -1;
			if (GameEngine.Instance.World.YourFaction != null)
			{
				yourFactionId = GameEngine.Instance.World.YourFaction.factionID;
			}
			SparseArray allFactions = GameEngine.Instance.World.getAllFactions();
			// Both the query and each faction name are lowercased, so matching is a
			// case-insensitive substring test; matches are not paged.
			string lowerSearchString = this.SearchString.ToLower();
			foreach (FactionData factionData in allFactions)
			{
				if (!(factionData == null))
				{
					string text = factionData.factionName.ToLower();
					if (factionData.factionID > 0 && text.Contains(lowerSearchString))
					{
						FactionItem factionItem = new FactionItem(factionData, this.m_itemSize);
						if (factionData.factionID == yourFactionId)
						{
							factionItem.IsHighlighted = true;
						}
						base.AddRightMenuItem(factionItem, true);
					}
				}
			}
		}

		private void loadMoreFactions(int startIndex, int numToLoad)
		{
			SparseArray allFactions = GameEngine.Instance.World.getAllFactions();
			// On a follow-up page the last right-menu item, the "Load more" row added by the
			// previous page, is removed first so the new factions are appended after the existing
			// ones.
			if (startIndex > 0 && startIndex < allFactions.Count - 1)
			{
				SideMenuItem[] rightMenuItems = base.GetRightMenuItems();
				this.RemoveRightMenuItem(rightMenuItems[rightMenuItems.Length - 1]);
			}
			int yourFactionId = -1;
			if (GameEngine.Instance.World.YourFaction != null)
			{
				yourFactionId = GameEngine.Instance.World.YourFaction.factionID;
			}
			int numLoaded = 0;
			int i = startIndex;
			// Null slots and factions with ID of zero or less are skipped without counting toward
			// numToLoad, so a page holds up to numToLoad real factions and i may move past many
			// slots.
			while (numLoaded < numToLoad && i < allFactions.Count)
			{
				FactionData factionData = allFactions[i] as FactionData;
				if (!(factionData == null))
				{
					if (factionData.factionID > 0)
					{
						FactionItem factionItem = new FactionItem(factionData, this.m_itemSize);
						if (factionData.factionID == yourFactionId)
						{
							factionItem.IsHighlighted = true;
						}
						base.AddRightMenuItem(factionItem, true);
						numLoaded++;
					}
				}
				i++;
			}
			// A new "Load more" row is added only if the scan stopped before the array's end; its
			// click resumes at the captured index with another 50.
			if (i < allFactions.Count)
			{
				SideMenuItem sideMenuItem = new SideMenuItem();
				sideMenuItem.Icon = GFXLibrary.TouchPlus;
				sideMenuItem.Text = SK.Text("TOUCH_Z_LoadMore", "Load more") + "...";
				sideMenuItem.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
				int startIdx = i;
				sideMenuItem.setClickDelegate(delegate()
				{
					this.loadMoreFactions(startIdx, 50);
				});
				base.AddRightMenuItem(sideMenuItem, true);
			}
		}

		private void onSearch(object sender, EventArgs e)
		{
			// Queries shorter than three characters clear the filter; longer ones are cut to 30
			// characters, and the box is updated to match, before being used.
			if (this.m_factionSearchField.Text.Length >= 3)
			{
				if (this.m_factionSearchField.Text.Length > 30)
				{
					this.m_factionSearchField.Text = this.m_factionSearchField.Text.Remove(30);
				}
				this.SearchString = this.m_factionSearchField.Text;
			}
			else
			{
				this.SearchString = string.Empty;
			}
			// RefreshMenu keeps the current category and scroll position while applying the new
			// filter.
			this.RefreshMenu();
		}

		private void openMyFaction()
		{
			// Opens the member view of the player's faction as a nested screen; nothing happens
			// without a faction.
			if (GameEngine.Instance.World.YourFaction != null)
			{
				int factionID = GameEngine.Instance.World.YourFaction.factionID;
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewFactionMembers(factionID));
			}
		}

		private void openCreateFaction()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_CreateFaction());
		}

		private void openMyHouse()
		{
			// Uses World.YourHouse directly, the same value that decides whether this button is
			// shown.
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewHouseFactions(GameEngine.Instance.World.YourHouse));
		}

		private void openGloryRace()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_GloryRace());
		}

		private void openGoHeretic()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_GoHereticPopup());
		}
	}
}
