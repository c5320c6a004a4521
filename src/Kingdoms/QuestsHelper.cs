using System;
using System.Collections.Generic;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Reads a quest's objective, target, progress and rewards from its definition and the
	/// player's quest data.
	/// </summary>
	public static class QuestsHelper
	{
		/// <summary>
		/// Set by the world map when the current quest can be handed in.
		/// </summary>
		public static bool questReadyToHandIn = false;

		public static string GetObjectiveString(NewQuests.NewQuestDefinition def)
		{
			if (def == null)
			{
				return "";
			}
			return SK.Text("QUESTS_Objective_" + def.tagString, def.tagString);
		}

		/// <summary>
		/// The quest's target count; 0 for a quest that is simply done or not.
		/// </summary>
		public static int GetTarget(int questID)
		{
			NewQuests.NewQuestDefinition def = NewQuests.getNewQuestDef(questID);
			return def == null ? 0 : def.parameter;
		}

		/// <summary>
		/// Progress is what the counted value has gained since the quest started.
		/// </summary>
		public static int GetProgress(NewQuestsData data)
		{
			if (data == null)
			{
				return 0;
			}
			return Math.Max(0, data.data - data.startingData);
		}

		public static bool isQuestComplete(NewQuestsData data)
		{
			if (data == null || data.questID < 0)
			{
				return false;
			}
			if (data.completionState != 0)
			{
				return true;
			}
			int target = GetTarget(data.questID);
			return target > 0 && GetProgress(data) >= target;
		}

		public static Dictionary<GameResource, double> GetRewards(NewQuests.NewQuestDefinition def)
		{
			Dictionary<GameResource, double> rewards = new Dictionary<GameResource, double>();
			if (def == null)
			{
				return rewards;
			}
			addReward(rewards, GameResource.GLORY_POINTS, def.getRewardGlory());
			addReward(rewards, GameResource.HONOUR, def.reward_honour);
			addReward(rewards, GameResource.GOLD, def.reward_gold);
			addReward(rewards, GameResource.WOOD, def.reward_wood);
			addReward(rewards, GameResource.STONE, def.reward_stone);
			addReward(rewards, GameResource.APPLES, def.reward_apples);
			addReward(rewards, GameResource.CARD_PACKS, def.reward_card_pack);
			addReward(rewards, GameResource.PREMIUM_TOKEN, def.reward_2day_premium);
			addReward(rewards, GameResource.FAITHPOINTS, def.reward_faithpoints);
			addReward(rewards, GameResource.TREASURE_SPIN_TIER1, def.reward_tickets);
			return rewards;
		}

		static void addReward(Dictionary<GameResource, double> rewards, GameResource resource, int amount)
		{
			if (amount > 0)
			{
				rewards[resource] = amount;
			}
		}
	}
}
