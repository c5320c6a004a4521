using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.GameWorld.TouchFTUE;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.TouchUIComponents
{
	/// <summary>
	/// The advisors' tasks: a tile for each advisor (build, research, perform) that still has one,
	/// showing the task and whether it is done. A done task's reward is collected from its tile.
	/// </summary>
	class AdvisorMenu : HorizontalTileMenu
	{
		private List<MenuTile> tiles = new List<MenuTile>();

		public void PopulateMenu(bool revealEffect)
		{
			clearTopRow();
			MenuContent.clearControls();
			tiles.Clear();

			foreach (KeyValuePair<FTUEAdvisorManager.Advisor, FTUEQuest> task in GameEngine.Instance.FTUEAdvisors.GetOpenTasks())
			{
				MenuTile tile = new MenuTile();
				tile.tileName.Text = getAdvisorName(task.Key);
				tile.addInfo(task.Value.getTitle());
				bool done = task.Value.isComplete();
				tile.addTickBox(SK.Text("QUESTS_Complete", "Complete"), done, true);
				if (done)
				{
					CSDButton collect = tile.addGenericButton(SK.Text("QUESTS_Collect", "Collect"), collectReward);
					collect.dataObject = task.Value;
				}
				tiles.Add(tile);
			}

			layoutTiles(tiles);
			if (revealEffect)
			{
				revealTiles(tiles);
			}
		}

		private string getAdvisorName(FTUEAdvisorManager.Advisor advisor)
		{
			switch (advisor)
			{
				case FTUEAdvisorManager.Advisor.BUILD:
					return SK.Text("TOUCH_Z_BuildAdvisor", "Build Advisor");
				case FTUEAdvisorManager.Advisor.RESEARCH:
					return SK.Text("TOUCH_Z_ResearchAdvisor", "Research Advisor");
				default:
					return SK.Text("TOUCH_Z_PerformAdvisor", "Perform Advisor");
			}
		}

		/// <summary>
		/// The task counts as done here; the server gives its reward, then the advisors come back.
		/// </summary>
		private void collectReward()
		{
			FTUEQuest quest = (FTUEQuest)CustomSelfDrawPanel.StaticClickedControl.dataObject;
			GameEngine.Instance.FTUEAdvisors.CompleteTask(quest);
			ScreenState_GetQuestReward reward = new ScreenState_GetQuestReward(InterfaceMgr.Instance.GetTouchInterface().currentState, quest.getRewardID());
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(reward);
		}
	}
}
