/*
 * Builds a house-panel tile for one faction and handles the votes cast from it. The constructor
 * draws a circular frame with the faction flag and overlays for house, member count, points and
 * whether applications are open; tapping the frame page or the flag opens that faction's member
 * list. Callers can then add a leadership radio button, a linked accept/deny pair for membership
 * votes and an officer info label. Each vote goes through the house manager with a busy flag that
 * drops repeat taps until the callback clears it, and the callback restarts the current touch
 * state.
 */
using System.Drawing;
using AssetLoading;
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using static Kingdoms.InterfaceMgr;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    /// <summary>
    /// Faction tile shown on the house panel.
    /// </summary>
    class FactionTile : MenuTile
    {
        private FactionData m_factionData;

        private TouchRadioButton m_leadershipRadioBtn;
        private TouchRadioButton m_acceptMembershipRadioBtn;
        private TouchRadioButton m_denyMembershipRadioBtn;

        private CSDLabel m_infoLbl;

        private CircleFrame m_frame;

        /// <summary>
        /// When true, the accept label reads Approve instead of Accept, the vote buttons are placed
        /// without a leadership row, and the flag is sent with each membership vote.
        /// </summary>
        private bool m_isApplication;

        /// <summary>
        /// These are busy flags for the leadership and membership requests: each is set when a
        /// request is sent and cleared in its callback, and taps are ignored while it is set.
        /// </summary>
        private bool m_awaitingLeadershipResponse;
        private bool m_awaitingVotingResponse;

        /// <summary>
        /// Holds the house's leading faction id, captured just before a leadership vote; the
        /// callback compares against it to see whether leadership changed.
        /// </summary>
        private int m_lastLeadershipVote;

        /// <summary>
        /// Constructs a faction tile component with provided faction data.
        /// </summary>
        public FactionTile(FactionData factionData, bool isApplication) : base()
        {
            m_factionData = factionData;
            m_isApplication = isApplication;

            tileName.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.ButtonTextSize(), FontStyle.Regular);
            tileName.Text = factionData.factionName;
            tileName.Y = InterfaceMgr.border;

            if (m_isApplication)
            {
                tileName.Text += "\n" + "<i>(" + SK.Text("FactionsInvites_Application", "Application") + ")</i>";
            }

            m_frame = addCircleFrame();
            // Placed below the title, which spans two lines for an application.
            m_frame.Y = tileName.Rectangle.Bottom + (int)(InterfaceMgr.border * 2.25f);

            KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleFramePage shieldFramePage = new CircleFramePage(null, InterfaceMgr.bigButtonSize);
            // Both the frame page and the flag image open the faction's member list as a nested
            // state.
            shieldFramePage.setClickDelegate(viewFactionMembers);

            m_frame.addPage(shieldFramePage);

            CSDFactionFlagImage flagImage = new CSDFactionFlagImage();
            flagImage.createFromFlagData(factionData.flagData);
            // The flag is scaled by UIScale / 2 and then centred; with width 80, UIScale 1 gives
            // 40 and UIScale 2 gives 80.
            flagImage.Size = new Size(flagImage.Width * InterfaceMgr.UIScale / 2, flagImage.Height * InterfaceMgr.UIScale / 2);
            flagImage.Position = new Point(m_frame.Width / 2 - flagImage.Width / 2, m_frame.Height / 2 - flagImage.Height / 2);
            flagImage.setClickDelegate(viewFactionMembers);
            m_frame.addControl(flagImage);

            // A house id of zero or less gets no house overlay, which leaves the top-left corner
            // empty.
            if (factionData.houseID > 0)
            {
                CircleTextOverlay houseOverlay = m_frame.addTextOverlay(InterfaceMgr.Corner.TOPLEFT);
                houseOverlay.Text = CommonTypes.SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + "\n\r" + factionData.houseID.ToString();
            }

            TouchResourceCircle overlay = m_frame.addResourceOverlay(InterfaceMgr.Corner.TOPRIGHT, GameResource.FACTION_MEMBERS);
            overlay.ShowCustom(factionData.numMembers.ToString(), AssetLoader.styleManager.DarkTextColor());

            KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleTextOverlay pointsOverlay = m_frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMLEFT);
            pointsOverlay.Text = VillageMap.createShortQuantityString(factionData.points) + "\n\r" + SK.Text("Stats_Points", "Points");

            KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.CircleTextOverlay membershipOverlay = m_frame.addTextOverlay(InterfaceMgr.Corner.BOTTOMRIGHT);
            membershipOverlay.Text = factionData.openForApplications
                ? SK.Text("FactionInvites_Membership_open", "Open")
                : SK.Text("FactionInvites_Membership_closed", "Closed");
        }

        /// <summary>
        /// Creates the leadership button once, below the frame, and on every call only updates its
        /// ticked state. Selecting the button sends a leadership vote.
        /// </summary>
        public TouchRadioButton AddLeadershipVoting(bool isTicked)
        {
            if (m_leadershipRadioBtn == null)
            {
                m_leadershipRadioBtn = new TouchRadioButton(new Size(Width - (padding * 2), (int)(minButtonSize.Height * .8F)));
                m_leadershipRadioBtn.Text = SK.Text("FactionsPanel_Leadership_Vote", "Leadership Vote");
                m_leadershipRadioBtn.OnSelect = leadershipVote;
                addControl(m_leadershipRadioBtn);

                m_leadershipRadioBtn.centerHorizontally(m_frame.Rectangle.Bottom + (border * 2));
            }

            m_leadershipRadioBtn.IsSelected = isTicked;

            return m_leadershipRadioBtn;
        }

        /// <summary>
        /// Adds the accept and deny buttons, or refreshes their selection if they already exist.
        /// Vote counts come from the world's house vote data only when it lists this faction;
        /// otherwise both show 0. Only leaders get enabled buttons.
        /// </summary>
        public void AddMembershipVoting(bool isLeader)
        {
            int numAccepts = 0;
            int numRejects = 0;

            bool alreadyVotedForThis = false;
            HouseVoteData hvd = GameEngine.Instance.World.HouseVoteInfo;

            // alreadyVotedForThis starts false and is passed by ref, so it can only change when
            // hvd is not null.
            if (hvd != null && hvd.contains(m_factionData.factionID, ref alreadyVotedForThis))
            {
                numAccepts = getNumberOfPositiveVotes(hvd);
                numRejects = getNumberOfNegativeVotes(hvd);
            }

            if (m_acceptMembershipRadioBtn == null)
            {
                // The two buttons share the width left after six borders: with Width 300 and
                // border 10, each is 120 wide.
                m_acceptMembershipRadioBtn = new TouchRadioButton(new Size(((Width - (border * 6)) / 2), (int)(minButtonSize.Height * 0.65f)));

                if(m_isApplication)
                {
                   m_acceptMembershipRadioBtn.Text = SK.Text("GENERIC_Approve", "Approve") + " (" + numAccepts + ")";
                }
                else
                {
                    m_acceptMembershipRadioBtn.Text = SK.Text("FactionInviteLine_Accept", "Accept") + " (" + numAccepts + ")";
                }

                // Application tiles have no leadership row, so the pair is centred in the space
                // below the frame. Other tiles place the pair under the leadership button, so
                // AddLeadershipVoting must have run first.
                if (m_isApplication)
                {
                    m_acceptMembershipRadioBtn.Position = new Point(border * 2, m_frame.Rectangle.Bottom + ((Height - m_frame.Rectangle.Bottom) / 2) - (m_acceptMembershipRadioBtn.Height / 2));
                }
                else
                {
                    m_acceptMembershipRadioBtn.Position = new Point(border * 2, m_leadershipRadioBtn.Rectangle.Bottom + (border * 2));
                }

                m_acceptMembershipRadioBtn.OnSelect = onPositiveVote;
                // Members who are not leaders see the buttons but cannot press them.
                m_acceptMembershipRadioBtn.Enabled = isLeader;
                m_acceptMembershipRadioBtn.IsSelected = alreadyVotedForThis;

                addControl(m_acceptMembershipRadioBtn);
            }
            if (m_denyMembershipRadioBtn == null)
            {
                m_denyMembershipRadioBtn = new TouchRadioButton(new Size(((Width - (border * 6)) / 2), (int)(minButtonSize.Height * 0.65f)));
                m_denyMembershipRadioBtn.Text = SK.Text("GENERIC_Deny", "Deny") + " (" + numRejects + ")";

                if (m_isApplication)
                {
                    m_denyMembershipRadioBtn.Position = new Point(m_acceptMembershipRadioBtn.Rectangle.Right + border,
                         m_frame.Rectangle.Bottom + ((Height - m_frame.Rectangle.Bottom) / 2) - (m_acceptMembershipRadioBtn.Height / 2));
                }
                else
                {
                    m_denyMembershipRadioBtn.Position = new Point(m_acceptMembershipRadioBtn.Rectangle.Right + border,
                        m_leadershipRadioBtn.Rectangle.Bottom + (border * 2));
                }

                m_denyMembershipRadioBtn.OnSelect = onNegativeVote;
                m_denyMembershipRadioBtn.Enabled = isLeader;
                m_denyMembershipRadioBtn.IsSelected = !alreadyVotedForThis;

                addControl(m_denyMembershipRadioBtn);
            }

            // Selection is reapplied on every call, even for existing buttons, so deny is ticked
            // whenever no earlier vote for this faction is recorded.
            if (alreadyVotedForThis)
            {
                m_acceptMembershipRadioBtn.IsSelected = true;
                m_denyMembershipRadioBtn.IsSelected = false;
            }
            else
            {
                m_acceptMembershipRadioBtn.IsSelected = false;
                m_denyMembershipRadioBtn.IsSelected = true;
            }

            // Set toggle controls.
            m_acceptMembershipRadioBtn.Link(m_denyMembershipRadioBtn);
        }

        /// <summary>
        /// Adds the bold hint at the bottom of the tile only once; later calls do nothing.
        /// </summary>
        public void AddOfficerInfoLbl()
        {
            if (m_infoLbl == null)
            {
                m_infoLbl = CSDLabel.LabelText();
                m_infoLbl.Alignment = CSD_Text_Alignment.CENTER_CENTER;
                m_infoLbl.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), System.Drawing.FontStyle.Bold);
                m_infoLbl.SetColor(AssetLoader.styleManager.LightTextColor());
                m_infoLbl.Text = "(" + SK.Text("TOUCH_Z_FactionLeaderVote", "Only faction leaders can vote") + ")";
                m_infoLbl.Width = Width - (InterfaceMgr.border * 2);
                m_infoLbl.FitTextOnRow();
                // The height is shrunk to the fitted text so the label sits just above the bottom
                // border.
                m_infoLbl.Height = m_infoLbl.TextSize.Height;
                m_infoLbl.Position = new Point(0, Height - m_infoLbl.Height - InterfaceMgr.border * 2);
                addControl(m_infoLbl);
            }
        }

        /// <summary>
        /// Reads voteTotals as rows of three values: faction id, positive votes and negative votes.
        /// Length / 3 gives the row count, so a 4×3 array has Length 12 and 4 rows. The first row
        /// that matches this faction wins, and no match gives 0.
        /// </summary>
        private int getNumberOfPositiveVotes(HouseVoteData hvd)
        {
            if (hvd.voteTotals != null)
            {
                for (int i = 0; i < hvd.voteTotals.Length / 3; i++)
                {

                    if (hvd.voteTotals[i, 0] == m_factionData.factionID)
                    {
                        return hvd.voteTotals[i, 1];
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Uses the same scan as getNumberOfPositiveVotes but returns the third column.
        /// </summary>
        private int getNumberOfNegativeVotes(HouseVoteData hvd)
        {
            if (hvd.voteTotals != null)
            {

                for (int i = 0; i < hvd.voteTotals.Length / 3; i++)
                {
                    if (hvd.voteTotals[i, 0] == m_factionData.factionID)
                    {
                        return hvd.voteTotals[i, 2];
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Records the current leading faction before sending, so the callback can tell whether
        /// this vote changed the leader.
        /// </summary>
        private void leadershipVote()
        {
            if (m_awaitingLeadershipResponse)
            {
                return;
            }

            m_awaitingLeadershipResponse = true;

            int houseID = GameEngine.Instance.World.YourHouse;
            FactionData leaderData = GameEngine.Instance.World.getFactionLeadingHouse(houseID);
            // With no leading faction, m_lastLeadershipVote keeps its earlier value, which is 0 if
            // it was never set.
            if(leaderData != null)
            {
                m_lastLeadershipVote = leaderData.factionID;
            }

            GameEngine.Instance.houseManager.houseVoteHouseLeader(m_factionData.factionID, onLeadershipVoteCallback);
        }

        private void onLeadershipVoteCallback()
        {
            m_awaitingLeadershipResponse = false;

            int houseID = GameEngine.Instance.World.YourHouse;
            FactionData leaderData = GameEngine.Instance.World.getFactionLeadingHouse(houseID);
            // If no leading faction comes back, nothing is reloaded.
            if (leaderData != null && leaderData.factionID != m_lastLeadershipVote)
            {
                // We have voted for a new leading faction for our house. Reload the current state.
                InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
            }
        }

        /// <summary>
        /// Sends an accept vote for this faction, together with the application flag; repeat taps
        /// before the reply are dropped.
        /// </summary>
        private void onPositiveVote()
        {
            if (m_awaitingVotingResponse)
            {
                return;
            }

            m_awaitingVotingResponse = true;

            GameEngine.Instance.houseManager.houseVote(m_factionData.factionID, m_isApplication, true, onVoteComplete);
        }

        /// <summary>
        /// Called when player casts a negative vote.
        /// </summary>
        private void onNegativeVote()
        {
            if (m_awaitingVotingResponse)
            {
                return;
            }

            m_awaitingVotingResponse = true;

            GameEngine.Instance.houseManager.houseVote(m_factionData.factionID, m_isApplication, false, onVoteComplete);
        }

        /// <summary>
        /// Called when a vote has been submitted and acknowledged by the server.
        /// </summary>
        private void onVoteComplete()
        {
            m_awaitingVotingResponse = false;

            // Refreshes the screen by restarting the current touch state instead of editing this
            // tile's buttons.
            InterfaceMgr.Instance.GetTouchInterface().RestartCurrentState();
        }

        private void viewFactionMembers()
        {
            // ScreenState_ViewFactionMembers then docks the members menu and fills it for this
            // faction.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new Interface.Screens.ScreenState_ViewFactionMembers(m_factionData.factionID));
        }
    }
}
