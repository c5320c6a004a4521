using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The mobile tutorial's requests to the game server. Screens set the UI callbacks before a
	/// request and clear them when they leave, so a late reply reaches no screen.
	/// </summary>
	public static class TutorialManager
	{
		/// <summary>
		/// MobileTutorial action that asks for the current stage without ending one; stages are 0
		/// to 13 and reward IDs start at 10000.
		/// </summary>
		private const int ACTION_GET_STAGE = -1;

		public static RemoteServices.MobileTutorial_UserCallBack UIStageCallback;
		public static RemoteServices.MobileTutorialAdvisor_UserCallBack UIAdvisorCallback;

		/// <summary>
		/// Rewards of the tutorial quests in Quests.getQuestRewards' layout (quest, reward type,
		/// data, amount). The server sends none, so a claimed reward shows no reward screens.
		/// </summary>
		public static int[] mobileTutorialRewards = new int[0];

		public static void GetStage()
		{
			sendAction(ACTION_GET_STAGE);
		}

		public static void EndStage(int stage)
		{
			sendAction(stage);
		}

		public static void GiveMobileReward(int rewardID)
		{
			sendAction(rewardID);
		}

		/// <summary>
		/// The rewards already given bring the advisors' task lists up to date before the screen
		/// hears of it.
		/// </summary>
		public static void GetCompletedRewards()
		{
			RemoteServices.Instance.set_MobileTutorialAdvisor_UserCallBack(advisorReply);
			RemoteServices.Instance.MobileTutorialAdvisor();
		}

		private static void sendAction(int action)
		{
			RemoteServices.Instance.set_MobileTutorial_UserCallBack(stageReply);
			RemoteServices.Instance.MobileTutorial(action);
		}

		private static void stageReply(MobileTutorial_ReturnType returnData)
		{
			if (UIStageCallback != null)
			{
				UIStageCallback(returnData);
			}
		}

		private static void advisorReply(MobileTutorialAdvisor_ReturnType returnData)
		{
			if (returnData != null && returnData.Success && returnData.rewardTypesGiven != null)
			{
				GameEngine.Instance.FTUEAdvisors.HandleServerCompletedTasks(returnData.rewardTypesGiven);
			}
			if (UIAdvisorCallback != null)
			{
				UIAdvisorCallback(returnData);
			}
		}
	}
}
