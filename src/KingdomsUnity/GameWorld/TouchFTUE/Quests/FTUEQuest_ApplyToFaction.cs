/*
 * Quest with no steps whose completion is decided by isComplete alone. It counts as done once the
 * player belongs to a faction, has at least one faction application, or has at least one faction
 * invite.
 */
using System;
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE.Quests
{
	/// <summary>
	/// The quest for using the apply to faction feature
	/// </summary>
	class FTUEQuest_ApplyToFaction : FTUEQuest
	{
		public Action<string> OnUseFeature;

		public FTUEQuest_ApplyToFaction(int reward_id)
		{
			rewardID = reward_id;

			title = SK.Text("Touch_AbilityJoinFaction","Join a faction");
			// Analytics
			analyticsID = "apply_faction";
		}

		public override bool isComplete ()
		{
			if(GameEngine.Instance.World.YourFaction != null)
			{
				return true;
			}
			// A null list counts as empty.
			if(GameEngine.Instance.World.FactionApplications != null &&
			   GameEngine.Instance.World.FactionApplications.Count > 0)
			{
				return true;
			}
			if(GameEngine.Instance.World.FactionInvites != null &&
			   GameEngine.Instance.World.FactionInvites.Length > 0)
			{
				return true;
			}
			return false;
		}
	}
}
