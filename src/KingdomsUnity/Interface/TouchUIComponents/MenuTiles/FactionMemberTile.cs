/*
 * Builds one tile in a faction member list: an avatar column on the left, and a role, title ribbon
 * and village line on the right, with action buttons chosen from the member's status and the
 * leader and officer flags passed in. The constructor lays out placeholders only. retrieveUserData
 * asks the world to fetch the user's data, and checkForNewData, when called, fills the tile
 * through displayUserInfo and updateVillagesAndTitles once the stored info has changed. Every
 * faction action sends its request to the faction manager with onInfoUpdated as the callback,
 * which restarts the current touch interface state so the tiles are rebuilt from fresh data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Drawing;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;
using AssetLoading;
using KingdomsUnity.UnityHelpers;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents.MenuTiles
{
	class FactionMemberTile : MenuTile
	{
		/// <summary>
		/// Last user info drawn on the tile; checkForNewData compares the stored info against it to
		/// decide whether to redraw. Stays null until displayUserInfo runs.
		/// </summary>
		WorldMap.CachedUserInfo m_userInfo;
		/// <summary>
		/// Copied from the member data in the constructor and used as the target of the invite,
		/// application and vote requests and of the user info screen.
		/// </summary>
		int m_userID = -1;
		int m_houseID;
		FactionMemberData m_factionMember;
		/// <summary>
		/// Copy of the leader argument; it decides whether the demote, promote and dismiss buttons
		/// are offered.
		/// </summary>
		bool m_leader;

		CSDExtendingPanel avatarMount = new CSDExtendingPanel();
		CSDExtendingPanel playerInfoMount = new CSDExtendingPanel();
		/// <summary>
		/// Buttons that displayUserInfo spreads across the info panel: the shield, plus a house
		/// button when the member's faction has a house.
		/// </summary>
		List<CSDControl> infoButtons = new List<CSDControl>();
		Ribbon ribbon = new Ribbon();
		CSDLabelWithIcon factionRole = new CSDLabelWithIcon();
		CSDLabelWithIcon highestTitle = new CSDLabelWithIcon();
		CSDLabel villageCount = CSDLabel.BodyText();
		AvatarImage avatar = new AvatarImage();
		TouchHouseButton houseButton;
		TouchShieldButton shieldButton;

		bool setUp = false;

		public FactionMemberTile(FactionMemberData factionMember, bool leader, bool officer, bool playerIsMember)
		{
			m_leader = leader;

			// Tile width is the scaled tile width plus one padding on each side; the two mounts
			// below use those paddings as left and right margins.
			changeSize(new Size(TILEWIDTH * InterfaceMgr.UIScale + ((InterfaceMgr.padding) * 2), TILEHEIGHT * InterfaceMgr.UIScale));

			int innerHeight = 214 * InterfaceMgr.UIScale;
			int innerWidth = 65 * InterfaceMgr.UIScale;

			WorldMap.CachedUserInfo userInfo = new WorldMap.CachedUserInfo();
			userInfo.userID = factionMember.userID;
			m_userID = userInfo.userID;

            m_factionMember = factionMember;

			// Placeholder name until displayUserInfo replaces it with the member's name once data
			// arrives.
			tileName.Text = SK.Text("LoggingOutPopup_Please_Wait", "Please wait....");
			tileName.Height = tileName.TextSize.Height;

			avatarMount.Size = new Size(innerWidth, innerHeight);
			avatarMount.tint = ColorTransforms.DisabledTint(AssetLoader.styleManager.DarkTextColor());
			avatarMount.CreateRounded();

			// The info panel takes the width left after the avatar column and three paddings (left
			// margin, gap, right margin); with a tile TILEWIDTH*scale + 2p wide this is
			// TILEWIDTH*scale - 65*scale - p.
			playerInfoMount.Size = new Size(Width - innerWidth - InterfaceMgr.padding - InterfaceMgr.padding - InterfaceMgr.padding, innerHeight);
			playerInfoMount.tint = ColorTransforms.DisabledTint(AssetLoader.styleManager.DarkTextColor());
			playerInfoMount.CreateRounded();

			avatarMount.Position = new Point(InterfaceMgr.padding, tileName.Rectangle.Bottom + InterfaceMgr.border);
			playerInfoMount.Position = new Point(avatarMount.Rectangle.Right + InterfaceMgr.padding, avatarMount.Rectangle.Top);

			addControl(avatarMount);
			addControl(playerInfoMount);

			//Shield
			ShieldImage userShield = Kingdoms.GameEngine.Instance.World.getWorldShieldOrBlank(factionMember.userID, (70 * InterfaceMgr.UIScale), (78 * InterfaceMgr.UIScale));
			// Clicking the shield opens this user's info screen; the shield is placed later, when
			// displayUserInfo distributes infoButtons.
			shieldButton = new TouchShieldButton(userShield);
			shieldButton.setClickDelegate(showUserInfo);
			shieldButton.Data = m_userID;
			infoButtons.Add(shieldButton);


			factionRole.Alignment = CSD_Text_Alignment.CENTER_CENTER;
			factionRole.Icon = GFXLibrary.TouchDiplomacy;
			factionRole.Text = SK.Text("Touch_Member", "Member");
			factionRole.Position = new Point(InterfaceMgr.border, shieldButton.Rectangle.Bottom + InterfaceMgr.border);
			factionRole.Size = new Size(playerInfoMount.Width - InterfaceMgr.border - InterfaceMgr.border, InterfaceMgr.MicroIconSize.Height);
			playerInfoMount.addControl(factionRole);

			ribbon.Position = new Point(InterfaceMgr.border, factionRole.Rectangle.Bottom + InterfaceMgr.padding);
			ribbon.Size = new Size(playerInfoMount.Width + InterfaceMgr.border + InterfaceMgr.border, InterfaceMgr.textFieldheight);
			playerInfoMount.addControl(ribbon);

			// player title
			highestTitle.Icon = GFXLibrary.TitleIcon_Sheriff;
			highestTitle.Text = SK.Text("Touch_NoTitles", "No Titles");

			highestTitle.Size = new Size(playerInfoMount.Width - InterfaceMgr.padding - InterfaceMgr.padding, InterfaceMgr.MicroIconSize.Height);
			// Centres the title label vertically inside the ribbon.
			highestTitle.Position = new Point(InterfaceMgr.padding, ribbon.Height / 2 - highestTitle.Height / 2);
			ribbon.addControl(highestTitle);

			// villages / equiv
			villageCount.Text = string.Empty;
			villageCount.Color = ARGBColors.White;
			villageCount.Position = new Point(InterfaceMgr.border, ribbon.Rectangle.Bottom + InterfaceMgr.border);
			villageCount.Size = new Size(playerInfoMount.Width - InterfaceMgr.border - InterfaceMgr.border, InterfaceMgr.MicroIconSize.Height);
			villageCount.Alignment = CSD_Text_Alignment.TOP_CENTER;
			playerInfoMount.addControl(villageCount);



			// faction member info
			avatar.ChangeSize(new Size(innerWidth, innerHeight));
			// The avatar opens the same user info screen as the shield.
			avatar.setClickDelegate(showUserInfo);
			avatarMount.addControl(avatar);
			avatar.MoveAvatar(new Point(avatarMount.Width / 2 - innerWidth / 2, avatarMount.Height / 2 - innerHeight / 2));

			// Role text and per-status buttons: a leader tile gets none; an officer tile gets
			// Demote for a leader; invitations get Cancel and applications get Decline and Accept
			// for a leader or officer; any other status gets Promote for a leader.
			if (factionMember.status == (int)MemberStatus.LEADER)
			{
				factionRole.Text = SK.Text("TOOLTIPS_FACTION_LEADER", "Faction Leader");
			}
			else if (factionMember.status == (int)MemberStatus.OFFICER)
			{
				if (m_leader)
				{
					addGenericButtonAlt(SK.Text("Touch_Demote", "Demote"), demoteMember);
				}

				factionRole.Text = SK.Text("TOOLTIPS_FACTION_OFFICER", "Faction Officer");
			}
			else if (factionMember.status == (int)MemberStatus.INVITED)
			{
				factionRole.Text = SK.Text("FactionsInvites_Invite_Pending", "Invitation Pending");
				if (m_leader || officer)
				{
					addGenericButtonAlt(SK.Text("GENERIC_Cancel", "Cancel"), cancelInvitation);
				}
			}
			else if (factionMember.status == (int)MemberStatus.APPLIED)
			{
				factionRole.Text = SK.Text("FactionsInvites_Application", "Application");
				if (m_leader || officer)
				{
					addGenericButtonAlt(SK.Text("GENERIC_Decline", "Decline"), rejectApplication);
					addGenericButton(SK.Text("GENERIC_Accept", "Accept"), acceptApplication);
				}
			}
			else
			{
				if (m_leader)
				{
					addGenericButton(SK.Text("Touch_Promote", "Promote"), promoteMember);
				}
			}

			// The vote box appears only on leader and officer tiles, and only when the leader or
			// officer flag is set.
			if ((factionMember.status == (int)MemberStatus.LEADER || factionMember.status == (int)MemberStatus.OFFICER) && (m_leader || officer))
			{
				TouchTickBox leadershipVote = new TouchTickBox(false);
				// Ticked when the player's recorded vote names this member, or when no vote is
				// recorded (-1) and this is the leader's tile; for example, with YourFactionVote
				// at -1 only the leader's box is ticked.
				leadershipVote.Ticked = (factionMember.userID == Kingdoms.GameEngine.Instance.World.YourFactionVote) ||
				                        (Kingdoms.GameEngine.Instance.World.YourFactionVote == -1 && factionMember.status == (int)MemberStatus.LEADER);
				leadershipVote.Text = SK.Text ("FactionsPanel_Leadership_Vote", "Leadership Vote");
				leadershipVote.OnToggle = OnCastVote;
				addControl(leadershipVote);
				leadershipVote.centerHorizontally(Height - InterfaceMgr.IconSize.Height - leadershipVote.Height);

			}


			// With the leader flag Dismiss appears on every tile; with only the officer flag it
			// appears just on MEMBER tiles. The confirmation delegate is set to the same dismiss
			// action.
			if (m_leader || (officer && (factionMember.status == (int)MemberStatus.MEMBER)))
			{
				CSDButton btn = addGenericButtonWithConfirmation(SK.Text("FactionMemberLine_Dismiss", "Dismiss"), string.Empty, dismissMember);
				btn.setConfirmationDelegate(dismissMember);
			}
		}

		/// <summary>
		/// Ticking sends a vote for this member. Unticking sends nothing and only rebuilds the
		/// screen through onInfoUpdated, which redraws every box from YourFactionVote.
		/// </summary>
		void OnCastVote(bool ticked)	{
			if (ticked)	{
				Kingdoms.GameEngine.Instance.factionManager.voteLeaderChange (this.m_userID, onInfoUpdated);
			}
			else	{
				this.onInfoUpdated(true);
			}

		}
		private void cancelInvitation()
		{
			Kingdoms.GameEngine.Instance.factionManager.WithdrawInvite(this.m_userID, this.onInfoUpdated);
		}

		private void promoteMember()
		{
			Kingdoms.GameEngine.Instance.factionManager.Promote(this.m_factionMember, this.onInfoUpdated);
		}

		private void demoteMember()
		{
			Kingdoms.GameEngine.Instance.factionManager.Demote(this.m_factionMember, this.onInfoUpdated);
		}

		private void dismissMember()
		{
			Kingdoms.GameEngine.Instance.factionManager.dismissMember(this.m_factionMember.userID, this.onInfoUpdated);
		}

		/// <summary>
		/// The success flag is not read: success or failure both restart the current state, so the
		/// tiles are recreated from the world's latest data.
		/// </summary>
		private void onInfoUpdated(bool success)
		{
			InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
		}

		void acceptApplication()
		{
			Kingdoms.GameEngine.Instance.factionManager.AcceptApplication(this.m_userID, this.onInfoUpdated);
		}

		void rejectApplication()
		{
			Kingdoms.GameEngine.Instance.factionManager.RejectApplication(this.m_userID, this.onInfoUpdated);
		}

		/// <summary>
		/// Asks the world to fetch this user's info and villages. The local info and rollover
		/// objects are only ref arguments; the result is read later from the stored info by
		/// checkForNewData.
		/// </summary>
		public void retrieveUserData()
		{
			Kingdoms.WorldMap.VillageRolloverInfo villageMiniInfo = null;

			WorldMap.CachedUserInfo userInfo = new WorldMap.CachedUserInfo();
			userInfo.userID = m_userID;

			Kingdoms.GameEngine.Instance.World.retrieveUserData(-1, m_userID, ref villageMiniInfo, ref userInfo, true, true); // retrieving villages to work out title
		}

		/// <summary>
		/// Returns true and redraws only when the stored info differs from the one last drawn; if
		/// both are null nothing is drawn and false is returned.
		/// </summary>
		public bool checkForNewData()
		{
			Kingdoms.WorldMap.CachedUserInfo updatedUserInfo = Kingdoms.GameEngine.Instance.World.getStoredUserInfo(m_userID);

			if (m_userInfo != updatedUserInfo)
			{
				displayUserInfo(updatedUserInfo);
				return true;
			}

			return false;
		}

		private void displayUserInfo(WorldMap.CachedUserInfo cachedInfo)
		{
			setUp = true;
			m_userInfo = cachedInfo;

			if (m_userInfo != null)
			{
				if (m_userInfo.avatarData != null)
				{
					avatar.SetUp(m_userInfo.avatarData);
					// The size is applied again after SetUp, using the same scaled 65 by 214
					// column as the constructor.
					int innerHeight = 214 * InterfaceMgr.UIScale;
					int innerWidth = 65 * InterfaceMgr.UIScale;
					avatar.ChangeSize(new Size(innerWidth, innerHeight));
				}
				else
				{
					UniversalDebugLog.Log("no avatar data");
				}

				updateVillagesAndTitles();
			}
			else
			{
				UniversalDebugLog.Log("no user info");
			}

			// The name comes from the member data, not from the cached info.
			tileName.Text = m_factionMember.userName;

			FactionData faction = Kingdoms.GameEngine.Instance.World.getFaction(m_userInfo.factionID);

			int houseID = 0;

			if (faction != null)
			{
				houseID = faction.houseID;

				if (houseID > 0)
				{
					// Any earlier house button is removed from infoButtons first, so repeated
					// refreshes do not add duplicates.
					if (houseButton != null)
					{
						infoButtons.Remove(houseButton);
					}

					houseButton = new TouchHouseButton(houseID);
					houseButton.Position = new Point(Width / 2 - houseButton.Width / 2, playerInfoMount.Rectangle.Bottom + InterfaceMgr.border);
					infoButtons.Add(houseButton);
				}
			}

			// Spreads the shield and any house button across the info panel's width at minimum
			// button height.
			LayoutHelper.DistributeButtonsHorizontal(infoButtons, new Size(playerInfoMount.Width, InterfaceMgr.minButtonSize.Height), playerInfoMount);
		}

		void updateVillagesAndTitles()
		{
			// The count defaults to the cached info; on an AI world, user IDs 1 to 4 take the
			// world's castle counts instead.
			int numVillages = m_userInfo.numVillages;

			if (Kingdoms.GameEngine.Instance.LocalWorldData.AIWorld)
			{
				switch (m_userInfo.userID)
				{
				case 1:
					numVillages = Kingdoms.GameEngine.Instance.World.countRatsCastles();
					break;
				case 2:
					numVillages = Kingdoms.GameEngine.Instance.World.countSnakesCastles();
					break;
				case 3:
					numVillages = Kingdoms.GameEngine.Instance.World.countPigsCastles();
					break;
				case 4:
					numVillages = Kingdoms.GameEngine.Instance.World.countWolfsCastles();
					break;
				}
			}

			int highestTitle = 0;
			int highestTitleVillageID = 0;
			int numberOfTitles = 0;

			if (m_userInfo.villages != null)
			{
				foreach (Int32 villageID in m_userInfo.villages)
				{
					VillageData villageData = Kingdoms.GameEngine.Instance.World.getVillageData(villageID);

					if (villageData != null)
					{
						// Only villages flagged Capital are scored. The checks run from region up
						// to country, so each later flag overwrites title and the highest flag
						// wins, while numberOfTitles counts every flag; for example, a village
						// that is both region and county capital gives title 2 and adds 2 titles.
						if (villageData.Capital == true)
						{
							int title = 0;

							if (villageData.regionCapital)
							{
								title = 1;
								numberOfTitles++;
							}

							if (villageData.countyCapital)
							{
								title = 2;
								numberOfTitles++;
							}

							if (villageData.provinceCapital)
							{
								title = 3;
								numberOfTitles++;
							}

							if (villageData.countryCapital)
							{
								title = 4;
								numberOfTitles++;
							}

							// The comparison is strictly greater, so among villages with equal
							// ranks the first one in the list supplies the name.
							if (title > highestTitle)
							{
								highestTitle = title;
								highestTitleVillageID = villageID;
							}
						}
					}
				}

                // Ranks 1 to 4 show their label over the name of the village, county, province or
                // country found from that village. Rank 0 shows No Titles with a cross and a
                // desaturated cancel-coloured ribbon.
                switch (highestTitle)
                {
                    case 1:
                        this.highestTitle.Text = SK.Text("ParishWallPanel_Steward", "Steward") + "\n\r" + Kingdoms.GameEngine.Instance.World.getVillageName(highestTitleVillageID);
                        this.highestTitle.Icon = GFXLibrary.TitleIcon_Steward;
                        break;
                    case 2:
                        this.highestTitle.Text = SK.Text("ParishWallPanel_Sheriff", "Sheriff") + "\n\r" + Kingdoms.GameEngine.Instance.World.getCountyName(Kingdoms.GameEngine.Instance.World.getCountyFromVillageID(highestTitleVillageID));
                        this.highestTitle.Icon = GFXLibrary.TitleIcon_Sheriff;
                        break;
                    case 3:
                        this.highestTitle.Text = SK.Text("ParishWallPanel_Governor", "Governor") + "\n\r" + Kingdoms.GameEngine.Instance.World.getProvinceName(Kingdoms.GameEngine.Instance.World.getProvinceFromVillageID(highestTitleVillageID));
                        this.highestTitle.Icon = GFXLibrary.TitleIcon_Governor;
                        break;
                    case 4:
                        this.highestTitle.Text = SK.Text("ParishWallPanel_King", "King") + "\n\r" + Kingdoms.GameEngine.Instance.World.getCountryName(Kingdoms.GameEngine.Instance.World.getCountryFromVillageID(highestTitleVillageID));
                        this.highestTitle.Icon = GFXLibrary.TitleIcon_King;
                        break;
                    default:
                        this.highestTitle.Text = SK.Text("Touch_NoTitles", "No Titles");
                        this.highestTitle.Icon = GFXLibrary.TouchCross;
                        ribbon.color = ColorTransforms.Desaturate(AssetLoader.styleManager.ButtonCancelColor());
                        break;
                }

				// For example, 2 titles and 5 villages read "2 Titles, 5 Villages", one title
				// reads "1 Title, 5 Villages" and none reads "5 Villages". This text is set only
				// when the villages list is present.
				if (numberOfTitles > 1)
				{
					villageCount.Text = numberOfTitles + " " + SK.Text("Touch_Titles", "Titles") + ", ";
				}
				else if (numberOfTitles > 0)
				{
					villageCount.Text = numberOfTitles + " " + SK.Text("Touch_Title", "Title") + ", ";
				}
				else
				{
					villageCount.Text = string.Empty;
				}

				villageCount.Y = ribbon.Rectangle.Bottom + InterfaceMgr.padding;
				villageCount.Text += numVillages + " " + SK.Text("GENERIC_Villages", "Villages");
			}
		}

		private void showUserInfo()
		{
			// Opens the user info screen for this member as a reversible state change.
			Kingdoms.InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new Interface.Screens.ScreenState_UserInfo(m_userID));
		}
	}
}
