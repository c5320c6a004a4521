using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The kinds of quest reward, as the reward tables give them (Quests.REWARD_TYPE_*).
	/// </summary>
	public class QuestTypes
	{
		public static class Reward
		{
			public const int BuildingResource = Quests.REWARD_TYPE_RESOURCE;
			public const int Gold = Quests.REWARD_TYPE_GOLD;
			public const int Honour = Quests.REWARD_TYPE_HONOUR;
			public const int ResearchPoints = Quests.REWARD_TYPE_RESEARCH_POINT;
			public const int Cards = Quests.REWARD_TYPE_CARD;
			public const int Card = 20005;
			public const int CardPoints = Quests.REWARD_TYPE_CARD_POINTS;
			public const int FaithPoints = Quests.REWARD_TYPE_FAITH_POINTS;
		}
	}
}
