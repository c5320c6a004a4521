  /*
   * Shows a side menu of candidates in the election held at the capital the player has selected,
   * at parish, county, province or country level. PopulateMenu works out the level from the
   * selected village, stores that region's ID in currentCapital, registers the matching callback
   * and asks the server for election data. Each info callback caches its reply in a SparseArray
   * keyed by region ID, copies the candidates into the shared parishMembers list, and sets
   * eligibility, vote cap and leader before addParishMembers sorts and draws them. Tapping a
   * candidate sends a vote at the matching level. Every vote callback then calls PopulateMenu
   * again, so the list is requested afresh whether or not the vote succeeded.
   */
  using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CountryVotePanel;
using static Kingdoms.CountyVotePanel;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.GameWorld;
using static Kingdoms.ParishVotePanel;
using static Kingdoms.ProvinceVotePanel;
namespace KingdomsUnity.Interface.TouchUIComponents
{
    internal class VotingListMenu : TouchSideMenu
    {
        /// <summary>
        /// Resource strip made anew by PopulateMenu for whichever capital type matches, and
        /// refreshed by addParishMembers and clickVote.
        /// </summary>
        TouchResourceDisplay display;

        //SparseArray hashtable indexed by parish ID.
        private SparseArray parishList = new SparseArray();
        /// <summary>
        /// Caches of the latest county, country and province replies, keyed by the matching region
        /// ID, each entry stamped with the time it was stored.
        /// </summary>
        private SparseArray countyList = new SparseArray();
        private SparseArray countryList = new SparseArray();
        private SparseArray provinceList = new SparseArray();

        /// <summary>
        /// Cached latest list of parish members
        /// </summary>
        private List<ParishMember> parishMembers = new List<ParishMember>();

        private bool votingAllowed = false;

        /// <summary>
        /// Region ID of the capital being shown; the county, province and country callbacks only
        /// redraw when a reply's ID equals it, while the parish callback does not check it.
        /// </summary>
        private int currentCapital;
        /// <summary>
        /// Village passed to the server as the voter's village when a vote is cast.
        /// </summary>
        private int currentVillage;
        private DateTime lastProclamationTime;
        /// <summary>
        /// The elected-leader and current-leader fields are both filled from the same reply fields
        /// in every callback.
        /// </summary>
        private int electedLeaderID;
        private string electedLeaderName;
        /// <summary>
        /// Used to highlight the leader's row and to tell whether a vote reply names a new leader.
        /// </summary>
        private int currentLeaderID;
        private string currentLeaderName;
        /// <summary>
        /// Displayed vote counts are clamped to this cap, which is taken from each reply.
        /// </summary>
        private int voteCap;

        /// <summary>
        /// Voting eligibility of the current user
        /// </summary>
        private Eligibility eligibility = Eligibility.BELOW_VOTING_RANK;

        /// <summary>
        /// Result of a callback's checks: the player's rank is too low, the player is missing from
        /// the member list of the county, province or country, or the player may vote.
        /// </summary>
        public enum Eligibility
        {
            BELOW_VOTING_RANK,
            LACKS_LOWER_TITLE,
            ELIGIBLE
        }

        private ParishMemberComparer parishMemberComparer = new ParishMemberComparer();

        /// <summary>
        /// Sorts null members first, then by votes received from most to fewest, and breaks ties by
        /// user name: 5 votes comes before 3, and with 4 each "Anna" comes before "Ben".
        /// </summary>
        public class ParishMemberComparer : IComparer<ParishMember>
        {
            public int Compare(ParishMember x, ParishMember y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }
                if (x.numVotesReceived < y.numVotesReceived)
                    return 1;
                else
                    if (x.numVotesReceived > y.numVotesReceived)
                        return -1;
                    else
                        return x.userName.CompareTo(y.userName);
            }
        }

        public VotingListMenu()
            : base()
        {
        }

        /// <summary>
        /// Handles the parish reply; unlike the other three callbacks it redraws the menu without
        /// comparing the parish ID to currentCapital.
        /// </summary>
        public void getParishMembersListCallback(GetParishMembersList_ReturnType returnData)
        {
            UniversalDebugLog.Log("got voting returndata" + returnData.Success);
            if (returnData.Success)
            {
                //Store for future reference
                StoredParishInfo parishInfo = (StoredParishInfo)parishList[returnData.parishID];
                // The cache entry is made on the first reply for a parish and overwritten by later
                // replies.
                if (parishInfo == null)
                {
                    parishInfo = new StoredParishInfo();
                    parishList[returnData.parishID] = parishInfo;
                }
                parishInfo.m_lastUpdateTime = DateTime.Now;
                parishInfo.lastReturnData = returnData;

                UniversalDebugLog.Log("current " + currentCapital + " vs " + returnData.parishID);
                UniversalDebugLog.Log("returned members " + (returnData.parishMembers != null ? returnData.parishMembers.Length : 0));

                votingAllowed = returnData.votingAllowed;

                // The member list is replaced by the new reply, not merged with it, and a null
                // member array leaves it empty.
                parishMembers.Clear();
                if (returnData.parishMembers != null)
                {
                    parishMembers.AddRange(returnData.parishMembers);
                }

                // hack - replace votes count with server version, to make cheating less easy
                foreach (ParishMember pm in parishMembers)
                {
		                // The local spare-vote count is set to the server's figure for the
		                // signed-in user's own entry.
		                if (pm.userID == RemoteServices.Instance.UserID)
			                VotesTracker.votes = pm.numSpareVotes;
                }

                // Parish eligibility depends only on rank: with rank 4 and a minimum of 6, 4 + 1 =
                // 5 < 6 gives BELOW_VOTING_RANK, whether or not the player is in the member list.
                if (GameEngine.Instance.World.getRank() + 1 < GameEngine.Instance.LocalWorldData.MinParishVoteRank)
                    eligibility = Eligibility.BELOW_VOTING_RANK;
                else
                    eligibility = Eligibility.ELIGIBLE;

                lastProclamationTime = returnData.lastProclamation;
                electedLeaderID = returnData.leaderID;
                electedLeaderName = returnData.leaderName;
                currentLeaderID = returnData.leaderID;
                currentLeaderName = returnData.leaderName;
                voteCap = returnData.voteCap;
                addParishMembers();
            }
        }

        /// <summary>
        /// Handles the county reply: it always caches it, but only redraws when it belongs to the
        /// county now shown.
        /// </summary>
        public void getCountyElectionInfoCallback(GetCountyElectionInfo_ReturnType returnData)
        {
            if (returnData.Success)
            {
                //Store for future reference
                StoredCountyInfo countyInfo = (StoredCountyInfo)countyList[returnData.countyID];
                if (countyInfo == null)
                {
                    countyInfo = new StoredCountyInfo();
                    countyList[returnData.countyID] = countyInfo;
                }
                countyInfo.m_lastUpdateTime = DateTime.Now;
                countyInfo.lastReturnData = returnData;

                // repopulate the menu only if this is the correct data to updating
                if (currentCapital == returnData.countyID)
                {
                    votingAllowed = returnData.votingAllowed;

                    if (parishMembers == null)
                        parishMembers = new List<ParishMember>();
                    else
                        parishMembers.Clear();

                    // The player counts as lacking the lower title unless their user ID appears
                    // among the county members below.
                    eligibility = Eligibility.LACKS_LOWER_TITLE;

                    if (returnData.countyMembers != null)
                    {
                        UniversalDebugLog.Log(returnData.countyMembers.Length + " county members!");
                        parishMembers.AddRange(returnData.countyMembers);

                        foreach (ParishMember pm in parishMembers)
                        {
                            if (pm.userID == RemoteServices.Instance.UserID)
                            {
                                eligibility = Eligibility.ELIGIBLE;

                                // hack - replace votes count with server version, to make cheating less easy
                                VotesTracker.votes = pm.numSpareVotes;
                                break;
                            }
                        }
                    }
                    else // re-trieving information failed
                    {
                        // A null member array shows this alert, but the code still goes on and
                        // draws an empty list.
                        InterfaceMgr.Instance.showAlert(SK.Text("CountyPanel_More_Parishes_Needed", "More Parishes need to be active before an election is held"));
                    }

                    // The rank check runs last, so a low rank gives BELOW_VOTING_RANK even for a
                    // listed member.
                    if (GameEngine.Instance.World.getRank() + 1 < GameEngine.Instance.LocalWorldData.MinCountyVoteRank)
                        eligibility = Eligibility.BELOW_VOTING_RANK;

                    electedLeaderID = returnData.leaderID;
                    electedLeaderName = returnData.leaderName;
                    lastProclamationTime = returnData.lastProclamation;
                    currentLeaderID = returnData.leaderID;
                    currentLeaderName = returnData.leaderName;
                    voteCap = returnData.voteCap;
                    addParishMembers();
                }
                else
                {
                    // A reply for a county other than currentCapital stays in the cache and
                    // changes nothing on screen.
                    UniversalDebugLog.Log("uwotm8");
                }
            }
        }

        /// <summary>
        /// Province counterpart of the county callback: same caching, the same ID match, membership
        /// check and rank check, but against MinProvinceVoteRank.
        /// </summary>
        public void getProvinceElectionInfoCallback(GetProvinceElectionInfo_ReturnType returnData)
        {
            if (returnData.Success)
            {
                //Store for future reference
                StoredProvinceInfo provinceInfo = (StoredProvinceInfo)provinceList[returnData.provinceID];
                if (provinceInfo == null)
                {
                    provinceInfo = new StoredProvinceInfo();
                    provinceList[returnData.provinceID] = provinceInfo;
                }
                provinceInfo.m_lastUpdateTime = DateTime.Now;
                provinceInfo.lastReturnData = returnData;

                if (currentCapital == returnData.provinceID)
                {
                    eligibility = Eligibility.LACKS_LOWER_TITLE;

                    votingAllowed = returnData.votingAllowed;
                    if (parishMembers == null)
                        parishMembers = new List<ParishMember>();
                    else
                        parishMembers.Clear();
                    if (returnData.provinceMembers != null)
                    {
                        parishMembers.AddRange(returnData.provinceMembers);

                        foreach (ParishMember pm in parishMembers)
                        {
                            if (pm.userID == RemoteServices.Instance.UserID)
                            {
                                eligibility = Eligibility.ELIGIBLE;

                                // hack - replace votes count with server version, to make cheating less easy
                                VotesTracker.votes = pm.numSpareVotes;
                                break;
                            }
                        }
                    }
                    else
                    {
                        InterfaceMgr.Instance.showAlert(SK.Text("CountyPanel_More_Parishes_Needed", "More Parishes need to be active before an election is held"));
                    }

                    if (GameEngine.Instance.World.getRank() + 1 < GameEngine.Instance.LocalWorldData.MinProvinceVoteRank)
                        eligibility = Eligibility.BELOW_VOTING_RANK;
                    electedLeaderID = returnData.leaderID;
                    electedLeaderName = returnData.leaderName;
                    lastProclamationTime = returnData.lastProclamation;
                    currentLeaderID = returnData.leaderID;
                    currentLeaderName = returnData.leaderName;
                    voteCap = returnData.voteCap;
                    addParishMembers();
                }
            }
        }

        /// <summary>
        /// Country counterpart of the county callback, using the country ID, the country members
        /// and MinCountryVoteRank.
        /// </summary>
        public void getCountryElectionInfoCallback(GetCountryElectionInfo_ReturnType returnData)
        {
            if (returnData.Success)
            {
                //Store for future reference
                StoredCountryInfo countryInfo = (StoredCountryInfo)countryList[returnData.countryID];
                if (countryInfo == null)
                {
                    countryInfo = new StoredCountryInfo();
                    countryList[returnData.countryID] = countryInfo;
                }
                countryInfo.m_lastUpdateTime = DateTime.Now;
                countryInfo.lastReturnData = returnData;

                if (currentCapital == returnData.countryID)
                {
                    eligibility = Eligibility.LACKS_LOWER_TITLE;

                    votingAllowed = returnData.votingAllowed;
                    if (parishMembers == null)
                        parishMembers = new List<ParishMember>();
                    else
                        parishMembers.Clear();
                    if (returnData.countryMembers != null)
                    {
                        parishMembers.AddRange(returnData.countryMembers);

                        foreach (ParishMember pm in parishMembers)
                        {
                            if (pm.userID == RemoteServices.Instance.UserID)
                            {
                                eligibility = Eligibility.ELIGIBLE;

                                // hack - replace votes count with server version, to make cheating less easy
                                VotesTracker.votes = pm.numSpareVotes;
                                break;
                            }
                        }
                    }
                    else
                    {
                        InterfaceMgr.Instance.showAlert(SK.Text("CountyPanel_More_Parishes_Needed", "More Parishes need to be active before an election is held"));
                    }

                    if (GameEngine.Instance.World.getRank() + 1 < GameEngine.Instance.LocalWorldData.MinCountryVoteRank)
                        eligibility = Eligibility.BELOW_VOTING_RANK;
                    electedLeaderID = returnData.leaderID;
                    electedLeaderName = returnData.leaderName;
                    lastProclamationTime = returnData.lastProclamation;
                    currentLeaderID = returnData.leaderID;
                    currentLeaderName = returnData.leaderName;
                    voteCap = returnData.voteCap;
                    addParishMembers();
                }
            }
        }

        /// <summary>
        /// Clears the menu, then tests the selected village as a parish, county, province and
        /// country capital in that order, and the first match picks the request. If none match, no
        /// request is sent and nothing is redrawn.
        /// </summary>
        public void PopulateMenu()
        {
    	    ClearContent();

    	    int selectedVillage = InterfaceMgr.Instance.getSelectedMenuVillage();
    	    currentVillage = InterfaceMgr.Instance.getSelectedMenuVillage();

            ClearOptions();

            if (GameEngine.Instance.World.isRegionCapital(selectedVillage))
            {
                SetTitle(SK.Text("TOUCH_Y_VoteSteward", "Vote for Parish Steward"));
                currentCapital = GameEngine.Instance.World.getParishFromVillageID(selectedVillage);
                RemoteServices.Instance.set_GetParishMembersList_UserCallBack(new RemoteServices.GetParishMembersList_UserCallBack(getParishMembersListCallback));
                // The request carries OwnSelectedVillage, while currentCapital comes from the
                // menu's selected village.
                RemoteServices.Instance.GetParishMembersList(InterfaceMgr.Instance.OwnSelectedVillage);
                display = new TouchResourceDisplay(new GameResource[] { GameResource.VOTES, GameResource.TITLE_STEWARD });
                this.addResource(display);
            }
            else if (GameEngine.Instance.World.isCountyCapital(selectedVillage))
            {
                currentCapital = GameEngine.Instance.World.getCountyFromVillageID(selectedVillage);
                RemoteServices.Instance.set_GetCountyElectionInfo_UserCallBack(new RemoteServices.GetCountyElectionInfo_UserCallBack(getCountyElectionInfoCallback));
                RemoteServices.Instance.GetCountyElectionInfo(InterfaceMgr.Instance.OwnSelectedVillage);
                display = new TouchResourceDisplay(new GameResource[] { GameResource.VOTES, GameResource.TITLE_SHERIFF });
                this.addResource(display);
            }
            else if (GameEngine.Instance.World.isProvinceCapital(selectedVillage))
            {
                currentCapital = GameEngine.Instance.World.getProvinceFromVillageID(selectedVillage);
                RemoteServices.Instance.set_GetProvinceElectionInfo_UserCallBack(new RemoteServices.GetProvinceElectionInfo_UserCallBack(getProvinceElectionInfoCallback));
                RemoteServices.Instance.GetProvinceElectionInfo(InterfaceMgr.Instance.OwnSelectedVillage);
                display = new TouchResourceDisplay(new GameResource[] { GameResource.VOTES, GameResource.TITLE_GOVERNOR });
                this.addResource(display);
            }
            else if (GameEngine.Instance.World.isCountryCapital(selectedVillage))
            {
                currentCapital = GameEngine.Instance.World.getCountryFromVillageID(selectedVillage);
                RemoteServices.Instance.set_GetCountryElectionInfo_UserCallBack(new RemoteServices.GetCountryElectionInfo_UserCallBack(getCountryElectionInfoCallback));
                RemoteServices.Instance.GetCountryElectionInfo(InterfaceMgr.Instance.OwnSelectedVillage);
                display = new TouchResourceDisplay(new GameResource[] { GameResource.VOTES, GameResource.TITLE_KING });
                this.addResource(display);
            }

            UniversalDebugLog.Log("is capital: " + InterfaceMgr.Instance.isSelectedVillageACapital(InterfaceMgr.Instance.OwnSelectedVillage));
        }

        /// <summary>
        /// Redraws the list from parishMembers after a callback has set eligibility, voteCap and
        /// currentLeaderID, so it must run after those fields are filled.
        /// </summary>
        private void addParishMembers()
        {
    	    ClearContent();

    	    if (parishMembers == null)
    	    {
    		    InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error") + ": No members found");
    		    InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
    		    return;
    	    }

    	    // sort by votes received
    	    parishMembers.Sort(parishMemberComparer);

    	    // A player who may not vote has their local vote count set to zero, so the resource
    	    // strip shows none to spend.
    	    if (eligibility != Eligibility.ELIGIBLE)
    	    {
    		    VotesTracker.votes = 0;
    	    }

    	    // add known parish members to menu
            foreach (ParishMember pm in parishMembers)
            {
                int received = pm.numVotesReceived;
                // The number shown is clamped to the cap: 12 votes with a cap of 10 shows "Name
                // (10/10)".
                if (received > voteCap)
                    received = voteCap;

                SideMenuItem item = null;
                // Eligible players get a vote icon and a click handler on every row; other players
                // get rows with no click handler, in dark text at alpha 120.
                if (eligibility == Eligibility.ELIGIBLE)
                {
                    item = addMenuItem(GFXLibrary.TouchPlayer, GFXLibrary.VoteIcon, pm.userName + " (" + received + "/" + voteCap + ")", new CSDControl.CSD_ClickDelegate(clickVote));
                    item.ActionColour = AssetLoader.styleManager.LightTextColor();
                }
                else
                {
                    item = addMenuItem(GFXLibrary.TouchPlayer, null, pm.userName + " (" + received + "/" + voteCap + ")", null);
                    item.ActionColour = Color.FromArgb(120, AssetLoader.styleManager.DarkTextColor());
                }
                // The member is attached to the row so clickVote can read the user ID back from
                // the clicked control.
                item.dataObject = pm;
                // The current leader's row is highlighted and given the steward title icon,
                // whatever the election level.
                if (pm.userID == currentLeaderID)
                {
                    item.IsHighlighted = true;
                    item.Icon = GFXLibrary.TitleIcon_Steward;
                }
            }

            display.ShowResources();
        }

        private void openRankUpMenu()
        {

        }

        /// <summary>
        /// Reads the ParishMember attached to the tapped row and sends a vote for that user from
        /// currentVillage, provided the user ID is positive.
        /// </summary>
        private void clickVote()
        {
            CSDControl clickedControl = CSDControl.StaticClickedControl;
            if (clickedControl != null)
            {
                ParishMember pm = (ParishMember)clickedControl.dataObject;
                int selectedUserID = pm.userID;
                if (selectedUserID > 0)
                {
                    UniversalDebugLog.Log("vote for user " + selectedUserID + " from " + currentVillage);
                    // The level is picked by InterfaceMgr's checks on the selected village, not
                    // from currentCapital; if none match, no vote is sent, but the votes below are
                    // still zeroed.
                    if (InterfaceMgr.Instance.isSelectedVillageAParishCapital())
                    {
                        RemoteServices.Instance.set_MakeParishVote_UserCallBack(new RemoteServices.MakeParishVote_UserCallBack(makeParishVoteCallback));
                        RemoteServices.Instance.MakeParishVote(currentVillage, selectedUserID);
                    }
                    else if (InterfaceMgr.Instance.isSelectedVillageACountyCapital())
                    {
                        RemoteServices.Instance.set_MakeCountyVote_UserCallBack(new RemoteServices.MakeCountyVote_UserCallBack(makeCountyVoteCallback));
                        RemoteServices.Instance.MakeCountyVote(currentVillage, selectedUserID);
                    }
                    else if (InterfaceMgr.Instance.isSelectedVillageAProvinceCapital())
                    {
                        RemoteServices.Instance.set_MakeProvinceVote_UserCallBack(new RemoteServices.MakeProvinceVote_UserCallBack(makeProvinceVoteCallback));
                        RemoteServices.Instance.MakeProvinceVote(currentVillage, selectedUserID);
                    }
                    else if (InterfaceMgr.Instance.isSelectedVillageACountryCapital())
                    {
                        RemoteServices.Instance.set_MakeCountryVote_UserCallBack(new RemoteServices.MakeCountryVote_UserCallBack(makeCountryVoteCallback));
                        RemoteServices.Instance.MakeCountryVote(currentVillage, selectedUserID);
                    }
                    // Spare votes are zeroed locally as soon as the request is sent, before any
                    // reply arrives.
                    VotesTracker.votes = 0;
                    display.ShowResources();
                }
                else
                {
                    InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error") + ": no user ID");
                }
            }
        }

        /// <summary>
        /// Compares the returned leader with currentLeaderID before PopulateMenu refreshes it,
        /// announces any change and forces a full game tick. It rebuilds the menu even when the
        /// vote failed.
        /// </summary>
        private void makeParishVoteCallback(MakeParishVote_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.returnData != null)
                {
                    if (returnData.returnData.leaderID != currentLeaderID)
                    {
                        InterfaceMgr.Instance.showAlert(returnData.returnData.leaderName + " " + SK.Text("Touch_SeizesControl", "seizes control of") + " " + GameEngine.Instance.World.getParishName(returnData.returnData.parishID));
                    }

                    GameEngine.Instance.forceFullTick();
                }
            }
            PopulateMenu();
        }

        /// <summary>
        /// County counterpart of the parish vote callback, naming the county in the announcement.
        /// </summary>
        private void makeCountyVoteCallback(MakeCountyVote_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.returnData != null)
                {
                    if (returnData.returnData.leaderID != currentLeaderID)
                    {
                        InterfaceMgr.Instance.showAlert(returnData.returnData.leaderName + " " + SK.Text("Touch_SeizesControl", "seizes control of") + " " + GameEngine.Instance.World.getCountyName(returnData.returnData.countyID));
                    }

                    GameEngine.Instance.forceFullTick();
                }
            }
            PopulateMenu();
        }

        /// <summary>
        /// Province counterpart of the parish vote callback; a change of leader is announced with
        /// the province name.
        /// </summary>
        private void makeProvinceVoteCallback(MakeProvinceVote_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.returnData != null)
                {
                    if (returnData.returnData.leaderID != currentLeaderID)
                    {
                        InterfaceMgr.Instance.showAlert(returnData.returnData.leaderName + " " + SK.Text("Touch_SeizesControl", "seizes control of") + " " + GameEngine.Instance.World.getProvinceName(returnData.returnData.provinceID));
                    }
                    GameEngine.Instance.forceFullTick();
                }
            }
            PopulateMenu();
        }

        /// <summary>
        /// Country counterpart of the parish vote callback; the menu is requested again whatever
        /// the result.
        /// </summary>
        private void makeCountryVoteCallback(MakeCountryVote_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.returnData != null)
                {
                    if (returnData.returnData.leaderID != currentLeaderID)
                    {
                        InterfaceMgr.Instance.showAlert(returnData.returnData.leaderName + " " + SK.Text("Touch_SeizesControl", "seizes control of") + " " + GameEngine.Instance.World.getCountryName(returnData.returnData.countryID));
                    }

                    GameEngine.Instance.forceFullTick();
                }
            }
            PopulateMenu();
        }
    }
}
