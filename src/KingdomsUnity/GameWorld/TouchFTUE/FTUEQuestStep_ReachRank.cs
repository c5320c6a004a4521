/*
 * Quest step that names a target rank and is complete once the world rank plus one reaches it; for
 * m_rank 5, getRank() must return 4 or more.
 */
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
	class FTUEQuestStep_ReachRank : IFTUEQuestStep
	{
		int m_rank;

		public FTUEQuestStep_ReachRank(int rank)
		{
			m_rank = rank;
		}

		public string getText()
		{
			return SK.Text("TOUCH_Y_CollectHonour","Collect honour and rank up to") + " " + Rankings.getRankingName(m_rank, AvatarManager.Instance.StoredAvatar.male) + " (" + m_rank + ")";
		}

		public bool isComplete()
		{
			return (GameEngine.Instance.World.getRank() + 1 >= m_rank);
		}
	}
}
