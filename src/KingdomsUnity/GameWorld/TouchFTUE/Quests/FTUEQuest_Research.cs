/*
 * Builds a one-step research quest whose analytics id joins type and level, so type 7 at level 2
 * gives "research_7_2".
 */
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld.TouchFTUE.Quests
{
	/// <summary>
	/// The quest for requiring research completion
	/// </summary>
	class FTUEQuest_Research : FTUEQuest
	{
		public FTUEQuest_Research(Research research, int reward_id)
		{
			rewardID = reward_id;

			title = SK.Text("GENERIC_Research","Research") + research.GetName() + " (" + research.level + ")";
			// Analytics
			analyticsID = "research_" + research.type + "_" + research.level;

			steps = new IFTUEQuestStep[1];
			steps[0] = new FTUEQuestStep_CompleteResearch(research);
		}

	}
}
