/*
 * Holds one contest's definition, the current user's standing, per-tier leaderboards and a
 * background image, and fills them through asynchronous server calls. Load starts up to three
 * independent requests: user data, prize metadata and image. The user-data reply then chains a
 * leaderboard fetch for the manager's current tier. Each callback sets its own flag and calls the
 * stored delegate with true only once all four flags are set, while a failed user-leaderboard or
 * metadata reply calls it with false. Start and end times are kept as Unix seconds and converted
 * to DateTime on read.
 */
namespace Kingdoms
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CommonTypes;
    using WelneVan.Unity.HTTP;

    using Stronghold.AuthClient;

    using UnityEngine;
    using Console = System.Console;
    using Debug = UnityEngine.Debug;

    public class ContestData
    {
        /// <summary>
        /// One delegate shared by every callback. Load replaces it, and RetrieveLeaderboardEntries
        /// does too when given one, so a later call also redirects the replies of requests still in
        /// flight.
        /// </summary>
        private ContestManager.ContestDelegate m_onLoadDelegate;
        /// <summary>
        /// Unix seconds, null until a definition or metadata reply sets them; the time getters then
        /// fall back to the 1970 epoch.
        /// </summary>
        private int? m_contestStartTime;
        private int? m_contestEndTime;
        private bool m_hasUserData = false;
        private bool m_hasLeaderboardData = false;
        private bool m_hasPrizesData = false;
        private bool m_hasImageData = false;
        /// <summary>
        /// Base URL for contest art; Load appends the contest type name and ".png".
        /// </summary>
        private string m_ImageURL = URLs.ProfileProtocol + "://" + URLs.ProfileServerAddressWeb + "/contests/";

        /// <summary>
        /// Empty shell keyed only by ID: all four flags start false, so the first Load fetches
        /// everything. The three leaderboard slots are indexed by tier minus one.
        /// </summary>
        public ContestData(int contestID)
        {
            ContestID = contestID;
            Leaderboards = new ContestLeaderboard[3];
            Prizes = new List<ContestPrizeDefinition>();   // This needs to be updated on the main load ContestDefinition package.

            m_hasPrizesData = false;
            m_hasUserData = false;
            m_hasLeaderboardData = false;
            m_hasImageData = false;
        }

        /// <summary>
        /// Prizes count as loaded only when the definition carries a non-empty list; otherwise Load
        /// still fetches metadata. PrizeTitle is the first prize's content name.
        /// </summary>
        public ContestData(ContestDefinition contestDef)
        {
            ContestID = contestDef.ContestID;
            ContestName = contestDef.ContestName;
            ContestDescription = contestDef.ContestDescription;
            m_contestStartTime = contestDef.ContestStartTime;
            m_contestEndTime = contestDef.ContestEndTime;

            Type = contestDef.Type;
            if (contestDef.Prizes != null && contestDef.Prizes.Count > 0)
            {
                Prizes = contestDef.Prizes;
                PrizeTitle = Prizes[0].Content.Name;
                m_hasPrizesData = true;
            }
            else
            {
                Prizes = new List<ContestPrizeDefinition>();
                PrizeTitle = string.Empty;
                m_hasPrizesData = false;
            }
            m_hasUserData = false;
            m_hasLeaderboardData = false;
            m_hasImageData = false;
            Leaderboards = new ContestLeaderboard[3];
        }
        public int ContestID { get; private set; }
        public string ContestName { get; private set; }
        public string ContestDescription { get; private set; }
        public Texture2D ContestImage { get; private set; }
        public ContestType Type { get; private set; }
        public string PrizeTitle { get; private set; }
        public List<ContestPrizeDefinition> Prizes { get; private set; }
        public ContestLeaderboard[] Leaderboards { get; private set; }
        /// <summary>
        /// Set by the user-data reply; NeedsUpdate measures staleness from it.
        /// </summary>
        public DateTime LastUpdate { get; private set; }

        public int UserTier { get; private set; }
        public int UserPosition { get; private set; }
        public int UserIndexPosition { get; private set; }
        public double UserScore { get; private set; }
        public int UserPrizeTier
        {
            get
            {
                ContestPrizeDefinition prize;
                // RankTier is zero-based against UserTier, so tier 1 matches RankTier 0. Only the
                // first prize with a positive qualifying score is considered.
                prize = Prizes.FirstOrDefault(X => (X.RankTier == (UserTier - 1) && X.QualifyingScore > 0));
                if (prize != null)
                {
                    // player within the achievement qualification requirements
                    if (UserScore >= prize.QualifyingScore)
                    {
                        // Position-band prizes are the ones with QualifyingScore 0 in the same
                        // RankTier.
                        ContestPrizeDefinition[] ranks = Prizes.Where(X => X.RankTier == (UserTier - 1) && X.QualifyingScore == 0).ToArray();
                        foreach (ContestPrizeDefinition rankPrizeDefinition in ranks)
                        {
                            // User's score is between the band range
                            if (rankPrizeDefinition.MaxPosition <= UserPosition && rankPrizeDefinition.MinPosition >= UserPosition)
                            {
                                // MaxPosition is the lower number here. Example: band MaxPosition
                                // 11, MinPosition 20 and UserPosition 15 satisfy 11 <= 15 <= 20,
                                // so this band's Tier is returned.
                                return rankPrizeDefinition.Tier;
                            }
                        }

                        // Player score enough but not within range.. must be TOP player..so return minimum prize tier
                        return 2;
                    }
                    return -1;
                }
                // No defined achievement prizes for this rank tier
                return -1;
            }
        }

        /// <summary>
        /// Adds the stored seconds to 1970-01-01, so 86400 gives 1970-01-02. An unset value makes
        /// .Value throw; that is caught, logged, and the epoch itself is returned.
        /// </summary>
        public DateTime ContestStartTime
        {
            get
            {
                try
                {
                    return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(m_contestStartTime.Value);
                }
                catch
                {
                    Debug.LogWarning("ContestStartTime: Not Yet Initialised.");
                }

                return new DateTime(1970, 1, 1, 0, 0, 0);
            }
        }

        /// <summary>
        /// An unset end time yields the epoch, which makes HasEnded report true.
        /// </summary>
        public DateTime ContestEndTime
        {
            get
            {
                try
                {
                    return new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(m_contestEndTime.Value);
                }
                catch
                {
                    Debug.LogWarning("ContestEndTime: Not Yet Initialised.");
                }

                return new DateTime(1970, 1, 1, 0, 0, 0);
            }
        }

        public bool HasAllData
        {
            // The image flag becomes true even when only the fallback art was used, so this hinges
            // on user, leaderboard and prize replies succeeding.
            get { return m_hasUserData && m_hasLeaderboardData && m_hasPrizesData && m_hasImageData; }
        }

        public bool NeedsUpdate
        {
            get
            {
                if (!HasEnded)
                {
                    // Minutes are truncated, so 65 min 59 s counts as 65 and is not yet stale;
                    // only contests still running ever need an update.
                    int mins = (int)(VillageMap.getCurrentServerTime() - LastUpdate).TotalMinutes;
                    return mins > 65;
                }
                return false;
            }
        }

        public bool HasEnded
        {
            get
            {
                // Truncation means anything under a full minute left (for example 59 s) gives 0
                // and counts as ended.
                int mins = (int)(ContestEndTime - VillageMap.getCurrentServerTime()).TotalMinutes;
                return mins <= 0;
            }
        }

        public bool HasStarted
        {
            get
            {
                // The contest reads as started only 10 whole minutes after its start time; 9 min
                // 59 s still gives 9 and returns false.
                int mins = (int)(VillageMap.getCurrentServerTime() - ContestStartTime).TotalMinutes;
                return mins >= 10;
            }
        }

        /// <summary>
        /// The fallback path in retrieveUserDataCallback zeroes position and score, so a user
        /// placed by world rank alone is never ranked.
        /// </summary>
        public bool IsUserRanked { get { return (UserPosition > 0 && UserTier > 0 && UserScore > 0.0); } }

        /// <summary>
        /// Drops every cached tier and the user flag, so Load refetches user data, which in turn
        /// refetches the leaderboard. Loaded prizes and image are kept.
        /// </summary>
        public void UpdateContest(ContestManager.ContestDelegate onUpdateDelegate)
        {
            for (int i = 0; i < Leaderboards.Length; i++)
            {
                Leaderboards[i] = null;
            }
            m_hasUserData = false;
            Load(onUpdateDelegate);
        }

        /// <summary>
        /// Requests only what is missing; the leaderboard is not fetched here but follows the
        /// user-data reply. If every flag is already set, nothing is requested and the delegate is
        /// not called.
        /// </summary>
        public void Load(ContestManager.ContestDelegate onLoadDelegate)
        {
            m_onLoadDelegate = onLoadDelegate;
            if (!m_hasUserData)
            {
                retrieveUserData();
            }

            if (!m_hasPrizesData)
            {
                retrievePrizes();
            }

            if (!m_hasImageData)
            {
                // The URL built here is never empty, so the generic-art branch of retrieveImage is
                // not taken from this call.
                retrieveImage(m_ImageURL + Type.ToString() + ".png");
            }
        }

        public void RetrieveLeaderboardEntries(int startingIndex, int entries, ContestManager.ContestDelegate onGotEntriesCallback = null)
        {
            // Clearing the flag keeps HasAllData false until this page arrives.
            m_hasLeaderboardData = false;
            if (onGotEntriesCallback != null)
            {
                m_onLoadDelegate = onGotEntriesCallback;
            }

            // The callback is registered before the request so the reply is routed to this
            // instance.
            RemoteServices.Instance.set_GetContestDataRange_UserCallBack(retrieveLeaderboardCallback);
            RemoteServices.Instance.GetContestDataRange(ContestID, startingIndex, entries, ContestManager.Instance.CurrentTier);
        }

        private void retrieveLeaderboardCallback(CommonTypes.GetContestDataRange_ReturnType returnData)
        {
            if (returnData.Success)
            {
                // The first successful page for a tier creates its leaderboard with the server's
                // maxIndex; later pages are appended to it.
                if (Leaderboards[ContestManager.Instance.CurrentTier - 1] == null)
                {
                    Leaderboards[ContestManager.Instance.CurrentTier - 1] = new ContestLeaderboard(ContestManager.Instance.CurrentTier, returnData.maxIndex);
                }
                Leaderboards[ContestManager.Instance.CurrentTier - 1].AddRange(returnData.contestInfo);
                m_hasLeaderboardData = true;
                if (HasAllData && m_onLoadDelegate != null) { m_onLoadDelegate(true); }
            }
            else 
            {
                if (m_onLoadDelegate != null) { m_onLoadDelegate(false); }
            }
        }

        #region Users Rankings

        private void retrieveUserData()
        {
            m_hasUserData = false;
            RemoteServices.Instance.set_GetUserContestData_UserCallBack(retrieveUserDataCallback);
            RemoteServices.Instance.GetUserContestData(ContestID);
        }

        private void retrieveUserDataCallback(CommonTypes.GetUserContestData_ReturnType returnData)
        {
            bool isSucess = returnData.Success;

            if (isSucess)
            {
                // LastUpdate is taken from any successful reply, even when the user is not on the
                // board.
                LastUpdate = returnData.lastUpdate;
            }
            // A failed reply, a missing entry or RankBand of 0 means the player is not on the board yet.
            isSucess = isSucess && returnData.userInfo != null && returnData.userInfo.RankBand > 0;
            if (isSucess)
            {
                UserPosition = returnData.userInfo.Placement;
                UserIndexPosition = returnData.userInfo.IndexPosition;
                UserScore = returnData.userInfo.Score;
                UserTier = returnData.userInfo.RankBand;
            }
            else
            {
                UserPosition = 0;
                UserIndexPosition = 0;
                UserScore = 0;
                // Fallback tier from world rank: above 17 gives 3, 12 to 17 gives 2, anything
                // lower gives 1. Example: rank 15 gives tier 2.
                int playerRank = GameEngine.Instance.World.getRank();

                // player not in leader board, so pick the tier from the player's rank
                if (playerRank > 17)
                {
                    UserTier = 3;
                }
                else if (playerRank > 11)
                {
                    UserTier = 2;
                }
                else
                {
                    UserTier = 1;
                }
            }
                
            // Only seeds the manager's tier while it is still 0; a tier already chosen there is
            // kept.
            if (ContestManager.Instance.CurrentTier == 0)
            {
                ContestManager.Instance.CurrentTier = UserTier;
            }
            // Set even on a failed reply, so user-data failure is never reported to the delegate;
            // the fallback values stand instead.
            m_hasUserData = true;
            // Fetches the first 30 entries, from index 0, of the current tier; this is what
            // eventually sets the leaderboard flag after Load.
            RetrieveLeaderboardEntries(0, 30);
        }

        #endregion

        #region Get the contest details from service heaver

        private void retrievePrizes()
        {
            m_hasPrizesData = false;
            var provider = XmlRpcContestProvider.CreateForEndpoint(URLs.ProfileProtocol,
                    URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
            var request = new XmlRpcContestRequest();
            // Session and user GUIDs are sent with their hyphens stripped.
            request.SessionID = RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty);
            request.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty);
            request.EventID = ContestID;

            provider.RetrieveContestMetaData(request, retrievePrizesCallback, null);
        }

        private void retrievePrizesCallback(IContestProvider sender, IContestResponse response)
        {
            if (response.SuccessCode == 1)
            {
                ContestName = response.ContestName;
                ContestDescription = response.ContestDescription;
                m_contestStartTime = response.StartTime;
                m_contestEndTime = response.EndTime;
                // Prizes are read from the XML-RPC response type; a null list becomes empty, so
                // the flag is set even when the contest has no prizes.
                Prizes = ((XmlRpcContestResponse)response).Prizes ?? new List<ContestPrizeDefinition>();
                if (Prizes != null && Prizes.Count > 0)
                {
                    PrizeTitle = Prizes[0].Content.Name;
                }
                else
                {
                    PrizeTitle = string.Empty;
                }
                m_hasPrizesData = true;
                if (HasAllData && m_onLoadDelegate != null) { m_onLoadDelegate(true); }
            }
            else
            {
                // The flag stays false, so the next Load retries the metadata request.
                if (m_onLoadDelegate != null) { m_onLoadDelegate(false); }
            }
        }

        #endregion Get the contest details from service heaver

        #region retrieve the contest background image

        private void retrieveImage(string url = "")
        {
            // An empty URL skips the request and uses the built-in generic art at once.
            if (string.IsNullOrEmpty(url))
            {
                ContestImage = GFXLibrary.Contest_GenericArt.UnityTexture2D;
                m_hasImageData = true;

                if (HasAllData && m_onLoadDelegate != null)
                {
                    m_onLoadDelegate(true);
                }
                return;
            }

            RPCGlobals.HTTP.beginGetRequest(url, retrieveSpotlightImageCallback, true);
        }

        private void retrieveSpotlightImageCallback(Response r)
        {
            // A null response or any status other than 200 falls back to the generic art, so the
            // image step always completes and never reports failure.
            if (r != null && r.status == 200)
            {
                ContestImage = r.texture;
            }
            else
            {
                ContestImage = GFXLibrary.Contest_GenericArt.UnityTexture2D;
            }

            m_hasImageData = true;

            if (HasAllData && m_onLoadDelegate != null)
            {
                m_onLoadDelegate(true);
            }
        }

        #endregion

    }
}
