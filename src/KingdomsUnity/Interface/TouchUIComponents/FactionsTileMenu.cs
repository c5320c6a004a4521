/*
 * Builds the touch menu for one house. It shows a top row of action buttons chosen from the
 * player's faction rank and house standing, header labels for the house and its leader, and one
 * tile for each faction that has members. populateMenu must run first, because it stores the house
 * ID that populateMembers and the leave and join handlers read. Button taps open confirmation or
 * voting screens, and their callbacks call the house and faction managers, whose responses show
 * alerts, close the menu or repopulate it. Leadership votes are cast through linked radio buttons
 * on the faction tiles, and a flag keeps only one vote request outstanding.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System;
using System.Collections.Generic;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class FactionsTileMenu : HorizontalTileMenu
    {
        /// <summary>
        /// House shown by this menu, set by populateMenu. populateMembers, confirmLeaveHouse and
        /// confirmApplyToHouse all act on it, so they depend on populateMenu having run.
        /// </summary>
        int m_HouseID;
        /// <summary>
        /// Number of factions in the house, compared with the self-join limit to choose between
        /// applying and joining.
        /// </summary>
        int m_HouseFactionCount;
        /// <summary>
        /// Faction targeted by the pending applyToFaction request; onApply reads it and then resets
        /// it to 0.
        /// </summary>
        int applyingFactionID;
        CSDLabel houseNameLabel = new CSDLabel();
        CSDLabel marshallLabel = new CSDLabel();
        CSDLabel placeholderText;
        TouchSmallButton leadershipButton = new TouchSmallButton();
        TouchSmallButton dismissalButton = new TouchSmallButton();
        /// <summary>
        /// Set while a leadership vote request is outstanding; onCastLeadershipVote ignores taps
        /// until onleadershipVoteResponse clears it.
        /// </summary>
        bool awaitingLeadershipResponse = false;

        /// <summary>
        /// Faction ID sent with the latest leadership vote, compared against the server-side vote
        /// once the response arrives.
        /// </summary>
        int lastLeadershipVote = 0;

        public FactionsTileMenu()
            : base()
        {
  
        }

        /// <summary>
        /// Rebuilds the whole menu for houseID: the action buttons, the house and marshall labels,
        /// and then the faction tiles through populateMembers.
        /// </summary>
        public void populateMenu(int houseID)
        {
            m_HouseID = houseID;
            this.clearTopRow();

            List<MenuTile> itemList = new List<MenuTile>();

            m_HouseFactionCount = GameEngine.Instance.World.countHouseFactions(houseID);

            // Only a faction rank of 1 unlocks the action buttons below; any other rank gets just
            // the labels and tiles.
            int faction_rank = GameEngine.Instance.World.getYourFactionRank();
            int houseRank = GameEngine.Instance.World.getYourHouseRank();
            int applyingHouseID = 0;

            // A positive appliedToHouseID means an application to some house is already pending,
            // and that hides the apply/join button further down.
            if (GameEngine.Instance.World.HouseVoteInfo != null && GameEngine.Instance.World.HouseVoteInfo.appliedToHouseID > 0)
            {
                applyingHouseID = GameEngine.Instance.World.HouseVoteInfo.appliedToHouseID;
            }

            if (faction_rank == 1)
            {
                // Viewing your own house: offer leave, plus voting screens when vote data exists.
                if (GameEngine.Instance.World.YourHouse == houseID)
                {
                    CSDButton leaveButton = new CSDButton();
                    leaveButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GetHouseIcon(houseID));
                    leaveButton.Text.Text = SK.Text("FactionsPanel_Leave_House", "Leave House");
                    leaveButton.setClickDelegate(leaveHouse);

                    addResource(leaveButton);

                    TouchSmallButton applicationVoteButton = new TouchSmallButton();
                    HouseVoteData vd = GameEngine.Instance.World.HouseVoteInfo;

                    // The Applications button appears only when at least one application is
                    // listed. The Membership button below needs just non-null vote data.
                    if (vd != null && vd.applications != null && vd.applications.Length > 0)
                    {
                        CSDButton memberListButton = new CSDButton();
                        memberListButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.VoteIcon);
                        memberListButton.Text.Text = SK.Text("FactionInvites_Applications", "Applications");
                        memberListButton.setClickDelegate(openApplications);

                        addResource(memberListButton);

                    }

                    if (vd != null)
                    {
                        CSDButton membershipVoteButton = new CSDButton();
                        membershipVoteButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.VoteIcon);
                        membershipVoteButton.Text.Text = SK.Text("FactionInvites_Membership", "Membership");
                        membershipVoteButton.setClickDelegate(openMembershipVoting);

                        addResource(membershipVoteButton);
                    }
                }
                else if (GameEngine.Instance.World.YourHouse == 0 && applyingHouseID == 0)
                {
                    CSDButton applyButton = new CSDButton();
                    applyButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GetHouseIcon(houseID));
                    // At or above the self-join limit the player must apply; below it they join
                    // directly. For example, with a limit of 5, a house of 5 factions shows "Apply
                    // to House" and a house of 4 shows "Join House". Both paths end in
                    // confirmApplyToHouse.
                    if (m_HouseFactionCount >= GameEngine.Instance.LocalWorldData.Houses_SelfJoinLimit)
                    {
                        applyButton.Text.Text = SK.Text("TOUCH_Apply_To_House", "Apply to House");
                        applyButton.setClickDelegate(applyToHouse);
                    }
                    else
                    {
                        applyButton.Text.Text = SK.Text("TOUCH_Join_House", "Join House");
                        applyButton.setClickDelegate(joinHouse);
                    }

                    addResource(applyButton);
                }
            }

            // The old label is removed before a new one is made, so repeated populateMenu calls do
            // not stack headers.
            removeControl(houseNameLabel);
            houseNameLabel = CSDLabel.ButtonText();
            houseNameLabel.Position = new System.Drawing.Point(10, -50) * InterfaceMgr.UIScale;
            houseNameLabel.Size = new System.Drawing.Size(800, 100) * InterfaceMgr.UIScale;
            houseNameLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            houseNameLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();

            // A house ID of 0 or less stands for factions in no house, which have no motto.
            if (houseID > 0)
            {
                houseNameLabel.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + houseID;
                houseNameLabel.Text += " - " + CustomTooltipManager.getHouseMotto(houseID);
            }
            else
            {
                houseNameLabel.Text = SK.Text("TOUCH_Y_UnalignedFactions", "Unaligned Factions");
            }

            houseNameLabel.SetFontSize(AssetLoading.AssetLoader.styleManager.HeaderTextSize());
            addControl(houseNameLabel);

            HouseData thisHouse = null;
            // Any failure of the HouseInfo lookup falls back to an empty HouseData, so the header
            // still renders.
            try
            {
                thisHouse = GameEngine.Instance.World.HouseInfo[m_HouseID];
            }
            catch (Exception)
            {
                thisHouse = new HouseData();
            }

            // The previous marshall label is always removed, but a new one is added only when the
            // house has a non-empty leader name.
            removeControl(marshallLabel);
            if (!String.IsNullOrEmpty(thisHouse.leaderUserName))
            {
                marshallLabel = CSDLabel.ButtonText();
                marshallLabel.Position = new System.Drawing.Point(10, 0) * InterfaceMgr.UIScale;
                marshallLabel.Size = new System.Drawing.Size(800, 100) * InterfaceMgr.UIScale;
                marshallLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
                marshallLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();

                marshallLabel.Text = SK.Text("FactionInvites_Marshall", "Marshall");
                marshallLabel.Text += " - ";
                marshallLabel.Text += thisHouse.leaderUserName;

                marshallLabel.SetFontSize(AssetLoading.AssetLoader.styleManager.BodyTextSize());
                addControl(marshallLabel);
            }

            populateMembers();
        }

        /// <summary>
        /// Rebuilds one tile per faction of the current house from World data. It skips empty
        /// factions and adds leadership radio buttons when the player's faction rank is 1.
        /// </summary>
        void populateMembers()
        {
            MenuContent.clearControls();

            List<MenuTile> itemList = new List<MenuTile>();

            FactionData[] factions = GameEngine.Instance.World.getHouseFactions(m_HouseID);

            FactionData leadingFaction = GameEngine.Instance.World.getFactionLeadingHouse(m_HouseID);

            List<TouchRadioButton> leadershipButtons = new List<TouchRadioButton>();

            foreach (FactionData f in factions)
            {
                // Factions with no members get no tile.
                if (f.numMembers < 1)
                {
                    continue;
                }

                MenuTile item = new MenuTile();

                // Both the circle page and the flag carry the faction ID in Data, so openMembers
                // can read it from whichever control was tapped.
                item.Data = f.factionID;
                item.tileName.Text = f.factionName;

                CircleFrame v = item.addCircleFrame();

                CircleFramePage page = new CircleFramePage(null, InterfaceMgr.bigButtonSize);
                v.addPage(page);
                page.setClickDelegate(openMembers);
                page.Data = f.factionID;

                v.Y += InterfaceMgr.padding * 2;

                if (f.houseID > 0)
                {
                    CircleTextOverlay house = v.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
                    house.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + "\n\r" + f.houseID.ToString();
                }

                TouchResourceCircle population = v.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, GameResource.FACTION_MEMBERS);
                population.ShowCustom(f.numMembers.ToString(), AssetLoading.AssetLoader.styleManager.DarkTextColor());

                CircleTextOverlay points = v.addTextOverlay(InterfaceMgr.Corner.BOTTOMLEFT);
                points.Text = VillageMap.createShortQuantityString(f.points) + "\n\r" + SK.Text("Stats_Points", "Points");

                CircleTextOverlay opentext =  v.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
                opentext.Text = f.openForApplications ? SK.Text("FactionInvites_Membership_open", "Open") : SK.Text("FactionInvites_Membership_closed", "Closed");

                if (GameEngine.Instance.World.getYourFactionRank() == 1)
                {
                    TouchRadioButton leaderVoteButton = new TouchRadioButton();
                    // The radio selection comes from the player's faction's stored
                    // houseLeaderVote. That is why a repopulate resets it to the server value.
                    leaderVoteButton.IsSelected = GameEngine.Instance.World.YourFaction.houseLeaderVote == f.factionID;
                    leaderVoteButton.Text = SK.Text("FactionsPanel_Leadership_Vote", "Leadership Vote");
                    leaderVoteButton.OnSelect = onCastLeadershipVote;
                    leaderVoteButton.Data = (int) f.factionID;

                    item.addControl(leaderVoteButton);
                    leaderVoteButton.centerHorizontally(Height - InterfaceMgr.IconSize.Height - leaderVoteButton.Height);

                    // Each new button is linked to every earlier one, making the set mutually
                    // exclusive. The third tile's button, for example, links to the first two.
                    foreach (TouchRadioButton other in leadershipButtons)
                    {
                        other.Link(leaderVoteButton);
                    }
                    leadershipButtons.Add(leaderVoteButton);
                }

                itemList.Add(item);

                CSDFactionFlagImage flag = new CSDFactionFlagImage();
                flag.createFromFlagData(f.flagData);
                // The flag is drawn at half its UI-scaled size and centred inside the circle
                // frame.
                flag.Size = new System.Drawing.Size(flag.Width * InterfaceMgr.UIScale / 2, flag.Height * InterfaceMgr.UIScale / 2);
                flag.Position = new System.Drawing.Point(v.Width / 2 - flag.Width / 2, v.Height / 2 - flag.Height / 2);
                flag.setClickDelegate(openMembers);
                flag.Data = f.factionID;
                v.addControl(flag);
            }

            layoutTiles(itemList);
            revealTiles(itemList, true);
        }

        void openApplications()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_HouseApplicationVote());
        }

        void openMembershipVoting()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_HouseMembershipVote());
        }

        /// <summary>
        /// Starts an application to the faction stored in the tapped control's Data; IDs of 0 or
        /// less are ignored.
        /// </summary>
        void applyToFaction()
        {
            CSDControl clicked = StaticClickedControl;
            if (clicked != null)
            {
                applyingFactionID = (int)clicked.Data;
                if (applyingFactionID > 0)
                {
                    GameEngine.Instance.factionManager.ApplyToFaction((int)clicked.Data, onApply);
                }
            }
        }

        void onApply(bool success)
        {
            // The ID is copied before it is reset, so the success screen still knows which faction
            // to show.
            int appliedFactionID = applyingFactionID;
            applyingFactionID = 0;
            if (success)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ViewMembers(appliedFactionID));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error") + ": Application failed");
            }
        }

        void openMembers()
        {
            CSDControl clickedControl = StaticClickedControl;

            if (clickedControl != null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ViewMembers((int)clickedControl.Data));
            }
        }

        /// <summary>
        /// Sends a vote for the faction in the tapped radio button's Data, unless an earlier vote
        /// is still awaiting a reply.
        /// </summary>
        void onCastLeadershipVote()
        {
            if (awaitingLeadershipResponse)
            {
                return;
            }
            awaitingLeadershipResponse = true;

            int vote = StaticClickedControl.Data;
            lastLeadershipVote = vote;
            GameEngine.Instance.houseManager.houseVoteHouseLeader(vote, onleadershipVoteResponse);
        }

        void onleadershipVoteResponse()
        {
            awaitingLeadershipResponse = false;
            // If the stored vote does not match the one just requested, the tiles are rebuilt so
            // the radio selection shows the server's value again.
            if (lastLeadershipVote != GameEngine.Instance.World.YourFaction.houseLeaderVote)
            {
                populateMembers();
            }

            return;
        }




        void leaveHouse()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ConfirmationPopup(
                SK.Text("FactionsPanel_Leave_House", "Leave House"), 
                SK.Text("FORUMS_Are_You_Sure", "Are you sure?"), 
                confirmLeaveHouse));
        }

        /// <summary>
        /// Called by the confirmation popup. It asks the house manager to leave m_HouseID, and
        /// leftHouse handles the reply.
        /// </summary>
        void confirmLeaveHouse()
        {
            GameEngine.Instance.houseManager.LeaveHouse(m_HouseID, leftHouse);
        }

        void leftHouse()
        {
            // The menu closes only once the world shows the player in no house.
            if (GameEngine.Instance.World.YourHouse == 0)
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        void applyToHouse()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ConfirmationPopup(
                SK.Text("TOUCH_Apply_To_House", "Apply to House"), 
                SK.Text("FORUMS_Are_You_Sure", "Are you sure?"), 
                confirmApplyToHouse));
        }

        /// <summary>
        /// Shares confirmApplyToHouse with applyToHouse; only the popup title differs.
        /// </summary>
        void joinHouse()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Screens.ScreenState_ConfirmationPopup(
                SK.Text("TOUCH_Join_House", "Join House"),
                SK.Text("FORUMS_Are_You_Sure", "Are you sure?"),
                confirmApplyToHouse));
        }

        /// <summary>
        /// selfJoinHouse is used for both applying and joining, and the server decides which
        /// happens.
        /// </summary>
        void confirmApplyToHouse()
        {
            GameEngine.Instance.houseManager.selfJoinHouse(appliedToHouse, m_HouseID);
        }

        /// <summary>
        /// A failed result shows nothing. On success, a YourHouse still at 0 means the request
        /// became an application. Otherwise the player joined, and the menu is rebuilt to show the
        /// member buttons.
        /// </summary>
        void appliedToHouse(SelfJoinHouse_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (GameEngine.Instance.World.YourHouse == 0)
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Application_Sent", "Application Sent"));
                }
                else
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Joined_House", "Joined House"));
                    populateMenu(m_HouseID);
                }
            }
        }
    }
}
