/*
 * Turns a RankMilestone value, the rank counted from 1, into texts and a task. A single instance
 * is created on first use. The title is the rank name one below the milestone's value, gendered by
 * the stored avatar. The abilities text joins the descriptions of that rank's important rewards
 * with commas. The single task checks the world's rank each time it is asked.
 */
using System;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.GameWorld.WorldMap;

namespace KingdomsUnity
{
	/// <summary>
	/// Texts and tasks of the rank milestones. A milestone is reaching its rank (shown counted
	/// from 1); its abilities are the important rewards of that rank-up.
	/// </summary>
	class MilestoneManager
	{
		static MilestoneManager instance;

		public static MilestoneManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new MilestoneManager();
				}
				return instance;
			}
		}

		public string GetMilestoneRankTitle(RankMilestone milestone)
		{
			// For example, milestone 5 asks for rank index 4.
			return Rankings.getRankingName((int)milestone - 1, AvatarManager.Instance.StoredAvatar.male);
		}

		public string GetMilestoneCompleteTitle(RankMilestone milestone)
		{
			return SK.Text("TOUCH_Z_MilestoneComplete", "Milestone Complete") + ": " + GetMilestoneRankTitle(milestone);
		}

		public string GetAbilitiesDescr(RankMilestone milestone)
		{
			List<string> abilities = new List<string>();
			foreach (RankupRewards reward in RankupRewards.getRewards((int)milestone))
			{
				if (reward.important)
				{
					abilities.Add(reward.Description);
				}
			}
			// When no reward is marked important, this is an empty string, so the unlocked text
			// ends right after its colon.
			return string.Join(", ", abilities.ToArray());
		}

		public string GetUnlockedAbilitiesDescr(RankMilestone milestone)
		{
			return SK.Text("TOUCH_Z_Unlocked", "Unlocked") + ": " + GetAbilitiesDescr(milestone);
		}

		public List<MilestoneTask> GetMilestoneMiniTasks(RankMilestone milestone)
		{
			int rank = (int)milestone;
			return new List<MilestoneTask>
			{
				new MilestoneTask(SK.Text("TOUCH_Y_CollectHonour", "Collect honour and rank up to") + " " + GetMilestoneRankTitle(milestone) + " (" + rank + ")",
					delegate { return IsMilestoneReached(milestone); })
			};
		}

		/// <summary>
		/// For example, a world rank of 4 counts as rank 5 and reaches milestone 5. The task's
		/// delegate calls this again on every check, so it turns true as soon as the rank is
		/// reached.
		/// </summary>
		public bool IsMilestoneReached(RankMilestone milestone)
		{
			// The world keeps the rank counted from 0.
			return GameEngine.Instance.World.getRank() + 1 >= (int)milestone;
		}
	}
}
