using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The mobile tutorial's requests to the game server. Screens set the UI callbacks before a
	/// request and clear them when they leave, so a late reward or advisor reply reaches no screen.
	/// </summary>
	public static class TutorialManager
	{
		/// <summary>
		/// MobileTutorial action that asks for the current stage without ending one; stages are 0
		/// to 13 and reward IDs start at 10000.
		/// </summary>
		private const int ACTION_GET_STAGE = -1;

		private const int FIRST_REWARD_ID = 10000;

		/// <summary>
		/// The UI callback a stage request was sent with. Stage requests and reward claims share one
		/// call and replies can come in any order, so a stage reply goes here even when a reward
		/// claim has set UIStageCallback since.
		/// </summary>
		private static RemoteServices.MobileTutorial_UserCallBack stageRequester;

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
			if (action < FIRST_REWARD_ID)
			{
				stageRequester = UIStageCallback;
			}
			RemoteServices.Instance.set_MobileTutorial_UserCallBack(stageReply);
			RemoteServices.Instance.MobileTutorial(action);
		}

		private static void stageReply(MobileTutorial_ReturnType returnData)
		{
			// A stage request's reply gives the stage, a reward claim's the reward ID.
			RemoteServices.MobileTutorial_UserCallBack callback = UIStageCallback;
			if (returnData != null && returnData.Success && returnData.rewardTypeGiven < FIRST_REWARD_ID)
			{
				callback = stageRequester;
			}
			if (callback != null)
			{
				callback(returnData);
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
