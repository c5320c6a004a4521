using System;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;
#endif

namespace CommonTypes
{
    [System.Serializable]
    public class UpdateCurrentCards_ReturnType : Common_ReturnData
    {
        public CardData m_cardData;
        public double currentGoldLevel;
        public double currentGoldRate;
        public double currentHonourLevel;
        public double currentHonourRate;
        public double currentFaithPointsLevel;
        public double currentFaithPointsRate;
    }

    [System.Serializable]
    public class CancelCard_ReturnType : Common_ReturnData
    {
        public CardData m_cardData;
    }

    [System.Serializable]
    public class TutorialCommand_ReturnType : Common_ReturnData
    {
        public QuestsAndTutorialInfo m_tutorialInfo;
    }

    [System.Serializable]
    public class GetQuestStatus_ReturnType : Common_ReturnData
    {
        public bool[] m_preCompletedQuests;
        public QuestsAndTutorialInfo m_tutorialInfo;
    }

    [System.Serializable]
    public class CompleteQuest_ReturnType : Common_ReturnData
    {
        public int questCompleted= -1;
        public int cardAdded= -1;
        public bool[] m_preCompletedQuests;
        public QuestsAndTutorialInfo m_tutorialInfo;
    }

    [System.Serializable]
    public class FlagQuestObjectiveComplete_ReturnType : Common_ReturnData
    {
        public int objectiveCompleted= -1;
    }

    [System.Serializable]
    public class CheckQuestObjectiveComplete_ReturnType : Common_ReturnData
    {
        public int questCompleted = -1;
    }

    [System.Serializable]
    public class MobileTutorial_ReturnType : Common_ReturnData
    {
        public int rewardTypeGiven = -1;
        public int cardAdded = -1;
    }

    [System.Serializable]
    public class MobileTutorialAdvisor_ReturnType : Common_ReturnData
    {
        public int[] rewardTypesGiven;
        public int tutorialStage = -1;
    }

    [System.Serializable]
    public class UpdateDiplomacyStatus_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class SendCommands_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class InitialiseFreeCards_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class AchievementData
    {
        public int achievement;
        public int data;
    }
    
    [System.Serializable]
    public class TestAchievements_ReturnType : Common_ReturnData
    {
        public List<int> achievements;
    }

    [System.Serializable]
	public class GetQuestData_ReturnType : Common_ReturnData
	{
		public NewQuestsData m_newQuestsData;
    }

    [System.Serializable]
	public class StartNewQuest_ReturnType : Common_ReturnData
	{
		public NewQuestsData m_newQuestsData;
	}

  [System.Serializable]
  public class CompleteAbandonNewQuest_ReturnType : Common_ReturnData
  {
		public NewQuestsData m_newQuestsData;

    public bool goldGiven = false;
    public double currentGoldLevel = 0.0f;
    public double currentGoldRate = 0.0f;

		public bool honourGiven = false;
    public double currentHonourLevel = 0.0f;
    public double currentHonourRate = 0.0f;

		public bool fpGiven = false;
    public double currentFaithPointsLevel = 0.0f;
    public double currentFaithPointsRate = 0.0f;
    
		public bool premiumCardsGiven=false;
		public int premiumCardID=0;
		public int cardPacksGiven= 0;

	  public bool gloryGiven=false;

	  public int ticketsGiven=0;

	  public int villageUpdated = -1;
  }

	[System.Serializable]
	public class SpinTheWheel_ReturnType : Common_ReturnData
	{
		public int villageID = -1;
		public WheelReward reward;
		public int cardAdded = -1;
	}
	
	[System.Serializable]
	public class SetVacationMode_ReturnType : Common_ReturnData
	{
	}
	
	[System.Serializable]
	public class PremiumOverview_ReturnType : Common_ReturnData
	{
		public List<VillageSummaryData> summaryData;
		public List<VillageResourceReturnData> resourceData;
	}
	
	[System.Serializable]
	public class GetLastAttacker_ReturnType : Common_ReturnData
	{
		public bool newPlayer;
		public string lastAttacker=string.Empty;
	}

    [System.Serializable]
    public class PreValidateCardToBePlayed_ReturnType : Common_ReturnData
    {
        public int villageID = 0;
        public bool canPlayFully = false;
        public bool canPlayPartially = false;
        public int numCanPlay = 0;
        public int cardAmount = 0;
        public int cardType = 0;
        public int otherErrorCode = 0;
    }

    [System.Serializable]
    public class GetInvasionInfo_ReturnType : Common_ReturnData
    {
        public List<AIWorldInvasionData> invasions;
        public int gloryRoundWinPoints;
    }

    [System.Serializable]
    public class WorldInfo_ReturnType : Common_ReturnData
    {
        public WorldInfoData worldInfo;
    }

    [System.Serializable]
    public class EndWorld_ReturnType : Common_ReturnData
    {

    }
}
