/*
 * Shows one faction's members as a horizontal row of tiles, under a row of action buttons and a
 * header with the faction's name and flag. PopulateMenu drives the whole menu. It clears the old
 * content and reads cached member data. If this faction isn't cached, it also asks the server, and
 * the reply's callback rebuilds the tiles and the mailing list. Which buttons appear depends on
 * whether the player has a faction, is in this one, and holds owner or leader rank. Each tile is
 * also queued, and the per-frame update fetches the tiles' user data one at a time, in the order
 * the tiles were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.MenuTiles;
using KingdomsUnity.Interface.Screens;
using static Kingdoms.CustomSelfDrawPanel;
using System.Drawing;
using AssetLoading;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class FactionMembersMenu : HorizontalTileMenu
    {
        /// <summary>
        /// Faction whose members are shown; set by PopulateMenu and read by the buttons, the
        /// callbacks and IsAcceptingApplications.
        /// </summary>
        private int m_factionID;
        CSDLabel m_factionNameLbl;
        CSDFactionFlagImage m_factionFlagImg;
        /// <summary>
        /// Created on every addNormalButtons call as the apply, leave or notice button; its text,
        /// colour, click action and whether it joins the row depend on the player's faction state.
        /// </summary>
        CSDButton m_applyLeaveFactionBtn;
        /// <summary>
        /// Created in every addNormalButtons call as a disabled status label; addLeaderButtons
        /// later enables it as the toggle for accepting applications, so it must already exist by
        /// then.
        /// </summary>
        CSDButton m_applicationBtn;

        /// <summary>
        /// Usernames of the faction members, used for mailing the faction
        /// </summary>
        List<string> m_usernames;

        /// <summary>
        /// Tiles whose user data has not been requested yet, in the order they were added;
        /// unityOverridableUpdate takes them from the front one at a time.
        /// </summary>
        List<FactionMemberTile> m_memberDataQueue;
        /// <summary>
        /// Tile whose user data request is in flight, or null when none is; while it is set, no
        /// other tile is started.
        /// </summary>
        FactionMemberTile m_pendingMember;

        public FactionMembersMenu()
        {
            m_usernames = new List<string>();
            m_memberDataQueue = new List<FactionMemberTile>();
        }

        public bool IsAcceptingApplications
        {
            get
            {
                // The faction record is looked up on each read, so the result follows the world's
                // latest data; a faction the world doesn't know counts as closed.
                if (GameEngine.Instance.World.getFaction(m_factionID) != null)
                {
                    return GameEngine.Instance.World.getFaction(m_factionID).openForApplications;
                }
                else
                {
                    return false;
                }
            }
        }

        FactionMemberComparer factionMemberComparer = new FactionMemberComparer();

        /// <summary>
        /// Rebuilds the whole menu for the given faction. Cached member data is shown at once. When
        /// the data isn't cached, the server is also asked, and getViewFactionDataCallback replaces
        /// the tiles and usernames later. If the cache returns null, addPlayers leaves the cleared
        /// content empty until that reply arrives.
        /// </summary>
        public void PopulateMenu(int factionID)
        {
            m_factionID = factionID;
            ClearMenu();
            bool isInCache = false;
            FactionMemberData[] data = GameEngine.Instance.World.getFactionMemberData(factionID, out isInCache);
            if (!isInCache)
            {
                // The callback is registered before the request is sent, so the reply has a
                // handler when it comes back.
                RemoteServices.Instance.set_GetViewFactionData_UserCallBack(getViewFactionDataCallback);
                RemoteServices.Instance.GetViewFactionData(factionID);
            }

            // copy member usernames to a list (for mailing factions)
            copyUsernames(data);

            // updateButtons clears and refills only the top row, so applyToFaction can call it
            // again later without touching the tiles.
            updateButtons();
            addPlayers(data);
            m_factionNameLbl = CSDLabel.ButtonText();
            m_factionNameLbl.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            m_factionNameLbl.Color = AssetLoader.styleManager.LightTextColor();
            m_factionNameLbl.DropShadowColor = AssetLoader.styleManager.DarkTextColor();
            m_factionNameLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            m_factionNameLbl.Text = GameEngine.Instance.World.getFaction(m_factionID).factionName;
            // The label gets the menu width less ten minimum button widths; its text is then
            // fitted to one row, and its height is taken from the fitted text.
            m_factionNameLbl.Width = (Width - (InterfaceMgr.minButtonSize.Width * 10));
            m_factionNameLbl.FitTextOnRow();
            m_factionNameLbl.Height = m_factionNameLbl.TextSize.Height;

            // A negative Y places the label above the menu's origin, one border width clear of it,
            // so it sits over the tiles.
            m_factionNameLbl.Position = new Point(InterfaceMgr.padding,
                                                    -m_factionNameLbl.Height - InterfaceMgr.border);

            addControl(m_factionNameLbl);

            m_factionFlagImg = new CSDFactionFlagImage();
            m_factionFlagImg.Size *= InterfaceMgr.UIScale;
            m_factionFlagImg.createFromFlagData(GameEngine.Instance.World.getFaction(m_factionID).flagData);
            // The flag is stacked above the name label, with a border width between them.
            m_factionFlagImg.Position = new Point(InterfaceMgr.border,
                                                   m_factionNameLbl.Rectangle.Top - m_factionFlagImg.Height - InterfaceMgr.border);
            
            addControl(m_factionFlagImg);

            // Content wider than the menu starts at the left edge, and narrower content is
            // centred; for example, Width 1000 and content 600 give X = 500 - 300 = 200.
            if (MenuContent.Width > Width)
            {
                MenuContent.X = 0;
            }
            else
            {
                MenuContent.X = Width / 2 - MenuContent.Width / 2;
            }
        }

        /// <summary>
        /// Builds the mailing list from every member except the player, skipping applicants and
        /// pending invites. The list is cleared first, so null data leaves it empty.
        /// </summary>
        private void copyUsernames(FactionMemberData[] data)
        {
            m_usernames.Clear();
            if (data != null)
            {
                foreach (FactionMemberData d in data)
                {
                    if (d.userName != RemoteServices.Instance.UserName && d.status != FactionMemberData.STATUS_APPLIED && d.status != FactionMemberData.STATUS_INVITE_SENT)
                    {
                        m_usernames.Add(d.userName);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the buttons, tiles, both lists and the header. The old label and flag are removed
        /// here because PopulateMenu creates new ones each time.
        /// </summary>
        public void ClearMenu()
        {
            clearTopRow();
            m_usernames.Clear();
            m_memberDataQueue.Clear();

            MenuContent.clearControls();
            MenuContent.Width = 0;

            if (m_factionNameLbl != null)
                removeControl(m_factionNameLbl);
            if (m_factionFlagImg != null)
                removeControl(m_factionFlagImg);
        }

        /// <summary>
        /// Rebuilds the top button row. addNormalButtons must run before addLeaderButtons, which
        /// reuses the application button that addNormalButtons creates. Leader buttons appear only
        /// for owner or leader rank in this faction.
        /// </summary>
        private void updateButtons()
        {
            clearTopRow();

            addNormalButtons();
            // include more buttons if your a leader
            if (GameEngine.Instance.factionManager.IsPlayerInFaction(m_factionID))
            {
                int rank = GameEngine.Instance.World.getYourFactionRank();
                if (rank == FactionMemberData.STATUS_OWNER || rank == FactionMemberData.STATUS_LEADER)
                {
                    addLeaderButtons();
                }
            }
        }

        // buttons added to each faction
        private void addNormalButtons()
        {
            m_applyLeaveFactionBtn = CSDButton.StandardButton((int)InterfaceMgr.minButtonSize.Width * 3, InterfaceMgr.minButtonSize.Height);
            m_applyLeaveFactionBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());

            // A player who already has a faction sees Leave for this faction, or a disabled notice
            // for any other faction; applying is offered only to players without a faction.
            if (GameEngine.Instance.World.YourFaction != null)
            {
                if (GameEngine.Instance.factionManager.IsPlayerInFaction(m_factionID))
                {
                    m_applyLeaveFactionBtn.Text.Text = SK.Text("FactionsPanel_Leave_Faction", "Leave Faction");
                    m_applyLeaveFactionBtn.SetColor(AssetLoader.styleManager.ButtonCancelColor());
                    m_applyLeaveFactionBtn.setClickDelegate(leaveFaction);
                }
                else
                {
                    m_applyLeaveFactionBtn.Text.Text = SK.Text("ERRORCODE_FACTION_ALREADY_IN_FACTION", "You are already in a faction.");
                    m_applyLeaveFactionBtn.Enabled = false;
                }

                m_applyLeaveFactionBtn.Text.FitTextInSize();
                addResource(m_applyLeaveFactionBtn);

            }
            else
            {
                // An application to this faction already in the world's list disables the button;
                // null entries are skipped.
                bool alreadyApplied = GameEngine.Instance.World.FactionApplications.Any(X => X != null && X.factionID == m_factionID);
                if (alreadyApplied)
                {
                    m_applyLeaveFactionBtn.Text.Text = SK.Text("TOUCH_Z_AlreadyApplied","Already applied");
                    m_applyLeaveFactionBtn.Enabled = false;
                    m_applyLeaveFactionBtn.Text.FitTextInSize();
                    addResource(m_applyLeaveFactionBtn);
                    
                }
                else if (IsAcceptingApplications)
                {
                    // Reached only when the player hasn't applied and the faction is open; a
                    // closed faction gets no apply button, only the status button below.
                    m_applyLeaveFactionBtn.Text.Text = SK.Text("FactionInvites_Apply", "Apply To Join");
                    m_applyLeaveFactionBtn.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
                    m_applyLeaveFactionBtn.setClickDelegate(applyToFaction);

                    // if your rank isn't high enough
                    if (GameEngine.Instance.World.getRank() < 6)
                    {
                        // Below rank 6 the button stays visible but turns back to the normal
                        // colour and is disabled, with the rank requirement appended on a second
                        // line.
                        m_applyLeaveFactionBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
                        m_applyLeaveFactionBtn.Text.Text += "\n<i>(" + SK.Text("STATS_CATEGORY_TITLE_RANK", "Rank") + " +7)</i>";
                        m_applyLeaveFactionBtn.Enabled = false;
                    }

                    m_applyLeaveFactionBtn.Text.FitTextInSize();
                    addResource(m_applyLeaveFactionBtn);
                }
            }

            // shows whether the faction is accepting applications
            m_applicationBtn = CSDButton.StandardButton((int)InterfaceMgr.minButtonSize.Width * 3, InterfaceMgr.minButtonSize.Height);
            m_applicationBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            // Disabled by default so it reads as a status label; addLeaderButtons enables it for
            // owners and leaders.
            m_applicationBtn.Enabled = false;
            if (IsAcceptingApplications)
            {
                m_applicationBtn.Text.Text = SK.Text("TOUCH_Z_AcceptingApplications", "Accepting Applications");
            }
            else
            {
                m_applicationBtn.Text.Text = SK.Text("TOUCH_Z_NotAcceptingApplications", "Not Accepting Applications");
            }
            m_applicationBtn.Text.FitTextInSize();
            addResource(m_applicationBtn);
        }

        /// <summary>
        /// Turns the status button created by addNormalButtons into a toggle and adds a mail button
        /// to the same row, so it must run after addNormalButtons.
        /// </summary>
        private void addLeaderButtons()
        {
            // setup application button for faction
            m_applicationBtn.Enabled = true;
            m_applicationBtn.setClickDelegate(toggleApplications);

            // add additional resource for faction leaders and deputies (mailing all members)
            CSDButton mailFactionBtn = CSDButton.StandardButton((int)(InterfaceMgr.minButtonSize.Width * 2.5f), InterfaceMgr.minButtonSize.Height);
            mailFactionBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            mailFactionBtn.Text.Text = SK.Text("FactionsPanel_MailFaction", "Mail To Faction");
            mailFactionBtn.setClickDelegate(mailFaction);
            addResource(mailFactionBtn);
        }

        /// <summary>
        /// Builds the tiles from a sorted copy, so the caller's array keeps its order. Null data
        /// returns before anything is cleared, which leaves the current tiles in place.
        /// </summary>
        private void addPlayers(FactionMemberData[] memberData)
        {
            if (memberData == null)
                return;

            MenuContent.clearControls();
            m_memberDataQueue.Clear();

            List<FactionMemberData> sortedMemberData = new List<FactionMemberData>();
            sortedMemberData.AddRange(memberData);
            sortedMemberData.Sort(factionMemberComparer);
            bool youAreLeader = false, youAreDeputy = false;
            if (GameEngine.Instance.factionManager.IsPlayerInFaction(m_factionID))
            {
                int rank = GameEngine.Instance.World.getYourFactionRank();
                // Owner rank marks the player as leader, and leader rank marks them as deputy.
                // Either flag lets applicants and invites into the list, and both flags are passed
                // to every tile.
                if (rank == FactionMemberData.STATUS_OWNER)
                {
                    youAreLeader = true;
                }
                else if (rank == FactionMemberData.STATUS_LEADER)
                {
                    youAreDeputy = true;
                }
            }

            // count number of tiles we've added
            int addedTiles = 0;
            // we limit the number of tiles we display
            const int maxNumTiles = 50;

            List<MenuTile> tiles = new List<MenuTile>();
            // The counter rises before the visibility check, so hidden applicants and invites
            // still count toward the limit of 50. At most the first 50 sorted members are
            // examined, and fewer tiles may appear.
            foreach (FactionMemberData member in sortedMemberData)
            {
                // break if we reach the limit
                if (++addedTiles > maxNumTiles)
                    break;

                // if we are not the leader or deputy, only display accepted members
                if (!youAreLeader && !youAreDeputy)
                {
                    if (member.status == FactionMemberData.STATUS_APPLIED ||
                        member.status == FactionMemberData.STATUS_INVITE_SENT)
                    {
                        continue;
                    }
                }

                FactionMemberTile tile = new FactionMemberTile(member, youAreLeader, youAreDeputy, GameEngine.Instance.factionManager.IsPlayerInFaction(m_factionID));

                tile.tileName.Text = member.userName;

                tiles.Add(tile);
                // Queued in the same order as the tiles are laid out, so their user data is
                // fetched in that order.
                m_memberDataQueue.Add(tile);

                // The border colour marks status: gold for owner, the confirm colour for leader,
                // the normal colour for member, and light gray for everything else, such as
                // applicants and invites.
                if (member.status == FactionMemberData.STATUS_OWNER)
                    tile.setBorderColour(ARGBColors.Gold);
                else if (member.status == FactionMemberData.STATUS_LEADER)
                    tile.setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
                else if (member.status == FactionMemberData.STATUS_MEMBER)
                    tile.setBorderColour(AssetLoader.styleManager.ButtonNormalColor());
                else
                    tile.setBorderColour(ARGBColors.LightGray);
            }

            layoutTiles(tiles);
        }

        #region Button Callbacks
        private void mailFaction()
        {
            // Sends to the list built in PopulateMenu or getViewFactionDataCallback, which holds only
            // accepted members other than yourself.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_DraftMail(m_usernames.ToArray()));
        }

        /// <summary>
        /// Acts on the player's own faction, not on m_factionID. The request asks for the opposite
        /// of the current setting, and the button stays disabled until toggleApplicationsCallback
        /// answers.
        /// </summary>
        private void toggleApplications()
        {
            FactionData factionData = GameEngine.Instance.World.YourFaction;
            if (factionData != null)
            {
                m_applicationBtn.Enabled = false;
                RemoteServices.Instance.set_FactionApplicationProcessing_UserCallBack(toggleApplicationsCallback);
                RemoteServices.Instance.FactionApplicationSetMode(!factionData.openForApplications);
            }
        }

        private void toggleApplicationsCallback(FactionApplicationProcessing_ReturnType returnData)
        {
            // The world is updated only when the reply carries members. Either way, the button
            // text follows YourFaction's flag and the button is enabled again.
            if (returnData.members != null)
            {
                GameEngine.Instance.World.FactionMembers = returnData.members;
                GameEngine.Instance.World.YourFaction = returnData.yourFaction;
            }
            if (GameEngine.Instance.World.YourFaction.openForApplications)
            {
                m_applicationBtn.Text.Text = SK.Text("TOUCH_Z_AcceptingApplications", "Accepting Applications");
            }
            else
            {
                m_applicationBtn.Text.Text = SK.Text("TOUCH_Z_NotAcceptingApplications", "Not Accepting Applications");
            }
            m_applicationBtn.Text.FitTextInSize();
            m_applicationBtn.Enabled = true;
        }


        private void applyToFaction()
        {
            // Disabled at once, so further taps do nothing while the request runs. On success,
            // updateButtons rebuilds the row; on failure, only an alert is shown.
            m_applyLeaveFactionBtn.Enabled = false;

            GameEngine.Instance.factionManager.ApplyToFaction(m_factionID,
                delegate(bool success)
                 {
                    if (success)
                    {
                        InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_FactionApplicationSent", "Faction Application sucessfully sent!"));
                        updateButtons();
                    }
                    else
                    {
                        InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_Z_FactionApplicationFailed", "Faction Application failed!"));
                    }
                });
        }

        private void leaveFaction()
        {
            // Asks for confirmation first; only the popup's confirm action sends the leave
            // request, with leaveRequestSent as its result handler.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(
                new ScreenState_ConfirmationPopup(SK.Text("FactionsPanel_Leave_Faction", "Leave Faction"),
                                 SK.Text("TOUCH_Z_LeaveFactionConfirmation", "Are you sure you want to leave the faction?"),
                                 () => GameEngine.Instance.factionManager.leaveFaction(leaveRequestSent)));
        }

        private void leaveRequestSent(bool success)
        {
            // The alert appears only on success, but the popup is hidden and the menu is closed
            // whatever the outcome.
            if (success)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_FactionLeft", "You have left the faction"));
            }

            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Handles the server reply for a faction that wasn't cached. On success, the tiles and
        /// mailing list are rebuilt from the fresh members, and the world stores the members,
        /// faction data, allies and enemies; a failed reply changes nothing.
        /// </summary>
        private void getViewFactionDataCallback(GetViewFactionData_ReturnType returnData)
        {
            // now that we have data, we have to crank through it again.
            if (returnData.Success)
            {
                System.Globalization.NumberFormatInfo nfi = GameEngine.NFI;
                addPlayers(returnData.members);

                copyUsernames(returnData.members);

                if (returnData.factionData != null)
                {
                    // Members are cached under the faction ID only when faction data came back
                    // with them.
                    GameEngine.Instance.World.setFactionMemberData(returnData.factionData.factionID, returnData.members);
                }
                GameEngine.Instance.World.setFactionData(returnData.factionData);
                GameEngine.Instance.World.FactionAllies = returnData.yourAllies;
                GameEngine.Instance.World.FactionEnemies = returnData.yourEnemies;
            }
        }

        #endregion

        public class FactionMemberComparer : IComparer<FactionMemberData>
        {
            public FactionMemberComparer()
            {
            }

            /// <summary>
            /// Null entries sort first. An owner/leader pair and an applicant/invite-sent pair put
            /// the lower status value first; every other pair puts the higher status value first.
            /// </summary>
            public int Compare(FactionMemberData x, FactionMemberData y)
            {
                if (x == null && y == null)
                    return 0;
                else if (x == null)
                    return -1;
                else if (y == null)
                    return 1;
                else
                {
                    if ((x.status == FactionMemberData.STATUS_OWNER && y.status == FactionMemberData.STATUS_LEADER) ||
                        (y.status == FactionMemberData.STATUS_OWNER && x.status == FactionMemberData.STATUS_LEADER))
                    {
                        return x.status.CompareTo(y.status);
                    }
                    else if ((x.status == FactionMemberData.STATUS_APPLIED && y.status == FactionMemberData.STATUS_INVITE_SENT) ||
                             (y.status == FactionMemberData.STATUS_APPLIED && x.status == FactionMemberData.STATUS_INVITE_SENT))
                    {
                        return x.status.CompareTo(y.status);
                    }
                    else
                    {
                        return y.status.CompareTo(x.status);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each frame and limits user data requests to one tile at a time. The pending tile is
        /// checked first, so when it reports new data the next queued tile starts in the same
        /// frame. Tiles are taken from the front of the queue, which keeps their order.
        /// </summary>
        public override void unityOverridableUpdate(Point parentLocation)
        {
            if (m_pendingMember != null && m_pendingMember.checkForNewData())
            {
                m_pendingMember = null;
            }
            if (m_memberDataQueue.Count > 0 && m_pendingMember == null)
            {
                m_pendingMember = m_memberDataQueue[0];
                m_pendingMember.retrieveUserData();
                m_memberDataQueue.RemoveAt(0);
            }
        }
    }
}
