/*
 * Shows the members of one faction as a horizontal row of tiles, along with the faction's name,
 * flag and an action button that fits the player's standing. populateMenu draws any member data
 * already held by World right away. When getFactionMemberData leaves its flag false, it also asks
 * the server, and the callback rebuilds the tiles and stores the fresh data back in World. Tiles
 * are sorted by member status and then queued, and the per-frame update asks them to load user
 * details one at a time.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.MenuTiles;
using System;
using System.Collections.Generic;
using System.Linq;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class MembersTileMenu : HorizontalTileMenu
    {
        CSDLabel factionNameLabel = new CSDLabel();
        CSDLabel placeholderText;
        CSDFactionFlagImage flagImage = new CSDFactionFlagImage();
        /// <summary>
        /// Faction shown by the menu, set by populateMenu and read by the button handlers.
        /// </summary>
        int m_factionID;
        /// <summary>
        /// Names of the other members, used as recipients by mailFaction; the player's own name is
        /// left out.
        /// </summary>
        List<string> usernames = new List<string>();

        public MembersTileMenu()
            : base()
        {

        }

        /// <summary>
        /// Picks one action button by priority. The rank text is set first and may be overwritten
        /// by a later branch. For example, a rank 4 player in no faction, viewing an open faction,
        /// matches none of the later branches and keeps the rank message with no click action.
        /// </summary>
        void addContextButtons()
        {
            CSDButton b = new CSDButton();          
            b.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);

            if (GameEngine.Instance.World.getRank() < 6)
            {
                b.Text.Text = SK.Text("Touch_Rank7Faction", "Reach rank 7 (Bondsman) to join a faction");
            }

            // Membership is checked before YourFaction, so a player viewing their own faction gets
            // Leave rather than "already in a faction".
            if (GameEngine.Instance.factionManager.IsPlayerInFaction(m_factionID))
            {
                b.Text.Text = SK.Text("FactionsPanel_Leave_Faction", "Leave Faction");
                b.setClickDelegate(leaveFaction);
            }
            else if (GameEngine.Instance.World.YourFaction != null)
            {
                b.Text.Text = SK.Text("ERRORCODE_FACTION_ALREADY_IN_FACTION", "You are already in a faction.");
            }
            else if (GameEngine.Instance.World.getFaction(m_factionID) != null && !GameEngine.Instance.World.getFaction(m_factionID).openForApplications)
            {
                b.Text.Text = SK.Text("FactionInvites_Not_Accepting_App", "Not Accepting");
            }
            else if (GameEngine.Instance.World.getRank() >= 6)
            {
                b.Text.Text = SK.Text("FactionInvites_Apply", "Apply To Join");
                b.setClickDelegate(requestInvite);
            }

            addResource(b);
        }

        /// <summary>
        /// Adds "Mail To Faction" and an application toggle labelled from YourFaction's
        /// openForApplications, so it expects the player to be in a faction.
        /// </summary>
        void leaderButtons()
        {
            CSDButton b = new CSDButton();
            b.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            b.Text.Text = SK.Text("FactionsPanel_MailFaction", "Mail To Faction");
            b.setClickDelegate(mailFaction);

            addResource(b);

            CSDButton b2 = new CSDButton();
            b2.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            if (GameEngine.Instance.World.YourFaction.openForApplications)
            {
                b2.Text.Text = SK.Text("FactionInvites_Accepting_Apps", "Accepting");
            }
            else
            {
                b2.Text.Text = SK.Text("FactionInvites_Not_Accepting_App", "Not Accepting");

            }
            b2.setClickDelegate(toggleApplications);

            addResource(b2);
        }

        void mailFaction()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new Screens.ScreenState_DraftMail(usernames.ToArray()));

        }

        void toggleApplications()
        {

        }

        /// <summary>
        /// Rebuilds the whole menu for factionID: buttons and member tiles from any data World
        /// holds, then the name label and flag. A server request may refresh the tiles later.
        /// </summary>
        public void populateMenu(int factionID)
        {
            m_factionID = factionID;
            this.clearTopRow();
            this.MenuContent.clearControls();

            // getFactionMemberData sets this flag through the out argument; the server is asked
            // for fresh data only while it stays false.
            bool getDataFromServer = false;
            FactionMemberData[] playerData = GameEngine.Instance.World.getFactionMemberData(factionID, out getDataFromServer);

            if (!getDataFromServer)
            {
                // The callback is registered before the request is sent, so the reply is routed to
                // this menu.
                RemoteServices.Instance.set_GetViewFactionData_UserCallBack(getViewFactionDataCallback);
                RemoteServices.Instance.GetViewFactionData(factionID);
            }
            
            addContextButtons();

            this.addPlayers(playerData);

            // Rebuilt on every populate so mail goes only to the current members.
            usernames.Clear();
            if (playerData != null)
            {
                foreach (FactionMemberData entry in playerData)
                {
                    if (entry.userName != RemoteServices.Instance.UserName)
                    {
                        usernames.Add(entry.userName);
                    }
                }
            }

            removeControl(factionNameLabel);
            factionNameLabel = CSDLabel.ButtonText();
            factionNameLabel.Position = new System.Drawing.Point(10, -50) *  InterfaceMgr.UIScale;
            factionNameLabel.Size = new System.Drawing.Size(800, 100) * InterfaceMgr.UIScale;
            factionNameLabel.Alignment = CSD_Text_Alignment.TOP_LEFT;
            factionNameLabel.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();

            // The name and flag both read getFaction(m_factionID), so the faction must be known to
            // World here.
            factionNameLabel.Text = GameEngine.Instance.World.getFaction(m_factionID).factionName;

            factionNameLabel.SetFontSize(AssetLoading.AssetLoader.styleManager.HeaderTextSize());
            addControl(factionNameLabel);

            removeControl(flagImage);
            // Recreate the flag so scaling applies to its default size only once per repopulate.
            flagImage = new CSDFactionFlagImage();
            flagImage.Size *= InterfaceMgr.UIScale;
            flagImage.createFromFlagData(GameEngine.Instance.World.getFaction(m_factionID).flagData);
            // The flag sits just above the name label: its top is at -50 times the UI scale, minus
            // its own height.
            flagImage.Position = new System.Drawing.Point((10) * InterfaceMgr.UIScale, -50 * InterfaceMgr.UIScale - flagImage.Height);
            addControl(flagImage);
        }

        void requestInvite()
        {
            GameEngine.Instance.factionManager.ApplyToFaction(m_factionID, requestSent);
        }

        void requestSent(bool success)
        {
            if (success)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_RequestSent", "Request sent"));
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_RequestFailed", "Request failed"));
            }
        }

        /// <summary>
        /// On success it rebuilds the tiles from the server's member list and stores the fresh
        /// faction data, allies and enemies in World. Member data is cached only when factionData
        /// is present. A failed reply changes nothing.
        /// </summary>
        void getViewFactionDataCallback(GetViewFactionData_ReturnType returnData)
        {
            if (returnData.Success)
            {
                System.Globalization.NumberFormatInfo NFI = GameEngine.NFI;

                addPlayers(returnData.members);

                if (returnData.factionData != null)
                {
                    GameEngine.Instance.World.setFactionMemberData(returnData.factionData.factionID, returnData.members);
                }

                GameEngine.Instance.World.setFactionData(returnData.factionData);
                GameEngine.Instance.World.FactionAllies = returnData.yourAllies;
                GameEngine.Instance.World.FactionEnemies = returnData.yourEnemies;
            }
        }

        /// <summary>
        /// Rebuilds member tiles in sorted order and refills the update queue with them. A null
        /// array leaves the existing tiles and queue untouched.
        /// </summary>
        void addPlayers(FactionMemberData[] memberData)
        {
            if (memberData == null)
            {
                return;
            }
            MenuContent.clearControls();
            memberDataQueue.Clear();

            List<MenuTile> memberTiles = new List<MenuTile>();

            bool isPlayerInFaction = false;
            bool isInviteNotApp = false;

            List<FactionMemberData> orderedMemberData = new List<FactionMemberData>();
            orderedMemberData.AddRange(memberData);
            orderedMemberData.Sort(factionMemberComparer);

            // A first pass finds the player's own entry. Status 1 sets isInviteNotApp and status 2
            // sets isPlayerInFaction. Every tile is built with these flags, so they must be known
            // before the second pass.
            foreach (FactionMemberData m in orderedMemberData)
            {
                if (m.userID == RemoteServices.Instance.UserID)
                {
                    if (m.status == 1)
                    {
                        isInviteNotApp = true;
                    }
                    if (m.status == 2)
                    {
                        isPlayerInFaction = true;
                    }
                }
            }

            foreach (FactionMemberData m in orderedMemberData)
            {
                FactionMemberTile playerTile = new FactionMemberTile(m, isInviteNotApp, isPlayerInFaction, GameEngine.Instance.factionManager.IsPlayerInFaction(m_factionID));
                playerTile.tileName.Text = m.userName;
                memberTiles.Add(playerTile);

                // The tiles are also queued so the update loop can load each member's data after
                // layout. Clearing the queue does not clear pendingMember, so a member already
                // loading is still polled.
                memberDataQueue.Add(playerTile);
            }

            layoutTiles(memberTiles);
        }
        void leaveFaction()
        {
            GameEngine.Instance.factionManager.leaveFaction(leaveRequestSent);
        }
        void leaveRequestSent(bool success)
        {
            if (success)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("Touch_FactionLeft", "You have left the faction"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        /// <summary>
        /// Sort order: nulls first, then status 1 entries, then the rest by descending status. For
        /// example, statuses 2, 1, 0, 3 sort as 1, 3, 2, 0. List.Sort is unstable, so equal
        /// statuses may swap.
        /// </summary>
        public class FactionMemberComparer : IComparer<FactionMemberData>
        {
            public FactionMemberComparer()
            {

            }

            public int Compare(FactionMemberData x, FactionMemberData y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (y == null)
                    {
                        return 1;
                    }
                    else
                    {
                        // Two status 1 entries compare as equal.
                        if (x.status == 1)
                        {
                            return y.status == 1 ? 0 : -1;
                        }
                        if (y.status == 1)
                        {
                            return 1;
                        }
                        // Arguments reversed to get descending order.
                        return y.status.CompareTo(x.status);
                    }
                }
            }
        }
        
        /// <summary>
        /// Tiles waiting to load user data, in display order; the update loop takes them from the
        /// front.
        /// </summary>
        List<FactionMemberTile> memberDataQueue = new List<FactionMemberTile>();
        private FactionMemberTile pendingMember;

        /// <summary>
        /// Runs one member load at a time. It polls the pending tile until checkForNewData returns
        /// true, and in that same call it starts the next queued tile, so a new load can begin on
        /// the frame the previous one finishes.
        /// </summary>
        public override void unityOverridableUpdate(System.Drawing.Point parentLocation)
        {
            if (pendingMember != null)
            {
                if (pendingMember.checkForNewData())
                {
                    pendingMember = null;
                }
            }

            if (memberDataQueue.Count > 0 && pendingMember == null)
            {
                pendingMember = memberDataQueue[0];
                pendingMember.retrieveUserData();
                memberDataQueue.RemoveAt(0);
            }

        }

        FactionMemberComparer factionMemberComparer = new FactionMemberComparer();
    }
}
