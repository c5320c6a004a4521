/*
 * Shows the player's quests in a touch side menu: the current quest first, then each available
 * quest with its objective, progress and rewards. downloadQuestInfo asks the server for quest
 * status and marks the download as in progress. GetQuestStatusCallback clears that mark, stores
 * the tutorial info in the world on success and rebuilds the menu. populateMenu can also be called
 * directly and reads quest state from GameEngine.Instance.World each time. While a quest is
 * active, the other quests are dimmed and tapping them shows an alert instead of the quest popup.
 */
namespace KingdomsUnity.Interface.TouchUIComponents
{
	using Kingdoms;
	using static Kingdoms.CustomSelfDrawPanel;
	using AssetLoading;
	using CommonTypes;
	using System.Drawing;
	using TouchUIComponents.VerticalMenus.AttacksList;
	using TouchUIComponents.VerticalMenus;
	using KingdomsUnity.Interface.Screens.ScreenStates.General;
	using System.Collections.Generic;
	using UnityEngine;

	class QuestListMenu : TouchSideMenu
	{
		bool[] completedActiveQuests;
		public bool downloadingQuestInfo;
		public bool downloadedQuestInfo;

		public QuestListMenu()
		{
			
		}

		public void downloadQuestInfo()
		{
			downloadedQuestInfo = false;
			downloadingQuestInfo = true;
			completedActiveQuests = null;

			RemoteServices.Instance.set_GetQuestStatus_UserCallBack(
					new RemoteServices.GetQuestStatus_UserCallBack(GetQuestStatusCallback));
			RemoteServices.Instance.GetQuestStatus();
		}

		void GetQuestStatusCallback(GetQuestStatus_ReturnType returnData)
		{
			// Both flags flip whether or not the request succeeded; a failed response leaves the
			// menu as it was.
			downloadedQuestInfo = true;
			downloadingQuestInfo = false;

			UniversalDebugLog.Log("got quest response");

			if (returnData.Success)
			{
				GameEngine.Instance.World.setTutorialInfo(returnData.m_tutorialInfo);
				completedActiveQuests = returnData.m_preCompletedQuests;
				populateMenu(true);
			}
		}

		int currentQuestID;

		public void populateMenu(bool revealEffect)
		{
			ClearContent();

			SetTitle(SK.Text("GENERIC_Quests", "Quests"));
			List<SideMenuItem> itemList = new List<SideMenuItem>();

			NewQuestsData newQuestData = GameEngine.Instance.World.getNewQuestData();

			//wait until the quest data is initialized
			if (newQuestData == null)
			{
				// The menu keeps only its title when no quest data has arrived yet.
				return;
			}

			currentQuestID = newQuestData.questID;

			NewQuests.NewQuestDefinition currentQuestDef = NewQuests.getNewQuestDef(currentQuestID);
			QuestListItem questElement;
			if (currentQuestDef != null)
			{
				// The current quest gets its own top row whenever it has a definition, whether or
				// not it also appears in availableQuests.
				questElement = addQuestItem(currentQuestDef, openQuestPopup);
				questElement.Data = currentQuestID;
				questElement.ActiveQuest = true;
				questElement.SetProgress(QuestsHelper.GetObjectiveString(currentQuestDef), QuestsHelper.GetProgress(newQuestData), QuestsHelper.GetTarget(currentQuestID));
				questElement.addRewards(QuestsHelper.GetRewards(currentQuestDef), currentQuestDef.reward_charges);
			}

			int[] availableQuests = newQuestData.availableQuests;
			if (availableQuests == null)
			{
				availableQuests = new int[0];
			}

			//show all available quests
			for (int i = 0; i < availableQuests.Length; ++i)
			{
				int questID = availableQuests[i];
				// Quest ID 1 is never listed among the available quests.
				if (questID == 1)
				{
					continue;
				}

				NewQuests.NewQuestDefinition def = NewQuests.getNewQuestDef(questID);
				if (def == null)
				{
					continue;
				}

				// Any active quest with an ID above 0 locks the others. With currentQuestID 12,
				// every available row, including a row for quest 12 itself, gets alpha 0.6 and the
				// in-progress alert; with 0, each row opens the quest popup.
				if (currentQuestID > 0)
				{
					questElement = addQuestItem(def, questInProgressMessage);
					questElement.Alpha = 0.6f;
				}
				else
				{
					questElement = addQuestItem(def, openQuestPopup);
				}

				questElement.Data = questID;

				if (currentQuestID == questID)
				{
					questElement.ActiveQuest = true;
					// A target of 0 switches to the form of SetProgress that takes a completion
					// flag instead of a count.
					if (QuestsHelper.GetTarget(questID) == 0) {
						questElement.SetProgress(QuestsHelper.GetObjectiveString(def), QuestsHelper.isQuestComplete(newQuestData));
					} else {
						questElement.SetProgress(QuestsHelper.GetObjectiveString(def), QuestsHelper.GetProgress(newQuestData), QuestsHelper.GetTarget(questID));
					}
				}
                else
                {
                    // Quests other than the current one always show zero progress against their
                    // target.
                    questElement.SetProgress(QuestsHelper.GetObjectiveString(def), 0, QuestsHelper.GetTarget(questID));
                }
                    


                questElement.addRewards(QuestsHelper.GetRewards(def), def.reward_charges);
				itemList.Add(questElement);
			}
		}

		void questInProgressMessage()
		{
			//display error message
			InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(ErrorCodes.ErrorCode.QUEST_IN_PROGRESS));
		}

		protected QuestListItem addQuestItem(NewQuests.NewQuestDefinition def, CSDControl.CSD_ClickDelegate callback)
		{
			var element = new QuestListItem(def);
			// Each quest row spans the menu width at the minimum touch button height.
			element.Size = new Size(Width, InterfaceMgr.minButtonSize.Height);
			element.setClickDelegate(callback);

			addItem(element);

			return element;
		}

		private void openQuestPopup()
		{
			// Data on the tapped row holds the quest ID set when the row was added.
			var control = CustomSelfDrawPanel.StaticClickedControl;
			if (control != null)
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_QuestPopup(control.Data));
		}
	}
}
