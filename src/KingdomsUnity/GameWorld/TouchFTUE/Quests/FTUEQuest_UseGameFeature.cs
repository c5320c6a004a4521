using CommonTypes;

namespace KingdomsUnity.GameWorld.TouchFTUE.Quests
{
	/// <summary>
	/// The quest for using a specific game feature
	/// </summary>
	class FTUEQuest_UseGameFeature : FTUEQuest
	{
		public bool UsedFeature = false;
		public FTUEQuest_UseGameFeature(string feature, string id, int reward_id)
		{
			rewardID = reward_id;

			title = feature;
			// Analytics
			analyticsID = id;
		}

		/// <summary>
		/// Done only once UsedFeature is set from outside; nothing in this class sets it.
		/// </summary>
		public override bool isComplete ()
		{
			return UsedFeature;
		}
	}
}
