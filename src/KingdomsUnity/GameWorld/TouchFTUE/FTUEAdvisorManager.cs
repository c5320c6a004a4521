/*
 * Runs an extended tutorial with two parts: a numbered stage sequence that maps to tutorial screen
 * states, and three advisor quest queues for build, research and perform tasks. Each queue keeps
 * its own index in a progress record, and GetOpenTasks returns the quest at each queue's current
 * index. CompleteTask moves one index forward locally. HandleServerCompletedTasks rebuilds the
 * indices from the reward IDs the server reports. Ending a stage goes through TutorialManager,
 * whose callback writes the new step into currentFTUEStep, and three hook methods set flags on the
 * feature quests.
 */
using UnityEngine;
using System.Collections.Generic;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.GameWorld.TouchFTUE.Quests;
using CommonTypes;
using static Kingdoms.RemoteServices;
using Kingdoms;
using Kingdoms.Unity.Helper;

namespace KingdomsUnity.GameWorld.TouchFTUE 
{
	public class FTUEAdvisorManager 
	{

		/// <summary>
		/// Assigned only in onStageChanged, from the server's rewardTypeGiven, and read through
		/// CurrentFTUEScreenState.
		/// </summary>
		public int currentFTUEStep;

		// ftue stages
		public const int FTUE_STAGES 		= 12;
		public const int START 				= 0;
		public const int APPLE_ORCHARD 		= 1;
		public const int WOODCUTTER 		= 2;
		public const int STONE_QUARRY 		= 3;
		public const int RESEARCH 			= 4;
		public const int RANKUP 			= 5;
		public const int CARDS 				= 6;
		public const int POPULARITY 		= 7;
		public const int CASTLE 			= 8;
		public const int WORLDMAP 			= 9;
		public const int INCOMINGATTACK 	= 10;
		public const int EPICBATTLE 		= 11;
		public const int ADVISORS 			= 12;
		/// <summary>
		/// END (13) is outside LoadFTUEScreenState's 0..FTUE_STAGES range, so it maps to
		/// ScreenState_WorldNormal, although EndFTUEStage still accepts it.
		/// </summary>
		public const int END 				= 13;


		/// <summary>
		/// Holds the reward IDs last reported by the server; HandleServerCompletedTasks replaces
		/// the whole contents on each call.
		/// </summary>
		private List<int> completedQuests = new List<int>();
		/// <summary>
		/// progressSave is used here without a null check, so OnJoinWorld, GetOpenTasks or
		/// NoMoreTasks must have created it first.
		/// </summary>
		public void ResetTasks ()
		{
			progressSave.currentBuildTask = 0;
			progressSave.currentPerformTask = 0;
			progressSave.currentResearchTask = 0;
		}

		#region Checking Tasks
		/// <summary>
		/// Keys of the GetOpenTasks result, with at most one entry per queue.
		/// </summary>
		public enum Advisor
		{
			BUILD = 0,
			RESEARCH,
			PERFORM
		}
		#endregion // Checking Tasks


		#region save/load progress

		/// <summary>
		/// Each counter is an index into its quest list, and a value equal to that list's Count
		/// means the queue is finished.
		/// </summary>
		private class FTUEAdvisorSave
		{
			public int currentBuildTask = 0;
			public int currentResearchTask = 0;
			public int currentPerformTask = 0;

			public int worldID = -1;
		}

		/// <summary>
		/// Stays null until OnJoinWorld runs or GetOpenTasks or NoMoreTasks creates it on demand.
		/// </summary>
		private FTUEAdvisorSave progressSave;

		#endregion //save/load progress


		#region Public Interface

		/// <summary>
		/// The order of the Add calls is the order in which each advisor offers its quests, because
		/// the progress indices point to list positions.
		/// </summary>
		public FTUEAdvisorManager ()
		{

			#region Quest Instantiation
			// These assignments replace the lists created by the field initializers further down.
			buildTasks = new List<FTUEQuest>();
			researchTasks = new List<FTUEQuest>();
			performTasks = new List<FTUEQuest>();

			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_ORCHARD,				             1, FTUERewardIDs.BUILD_STARTER_APPLE_ORCHARD));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_SAWYER,				             1, FTUERewardIDs.BUILD_STARTER_SAWYER));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_QUARRY,				             2, FTUERewardIDs.BUILD_STARTER_QUARRY));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_LUMBERMILL,			             2, FTUERewardIDs.BUILD_STARTER_LUMBER_MILL));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_MASON,				             2, FTUERewardIDs.BUILD_STARTER_MASON));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_WELL,				             1, FTUERewardIDs.BUILD_STARTER_WELL));
			// The well appears twice, at levels 1 and 2, as two separate quests with their own
			// reward IDs.
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_WELL,				             2, FTUERewardIDs.BUILD_STARTER_WELL_LVL2));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_WINDMILL,			             1, FTUERewardIDs.BUILD_STARTER_WINDMILL));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_BAKERY,				             1, FTUERewardIDs.BUILD_STARTER_BAKERY));
			buildTasks.Add(new FTUEQuest_PopularitySetting(														 FTUERewardIDs.BUILD_STARTER_POPULARITY_SETTING));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_ARMORER,			             1, FTUERewardIDs.BUILD_STARTER_ARMOURER));
			buildTasks.Add(new FTUEQuest_PlaceCastleBuilding((int)CommonTypes.CASTLE_BUILDING_ID.CASTLE_BUILDING_ID_BARRACKS,           1, FTUERewardIDs.BUILD_STARTER_BARRACKS));
			buildTasks.Add(new FTUEQuest_PlaceCastleBuilding((int)CommonTypes.CASTLE_BUILDING_ID.CASTLE_BUILDING_ID_ARMSROOM, 			 1, FTUERewardIDs.BUILD_STARTER_ARMOURY));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_SHIPYARD,			             1, FTUERewardIDs.BUILD_STARTER_SHIPYARD));
			buildTasks.Add(new FTUEQuest_PlaceVillageBuilding((int)CommonTypes.BUILDING_ID.BUILDING_ID_MARKET,				             1, FTUERewardIDs.BUILD_STARTER_MARKET));




			//research 
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_ADV_FARMING, 	 			1), FTUERewardIDs.RESEARCH_STARTER_ADV_FARMING));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_SMITHERY, 	 	 			3), FTUERewardIDs.RESEARCH_STARTER_SMITHERY));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_MASONRY, 		 			1), FTUERewardIDs.RESEARCH_STARTER_MASONRY));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_BUILDING_DESIGN, 			1), FTUERewardIDs.RESEARCH_STARTER_BULDING_DESIGN));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_BUILDING_REPAIR, 			1), FTUERewardIDs.RESEARCH_STARTER_BUILDING_REPAIR));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_BRICK_MAKING, 	 			1), FTUERewardIDs.RESEARCH_STARTER_BRICK_MAKING));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_SLOW_BURN, 	 	 			1), FTUERewardIDs.RESEARCH_STARTER_SLOW_BURN));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_SLOW_BURN, 	 	 			2), 12007));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_MILITARY_ARMOURY_PART, 	1), 12008));
			researchTasks.Add(new FTUEQuest_Research(new Research(21, 		 	 	 	 		1), 10014));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_CONSTRUCTION_TOOLS, 		1), FTUERewardIDs.RESEARCH_STARTER_CONSTRUCTION_TOOLS));
			researchTasks.Add(new FTUEQuest_Research(new Research((int)RESEARCH_ID.RESEARCH_ID_CONSTRUCTION_TOOLS, 		2), FTUERewardIDs.RESEARCH_STARTER_CONSTRUCTION_TOOLS_LVL2));
			researchTasks.Add(new FTUEQuest_Research(new Research(24, 		 	 	 	 		2), 12011));
			researchTasks.Add(new FTUEQuest_Research(new Research(34, 		 	 	 	 		1), 12012));
			researchTasks.Add(new FTUEQuest_Research(new Research(18, 		 	 	 	 		1), 12013));
			researchTasks.Add(new FTUEQuest_Research(new Research(29, 		 	 	 	 		1), 12014));

			performTasks.Add(new FTUEQuest_Rankup((int)RANKTYPE.RANKTYPE_DUKE,											     FTUERewardIDs.PERFORM_RANKUP_DUKE));
			performTasks.Add(new FTUEQuest_Recruit(4, 1,																	FTUERewardIDs.PERFORM_RECRUIT));

			// The three feature quests are kept in fields as well as being added to performTasks,
			// so OnScoutsSent, OnHeldBanquet and OnSoldToMarket change the same instance the queue
			// holds.
			string description = SK.Text("TOUCH_Y_FTUE_Scout", "Send a scout to a stash");
			scoutQuest = new FTUEQuest_UseGameFeature(description, "scout_stash", FTUERewardIDs.SCOUT_STASH);
			performTasks.Add(scoutQuest);

			performTasks.Add(new FTUEQuest_Rankup((int)RANKTYPE.RANKTYPE_REGENT,											     FTUERewardIDs.PERFORM_RANKUP_REGENT));
			description = SK.Text("TOUCH_Y_FTUE_Banquet", "Hold a Banquet");
			banquetQuest = new FTUEQuest_UseGameFeature(description, "hold_banquet", FTUERewardIDs.HOLD_BANQUET);
			performTasks.Add(banquetQuest);
			performTasks.Add(new FTUEQuest_Recruit(70, 5,																	13006));
			description = SK.Text("TOUCH_Y_FTUE_SellToMarket", "Sell goods to your local market");
			sellToMarketQuest = new FTUEQuest_UseGameFeature(description, "sell_to_market", FTUERewardIDs.SELL_TO_MARKET);
			performTasks.Add(sellToMarketQuest);
			performTasks.Add(new FTUEQuest_Rankup((int)RANKTYPE.RANKTYPE_PRINCE,												     FTUERewardIDs.PERFORM_RANKUP_PRINCE));
			performTasks.Add(new FTUEQuest_Recruit(92, 5,																	13009));
			performTasks.Add(new FTUEQuest_Rankup((int)RANKTYPE.RANKTYPE_DUCHESS,												     FTUERewardIDs.PERFORM_RANKUP_DUCHESS));
			performTasks.Add(new FTUEQuest_ApplyToFaction(FTUERewardIDs.PERFORM_FACTION_APPLY));
			#endregion // Quest Instantiation
		}


		/// <summary>
		/// Builds a new ScreenState object on every read.
		/// </summary>
		public ScreenState CurrentFTUEScreenState
		{
			get
			{
				return LoadFTUEScreenState(currentFTUEStep);
			}
		}


		/// <summary>
		/// Tells the server to move on to the next part of the tutorial.
		/// </summary>
		/// <param name='stage'>
		/// Stage to end.
		/// </param>
		public void EndFTUEStage(int stage)
		{
			// Stages outside START..END are ignored, and no request is sent for them.
			if(stage >= START && stage <= END)
			{				
				// The callback is registered before EndStage so that the reply for this request
				// reaches onStageChanged; each call overwrites the callback set by the previous
				// one.
				TutorialManager.UIStageCallback  = onStageChanged;	
				TutorialManager.EndStage(stage);
			}
		}

		/// <summary>
		/// A null result or a failed result leaves currentFTUEStep unchanged.
		/// </summary>
		void onStageChanged(MobileTutorial_ReturnType returnData)
		{
			if(returnData != null && returnData.Success)
			{
				currentFTUEStep = returnData.rewardTypeGiven;
			}
		}

		/// <summary>
		/// Example: stage 4 returns ScreenState_FTUEOpenResearch, START (0) has no case and falls
		/// to the default ScreenState_FTUEWelcome, and -1 or 13 returns ScreenState_WorldNormal.
		/// </summary>
		public static ScreenState LoadFTUEScreenState(int stage)
		{
			if(stage < START || stage > FTUE_STAGES)
			{
				return new ScreenState_WorldNormal();
			}
			
			switch (stage)
			{
				case (APPLE_ORCHARD):
				{
					return new ScreenState_FTUENeedAnOrchard();
				}
				case (WOODCUTTER):
				{
					return new ScreenState_FTUENeedMoreResources();
				}
				case (STONE_QUARRY):
				{
					return new ScreenState_FTUEPickStoneQuarryFromBuildMenu();
				}
				case (RESEARCH):
				{
					return new ScreenState_FTUEOpenResearch();
				}
				case (RANKUP):
				{
					return new ScreenState_FTUEResearchPanelQueue();
				}
				case (CARDS):
				{
					return new ScreenState_FTUECardsIntro(false);
				}
				case (POPULARITY):
				{
					return new ScreenState_FTUEOpenPopularityPanel();
				}
				case (CASTLE):
				{
					return new ScreenState_FTUEOpenCastleScreen();
				}
				case (WORLDMAP):
				{
					return new ScreenState_FTUEOpenWorldMap();
				}
				case (INCOMINGATTACK):
				{
					return new ScreenState_FTUETriggerAttack();
				}
				case (EPICBATTLE):
				{
					return new ScreenState_FTUEEpicBattle();
				}
				case (ADVISORS):
				{
					return new ScreenState_FTUEClaimStarterPack();
				}
				default:
				{
					return new ScreenState_FTUEWelcome();
				}
				
			}
		}

		/// <summary>
		/// Builds a new dictionary on each call. A queue whose index has reached its Count is left
		/// out. For example, once currentBuildTask reaches 15, the size of buildTasks, there is no
		/// BUILD key. When every queue is done, the result is empty.
		/// </summary>
		public Dictionary<Advisor, FTUEQuest> GetOpenTasks ()
		{
			if (progressSave == null)
				progressSave = new FTUEAdvisorSave();

			Dictionary<Advisor, FTUEQuest> toReturn = new Dictionary<Advisor, FTUEQuest>();

			// are we at the last step?
			if (buildTasks.Count > progressSave.currentBuildTask)
			{
				toReturn.Add (Advisor.BUILD, buildTasks[progressSave.currentBuildTask]);
			}

			if (researchTasks.Count > progressSave.currentResearchTask)
			{
				toReturn.Add (Advisor.RESEARCH, researchTasks[progressSave.currentResearchTask]);
			}

			if (performTasks.Count > progressSave.currentPerformTask)
			{
				toReturn.Add (Advisor.PERFORM, performTasks[progressSave.currentPerformTask]);
			}

			return toReturn;
		}

		/// <summary>
		/// Returns true only when all three indices have reached or passed their list counts;
		/// otherwise it returns false at the first unfinished queue.
		/// </summary>
		public bool NoMoreTasks ()
		{
			if (progressSave == null)
				progressSave = new FTUEAdvisorSave();
			
			if (progressSave.currentBuildTask < buildTasks.Count)
				return false;
			
			if (progressSave.currentPerformTask < performTasks.Count)
				return false;
			
			if (progressSave.currentResearchTask < researchTasks.Count)
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Calling NoMoreTasks first also ensures progressSave exists before the lines below read
		/// it. Only the current quest of each queue is checked, so a later quest that is already
		/// complete is not counted.
		/// </summary>
		public bool AnyTasksComplete()
		{			
			if (NoMoreTasks())
			{
				return false;
			}
			
			if (buildTasks.Count > progressSave.currentBuildTask && buildTasks[progressSave.currentBuildTask].isComplete())
			{
				return true;
			}
			
			if (researchTasks.Count > progressSave.currentResearchTask && researchTasks[progressSave.currentResearchTask].isComplete())
			{
				return true;
			}
			
			if (performTasks.Count > progressSave.currentPerformTask && performTasks[progressSave.currentPerformTask].isComplete())
			{
				return true;
			}
			return false;
		}
		
		public bool HasRewardBeenClaimed(int rewardID)
		{
			return completedQuests.Contains(rewardID);		
		}
			
		/// <summary>
		/// Each reward ID that matches a quest moves that quest's queue index forward by one,
		/// through markQuestCompleteLocally. The index ends up as the number of claimed quests in
		/// that list, which points at the right quest only if claims followed list order.
		/// progressSave must already exist, and a null array makes AddRange throw.
		/// </summary>
		public void HandleServerCompletedTasks(int[] rewardTypesGiven)
		{			
			completedQuests.Clear();
			completedQuests.AddRange(rewardTypesGiven);		
			
			// now bring local step in sync with server
			foreach (FTUEQuest quest in buildTasks)
			{
				if(HasRewardBeenClaimed(quest.getRewardID()))
				{
					markQuestCompleteLocally(quest);
				}
			}
			
			foreach (FTUEQuest quest in performTasks)
			{
				if(HasRewardBeenClaimed(quest.getRewardID()))
				{
					markQuestCompleteLocally(quest);
				}
			}
			
			foreach (FTUEQuest quest in researchTasks)
			{
				if(HasRewardBeenClaimed(quest.getRewardID()))
				{
					markQuestCompleteLocally(quest);
				}
			}			
		}
		
		/// <summary>
		/// The result lists build quests first, then research, then perform, each in queue order.
		/// </summary>
		public FTUEQuest[] GetFullTaskList()
		{
			List<FTUEQuest> allTasks = new List<FTUEQuest>();
			allTasks.AddRange(buildTasks);
			allTasks.AddRange(researchTasks);
			allTasks.AddRange(performTasks);					
			
			return allTasks.ToArray();
		}
		
		/// <summary>
		/// Discards any earlier progress record, so all three indices start again at zero until
		/// server data moves them forward.
		/// </summary>
		public void OnJoinWorld(int worldID)
		{		
			progressSave = new FTUEAdvisorSave();			
		}
		#endregion //Public Interface


		#region collections of tasks
		private List<FTUEQuest> buildTasks = new List<FTUEQuest>();
		private List<FTUEQuest> researchTasks = new List<FTUEQuest>();
		private List<FTUEQuest> performTasks = new List<FTUEQuest>();	

		/// <summary>
		/// Matching uses reference equality across all three lists. A quest found in none of them
		/// changes nothing, and each list entry that is the same instance adds one to its queue's
		/// index.
		/// </summary>
		private void markQuestCompleteLocally(FTUEQuest q)
		{	
			foreach (FTUEQuest quest in buildTasks)
			{
				if (quest == q)
				{
					progressSave.currentBuildTask++;
				}
			}
			
			foreach (FTUEQuest quest in researchTasks)
			{
				if (quest == q)
				{
					progressSave.currentResearchTask++;
				}
			}
			
			foreach (FTUEQuest quest in performTasks)
			{
				if (quest == q)
				{
					progressSave.currentPerformTask++;
				}
			}					
		}
		
		/// <summary>
		/// The index moves forward before NoMoreTasks is checked, so completing the final quest
		/// logs the tutorial-complete events. The per-quest analytics event is logged after that.
		/// Nothing checks that q is the current quest; its queue's index goes up by one regardless.
		/// </summary>
		public void CompleteTask(FTUEQuest q)
		{		
			markQuestCompleteLocally(q);
			
			if(NoMoreTasks())
			{
				KingdomsAnalytics.behaviour.logMajorEvent("TUTORIAL_EXTENDED_COMPLETE");
				KingdomsAnalytics.behaviour.logEvent("extendedFTUE", "completeQuest", "TUTORIAL_EXTENDED_COMPLETE");				
			}
			KingdomsAnalytics.behaviour.logEvent("extendedFTUE", "completeQuest", q.getAnalyticsID());				
		}

		#endregion // private helpers

		#region New Quest Methods

		/// <summary>
		/// The quest instances created in the constructor; the hook methods below set UsedFeature
		/// on them whether or not they are currently the open quest.
		/// </summary>
		FTUEQuest_UseGameFeature scoutQuest;
		FTUEQuest_UseGameFeature banquetQuest;
		FTUEQuest_UseGameFeature sellToMarketQuest;

		/// <summary>
		/// Only scouting a target whose special type counts as a resource stash sets the flag;
		/// scouting any other target leaves it unchanged.
		/// </summary>
		public void OnScoutsSent(int targetVillageID)
		{
			int targetType = GameEngine.Instance.World.getSpecial(targetVillageID);
			
			if(SpecialVillageTypes.IS_RESOURCE_STASH(targetType))
			{
				scoutQuest.UsedFeature = true;
			}
		}
		
		public void OnHeldBanquet()
		{
			banquetQuest.UsedFeature = true;
		}
		
		public void OnSoldToMarket()
		{
			sellToMarketQuest.UsedFeature = true;
		}
		
		#endregion
	}

}
