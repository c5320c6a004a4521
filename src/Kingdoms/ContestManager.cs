using System.Collections.Generic;
using System.Linq;
using CommonTypes;
using Stronghold.AuthClient;

namespace Kingdoms
{
	/// <summary>
	/// The tourneys of the world: the one on screen with the tier (1 to 3) whose leaderboard is
	/// shown, and the past tourneys, fetched from the profile server once. Each tourney loads its
	/// own data (ContestData); a tourney seen before is kept and not fetched again.
	/// </summary>
	public class ContestManager
	{
		public delegate void ContestDelegate(bool success);

		private static ContestManager instance;

		private Dictionary<int, ContestData> contests = new Dictionary<int, ContestData>();

		public ContestData CurrentContest { get; private set; }

		/// <summary>
		/// 0 until the first tourney's user data has come in and set it to the player's tier.
		/// </summary>
		public int CurrentTier;

		public bool HasHistory { get; private set; }

		public static ContestManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ContestManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// The tourneys known, the latest first.
		/// </summary>
		public List<ContestData> Contests
		{
			get { return contests.Values.OrderByDescending(X => X.ContestStartTime).ToList(); }
		}

		/// <summary>
		/// The entries of the current tier read so far, or null while none have been fetched.
		/// </summary>
		public ContestLeaderboard CurrentLeaderboard
		{
			get { return (CurrentTier >= 1 && CurrentTier <= 3) ? CurrentContest.Leaderboards[CurrentTier - 1] : null; }
		}

		public int CurrentLeaderboardMaxIndex
		{
			get { return CurrentLeaderboard.LeaderboardMaxIndex; }
		}

		public string CurrentTierName
		{
			get { return GetTierName(CurrentTier); }
		}

		/// <summary>
		/// The prizes of the current tier, best first. A prize's RankTier counts tiers from 0.
		/// </summary>
		public List<ContestPrizeDefinition> CurrentPrizes
		{
			get
			{
				List<ContestPrizeDefinition> prizes = CurrentContest.Prizes.Where(X => X.RankTier == CurrentTier - 1).ToList();
				prizes.Sort();
				return prizes;
			}
		}

		/// <summary>
		/// The score a player of the current tier needs to win a prize (0: none needed).
		/// </summary>
		public int CurrentQualifyingScore
		{
			get
			{
				ContestPrizeDefinition gate = CurrentContest.Prizes.FirstOrDefault(X => X.RankTier == CurrentTier - 1 && X.QualifyingScore > 0);
				return (gate != null) ? gate.QualifyingScore : 0;
			}
		}

		/// <summary>
		/// The lowest placing in the current tier that still wins a prize (0: none).
		/// </summary>
		public int CurrentLastPrizePosition
		{
			get
			{
				int last = 0;
				foreach (ContestPrizeDefinition prize in CurrentContest.Prizes.Where(X => X.RankTier == CurrentTier - 1 && X.QualifyingScore == 0))
				{
					last = System.Math.Max(last, prize.MinPosition);
				}
				return last;
			}
		}

		public string GetTierName(int tier)
		{
			return SK.Text("Event_Tier", "Tier") + " " + tier;
		}

		/// <summary>
		/// The player ranks of the current tier: tier 1 is ranks 1 to 12, tier 2 ranks 13 to 18,
		/// tier 3 rank 19 and up (ContestData gives an unplaced player his tier the same way).
		/// </summary>
		public string GetTierRanksIndicator()
		{
			string ranks = SK.Text("GENERIC_Rank", "Rank") + " ";
			switch (CurrentTier)
			{
				case 1:
					return ranks + "1 - 12";
				case 2:
					return ranks + "13 - 18";
				default:
					return ranks + "19+";
			}
		}

		/// <summary>
		/// Makes the tourney current; the callback hears when its data is all in (or a request
		/// failed).
		/// </summary>
		public void ChangeCurrentContest(int contestID, ContestDelegate onChanged)
		{
			ContestData contest;
			if (!contests.TryGetValue(contestID, out contest))
			{
				contest = new ContestData(contestID);
				contests.Add(contestID, contest);
			}
			CurrentContest = contest;
			if (contest.HasAllData)
			{
				onChanged(true);
			}
			else
			{
				contest.Load(onChanged);
			}
		}

		/// <summary>
		/// Asks the profile server for the player's past tourneys and adds those not yet known.
		/// </summary>
		public void RetrieveContestHistory(ContestDelegate onRetrieved)
		{
			XmlRpcContestProvider provider = XmlRpcContestProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
			XmlRpcContestRequest request = new XmlRpcContestRequest();
			request.SessionID = RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty);
			request.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty);
			request.WorldID = RemoteServices.Instance.ProfileWorldID;

			provider.RetrieveContestHistory(request, delegate(IContestProvider sender, IContestResponse response)
			{
				bool success = response.SuccessCode == 1;
				if (success)
				{
					foreach (ContestDefinition definition in ((XmlRpcContestResponse)response).EventHistory)
					{
						if (!contests.ContainsKey(definition.ContestID))
						{
							contests.Add(definition.ContestID, new ContestData(definition));
						}
					}
					HasHistory = true;
				}
				onRetrieved(success);
			}, null);
		}
	}
}
