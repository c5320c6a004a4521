/*
 * Builds a one-step rank quest; the title names rank - 1 through getRankingName while showing rank
 * itself, and the step receives rank unchanged.
 */
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE.Quests
{
	/// <summary>
	/// The quest for requiring players to rankup
	/// </summary>
	class FTUEQuest_Rankup : FTUEQuest
	{
		public FTUEQuest_Rankup(int rank, int reward_id)
		{
			rewardID = reward_id;

			string rankName = Rankings.getRankingName(rank - 1, AvatarManager.Instance.StoredAvatar.male);
			title = SK.Text("TOUCH_Y_ReachRank","Reach rank ");
			title += " " + rankName + " (" + rank + ")";
			// Analytics
			analyticsID = "reach_rank_" + rank;

			steps = new IFTUEQuestStep[1];
			steps[0] = new FTUEQuestStep_ReachRank(rank);
		}

	}
}
