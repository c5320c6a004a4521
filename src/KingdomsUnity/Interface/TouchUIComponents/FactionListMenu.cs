/*
 * Builds the faction side menu for the touch interface from the player's rank, faction membership,
 * pending invitations and the world's faction list, and sends each tap to a screen state.
 * populateMenu clears the menu and refills it on each call. The tap handlers read the tapped
 * control from CustomSelfDrawPanel.StaticClickedControl and use the faction ID or invite object
 * stored on it when the item was added. YourFaction counts as membership only when it has a
 * factionID of 1 or more.
 */
namespace KingdomsUnity.Interface.TouchUIComponents
{
	using Kingdoms;
	using static Kingdoms.CustomSelfDrawPanel;
	using AssetLoading;
	using CommonTypes;
	using System.Collections.Generic;
	using KingdomsUnity.Interface.Screens;
	using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

	class FactionListMenu : TouchSideMenu
	{
		public FactionListMenu() : base()
		{

		}

		public void populateMenu()
		{
			SetTitle(SK.Text("GENERIC_Factions","Factions"));
			ClearContent();

			//add button to create new faction if applicable
			if (GameEngine.Instance.World.getRank() >= GameEngine.Instance.LocalWorldData.Faction_CreateAtLevel - 1)
			{
				if (GameEngine.Instance.World.YourFaction == null ||
						GameEngine.Instance.World.YourFaction.factionID < 1)
				{
					var item = addNavItem(GFXLibrary.TouchPlus, SK.Text("Touch_CreateFaction", "Create Faction"), openCreationMenu);
					item.IsHighlighted = true;
				}
			}

			//add my faction
			if (GameEngine.Instance.World.getRank() < 6)
			{
				addNavItem(GFXLibrary.TouchCross, SK.Text("Touch_Rank7Faction","Reach rank 7 (Bondsman) to join a faction"), null);
			}
			else if (GameEngine.Instance.World.YourFaction != null && GameEngine.Instance.World.YourFaction.factionID > 0)
			{
				var item = addNavItem(GFXLibrary.TouchDiplomacy, SK.Text("FactionsSidebar_My_Faction", "My Faction"), openMyFaction);
				item.IsHighlighted = true;
			}
			else //show invitations
			{
				// Invitation and application rows are counted together. When both collections are
				// null or empty the count stays 0 and a placeholder row is shown.
				int invitationsShown = 0;

				FactionInviteData[] myInvites = GameEngine.Instance.World.FactionInvites;
				List<FactionInviteData> myApps = GameEngine.Instance.World.FactionApplications;

				if (myInvites != null)
				{
					foreach (FactionInviteData invite in myInvites)
					{
						FactionData fac = GameEngine.Instance.World.getFaction(invite.factionID);
						var item = addNavItem(GFXLibrary.tab_6_normal, SK.Text("Reports_Invite_to", "You have an Invitation To") + " " + fac.factionName, openInvite);
						item.dataObject = invite;
						invitationsShown++;
					}
				}

				if (myApps != null)
				{
					foreach (FactionInviteData app in myApps)
					{
						FactionData fac = GameEngine.Instance.World.getFaction(app.factionID);
						var item = addNavItem(GFXLibrary.tab_6_normal, SK.Text("FactionInvites_Application Pending", "Application Pending") + " " + fac.factionName, openApplication);
						item.dataObject = app;
						invitationsShown++;
					}
				}

				if (invitationsShown == 0)
				{
					addMenuItem(GFXLibrary.TouchCross, SK.Text("Touch_NonePending", "No pending invites"), (CSDControl.CSD_ClickDelegate)null);
				}
			}

			//add remaining factions
			foreach (FactionData fac in GameEngine.Instance.World.getAllFactions())
			{
				if (fac.factionID > 0)
				{
					var item = addNavItem(GFXLibrary.TouchDiplomacy, fac.factionName, clickFaction);
					item.Data = fac.factionID;
				}
			}
		}

		private void clickFaction()
		{
			var control = CustomSelfDrawPanel.StaticClickedControl;
			if (control != null)
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_ViewMembers(control.Data));
		}

		private void openMyFaction()
		{
			// YourFaction is read again at tap time, not taken from the state seen when the menu
			// was built.
			int id = GameEngine.Instance.World.YourFaction.factionID;
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_ViewMembers(id));
		}

		private void openInvite()
		{
			var control = CustomSelfDrawPanel.StaticClickedControl;
			if (control != null)
			{
				var invite = (FactionInviteData)control.dataObject;
				// Invites and applications open the same popup; the second argument is false here
				// and true in openApplication.
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_FactionInvitePopup(invite, false));
			}
		}

		private void openApplication()
		{
			var control = CustomSelfDrawPanel.StaticClickedControl;
			if (control != null)
			{
				var invite = (FactionInviteData)control.dataObject;
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_FactionInvitePopup(invite, true));
			}
		}

		private void onComplete(bool success)
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WorldNormal());
		}

		private void openCreationMenu()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_CreateFaction());
		}
	}
}
