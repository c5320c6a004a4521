/*
 * Quest that is complete only while the selected non-capital village's ale rations level is
 * exactly 1. Any other level, higher or lower, leaves it incomplete, as do a missing village or a
 * capital.
 */
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE.Quests
{
	/// <summary>
	/// The quest for setting the ale rations
	/// </summary>
	class FTUEQuest_PopularitySetting : FTUEQuest
	{
		public FTUEQuest_PopularitySetting(int reward_id)
		{
			rewardID = reward_id;
			title = SK.Text("Touch_SetAleRationsQuest","Set ale rations to low ale rations");
			// Analytics
			analyticsID = "ale_rations_x1";
		}

		public override bool isComplete ()
		{
			if(GameEngine.Instance.Village == null)
				return false;
			if(GameEngine.Instance.World.isCapital(GameEngine.Instance.Village.VillageID))
				return false;

			return GameEngine.Instance.Village.m_aleRationsLevel == 1;
		}
	}
}
