/*
 * Shows one new-style quest as a popup with its title, a progress bar and its reward icons, and
 * handles beginning, abandoning and completing it through RemoteServices callbacks. When a quest's
 * rewards include wood, stone or fish, completing it first checks the target village's stockpile
 * caps. The check uses the locally loaded village or, if none is loaded, resource levels fetched
 * from the server one at a time, and it warns when a reward would overflow. The target village
 * starts as the selected one; pickVillage opens a nested village list with this state as
 * requester, and ReceiveInt stores the village ID it is given. A successful completion applies the
 * returned rewards to local state and chains one reward screen per resource before leaving.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_QuestPopup : ScreenState_IntRequester
    {
        /// <summary>
        /// The quest to show; a value of zero or below makes EnterState show an error and close.
        /// </summary>
        private int questID;
        /// <summary>
        /// The village that village-type rewards go to; it starts as the selected village and is
        /// replaced by ReceiveInt.
        /// </summary>
        private int villageID;
        /// <summary>
        /// Reward amounts per resource, set in showQuestPopup and reused by the capacity checks and
        /// the reward screens.
        /// </summary>
        private Dictionary<GameResource, double> rewards;
        /// <summary>
        /// Resource levels fetched from the server when the village is not loaded locally; it is
        /// recreated empty on each such completion attempt.
        /// </summary>
        private Dictionary<GameResource, double> loadedResources;
        /// <summary>
        /// The resource that the pending GetResourceLevel request is for. It stays valid because
        /// only one request is outstanding at a time.
        /// </summary>
        private GameResource callbackResource;

        private KingdomsUnity.Interface.TouchUIComponents.TouchPopup popup;
        private NewQuests.NewQuestDefinition definition;
        /// <summary>
        /// True when any reward is wood, stone or fish, which turns on the village chooser and the
        /// stockpile check.
        /// </summary>
        private bool villageRewards = false;

        public ScreenState_QuestPopup(int QuestID)
            : base()
        {
            questID = QuestID;
            villageID = InterfaceMgr.Instance.OwnSelectedVillage;
        }

        /// <summary>
        /// The counts match once every reward has a fetched level, because only keys taken from
        /// rewards are ever added. For example, this reads 2 of 2 after wood and stone have both
        /// been loaded.
        /// </summary>
        private bool hasAllResourcesLoaded
        {
            get { return rewards.Count == loadedResources.Count; }
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            ignoreDXInput = true;
            CommonTypes.NewQuestsData questsData = GameEngine.Instance.World.getNewQuestData();
            // Without quest data or a positive ID there is nothing to show, so an error alert is
            // raised and the menu is closed.
            if(questsData != null && questID > 0)
            {
                definition = NewQuests.getNewQuestDef(questID);
                showQuestPopup(definition, questsData);
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error", "Error"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
        }

        /// <summary>
        /// Stores the int it receives as the reward village; onComplete and the capacity checks
        /// read it from here.
        /// </summary>
        public override void ReceiveInt(int villageID)
        {
            this.villageID = villageID;
        }

        private void showQuestPopup(NewQuests.NewQuestDefinition definition, CommonTypes.NewQuestsData questData)
        {
            CSDControl main = new CSDControl();

            // The popup serves both the active quest and a quest that could be begun; only the
            // active one can be completed or abandoned.
            bool isCurrentQuest = questData.questID == questID;
            bool isComplete = QuestsHelper.isQuestComplete(questData);

            rewards = QuestsHelper.GetRewards(definition);

            // The title.
            CSDLabel title = CSDLabel.ButtonText();
            title.Alignment = CSD_Text_Alignment.TOP_LEFT;
            title.Width = InterfaceMgr.minButtonSize.Width * 7;
            // The height starts at three button rows and is then cut to the measured text height.
            // main is made one button wider than the title.
            title.Height = InterfaceMgr.minButtonSize.Height * 3;
            title.Text = SK.NoStoreText("Z_QUESTS_" + definition.tagString);
            title.Height = title.TextSize.Height;
            main.addControl(title);
            main.Size = new Size(title.Width + InterfaceMgr.minButtonSize.Width, title.Height);

            // The progress bar.
            CSDFillBar progress = new CSDFillBar();
            progress.Size = new Size(main.Width, InterfaceMgr.IconSize.Height);
            main.addControl(progress);
            // The bar is centred below the title, offset by padding, and main.Height then grows to
            // the bar's bottom.
            progress.centerHorizontally(main.Height + InterfaceMgr.padding);
            main.Height = progress.Rectangle.Bottom;
            // This first setValues is overwritten by one of the two branches below.
            progress.setValues(Math.Max(0, QuestsHelper.GetProgress(questData)), QuestsHelper.GetTarget(questID));
            CSDLabel progressString = CSDLabel.LabelText();
            progressString.Color = AssetLoading.AssetLoader.styleManager.LightTextColor();
            progressString.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            progressString.Size = progress.Size;
            progress.addControl(progressString);
            // Special cases where there is no actual target progress-bar value number to show
            if (QuestsHelper.GetTarget(questID) == 0)
            {
                progressString.Text = QuestsHelper.GetObjectiveString(definition);
                // With no numeric target the bar only shows done or not done: 1 of 1 when the
                // quest is complete, otherwise 0 of 1.
                progress.setValues(QuestsHelper.isQuestComplete(questData) ? 1 : 0, 1);
            }
            else
            {
                // For example, progress 3 with target 10 shows "objective: 3/10" and fills the bar
                // to 3 of 10. Negative progress is clamped to 0 for the bar but printed as it is.
                progressString.Text = QuestsHelper.GetObjectiveString(definition) + ": " + QuestsHelper.GetProgress(questData) + "/" + QuestsHelper.GetTarget(questID);
                progress.setValues(Math.Max(0, QuestsHelper.GetProgress(questData)), QuestsHelper.GetTarget(questID));
            }

            // The rewards.
            villageRewards = false;
            CSDImage rewardsImage = new CSDImage();
            foreach (var pair in rewards)
            {
                TouchResourceCircle reward = new TouchResourceCircle(pair.Key);
                reward.ShowCustom(VillageMap.createShortQuantityString(pair.Value));
                // Icons are laid out left to right: each starts at the row's current width, which
                // then moves to the icon's right edge plus padding.
                reward.X = rewardsImage.Width;
                rewardsImage.addControl(reward);
                rewardsImage.Width = reward.Rectangle.Right + InterfaceMgr.padding;
                rewardsImage.Height = reward.Rectangle.Bottom;

                // Any wood, stone or fish reward sets villageRewards, which enables the chooser
                // and the stockpile check in onComplete.
                if (pair.Key == GameResource.WOOD || pair.Key == GameResource.STONE || pair.Key == GameResource.FISH)
                {
                    villageRewards = true;
                }
            }
            // add chooser of village for these rewards
            // only show if this is the current quest and it is complete
            if (villageRewards && isCurrentQuest && isComplete)
            {
                CSDButton chooser = new CSDButton();
                chooser.SetAsWideResourceCircle((int)(InterfaceMgr.minButtonSize.Width * 3.5), GFXLibrary.TouchMapTarget);
                // The label names the village that is chosen at the moment the popup is built.
                chooser.Text.Text = SK.Text("TOUCH_X_SendRewardTo", "Send reward to") + ":" + Environment.NewLine + GameEngine.Instance.World.getVillageName(villageID);
                chooser.X = rewardsImage.Width;
                chooser.setClickDelegate(pickVillage);
                rewardsImage.addControl(chooser);
                rewardsImage.Width = chooser.Rectangle.Right;
            }
            main.addControl(rewardsImage);
            // The popup is as wide as the wider of the title block and the reward row, and the
            // reward row is centred below the progress bar.
            main.Width = Math.Max(main.Width, rewardsImage.Width);
            rewardsImage.centerHorizontally(main.Height);
            main.Height = rewardsImage.Rectangle.Bottom;

            // We have built our layout.
            popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(main, true);
            // The close button is hidden, so the popup is left through its own buttons.
            popup.hideCloseButton();
            if (isCurrentQuest)
            {
                // Complete is enabled only once the quest's objective is met; Abandon is always
                // offered for the active quest.
                CSDButton abandonButton = popup.AddButton(onComplete, SK.Text("QUESTS_Complete", "Complete"));
                abandonButton.Enabled = isComplete;
                popup.AddButtonAlt(onAbandon, SK.Text("TOUCH_X_AbandonQuest", "Abandon"));
            }
            else
            {
                CSDButton beginButton = popup.AddButton(startQuest, SK.Text("QUESTS_Begin", "Begin"));
                // The quest ID travels on the button's Data and is read back in startQuest from
                // the clicked control.
                beginButton.Data = questID;
            }
        }
        /// <summary>
        /// Warns that the reward would overflow the village's storage. Yes completes the quest
        /// anyway with the same village, and Cancel closes the menu without completing it.
        /// </summary>
        private void showFullStockpilePopup()
        {
            CSDControl main = new CSDControl();
            // The popup has a fixed base size of 325 by 200, scaled by UIScale; the body fills the
            // space under the title.
            main.Size = new Size(325 * InterfaceMgr.UIScale, 200 * InterfaceMgr.UIScale);

            // The title.
            CSDLabel title = CSDLabel.HeaderText();
            title.Text = SK.Text("Quest_Reward_Insufficient_Space_header", "Insufficient Space");
            title.Size = new Size(main.Width, title.TextSize.Height);
            main.addControl(title);

            CSDLabel body = CSDLabel.LabelText();
            body.Alignment = CSD_Text_Alignment.CENTER_LEFT;
            body.Text = SK.Text("Quest_Reward_Insufficient_Space", "You do not have enough room to store all of the reward at this village. Are you sure you want to send the reward to this village?");
            body.Size = new Size(main.Width, main.Height - title.Height - InterfaceMgr.padding);
            body.Position = new Point(0, title.Rectangle.Bottom + InterfaceMgr.padding);
            main.addControl(body);

            popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(main, true);
            popup.hideCloseButton();
            popup.AddButtonAlt(delegate()
            {
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }, SK.Text("GENERIC_Cancel", "Cancel"));
            popup.AddButton(delegate()
            {
                doCompleteQuest(questID, villageID, false);
            }, SK.Text("GENERIC_Yes", "Yes"));
        }

        /// <summary>
        /// Opens the player's village list as a nested state, passing this state as the requester
        /// for the chosen village ID.
        /// </summary>
        private void pickVillage()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_VillageList(RemoteServices.Instance.UserID, this));
        }

        private void onAbandon()
        {
            // The callback is registered before the request is sent, so the reply reaches
            // abandonQuestCallback.
            RemoteServices.Instance.set_CompleteAbandonNewQuest_UserCallBack(abandonQuestCallback);
            RemoteServices.Instance.AbandonNewQuest(-1);
        }

        /// <summary>
        /// Quests without wood, stone or fish rewards complete straight away; otherwise the
        /// stockpile check decides between completing and showing the warning popup.
        /// </summary>
        private void onComplete()
        {
            if (villageRewards)
            {
                VillageMap village = GameEngine.Instance.getVillage(villageID);
                // Do we have an uptodate loaded version of this village
                if (village == null)
                {
                    // Levels are fetched from the server instead; the results arrive in
                    // getResourceCallback, which finishes this check.
                    loadedResources = new Dictionary<GameResource, double>();
                    getVillageResources(villageID);
                    return;
                }
                // The flag is set when some reward would exceed its cap, which leads to the
                // warning popup instead of completion. For example, a level of 900 plus a reward
                // of 200 gives 1100, which is above a cap of 1000.
                bool spaceAvailable = false;
                foreach (var pair in rewards)
                {
                    int buildingType = TradeMenuHelper.GetBuildingFromResource(pair.Key);
                    double currentLevel = village.getResourceLevel(buildingType);
                    double projectedLevel = currentLevel + pair.Value;
                    // The cap is the research-based limit for that building type scaled by the
                    // card multiplier; for example, 1000 with a 1.5 multiplier gives 1500.
                    double maxCapacity = GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, buildingType, false);
                    maxCapacity *= CommonTypes.CardTypes.getResourceCapMultiplier(buildingType, GameEngine.Instance.cardsManager.UserCardData);

                    if (projectedLevel > maxCapacity)
                    {
                        spaceAvailable = true;
                        break;
                    }
                }
                if (spaceAvailable)
                {
                    showFullStockpilePopup();
                }
                else
                {
                    doCompleteQuest(questID, villageID, false);
                }
            }
            else
            {
                doCompleteQuest(questID, villageID, false);
            }
        }
        /// <summary>
        /// Requests the level of the first reward not yet in loadedResources and then stops, so
        /// requests go out one at a time. With wood and stone rewards, wood is fetched first and
        /// stone only after wood's reply arrives.
        /// </summary>
        public void getVillageResources(int villageID)
        {
            foreach (var pair in rewards)
            {
                if (!loadedResources.ContainsKey(pair.Key))
                {
                    // Load this one
                    int buildingType = TradeMenuHelper.GetBuildingFromResource(pair.Key);
                    // Remembered so the callback knows which reward the reply belongs to.
                    callbackResource = pair.Key;
                    getResource(villageID, buildingType);
                    break;
                }
            }
        }
        private void getResource(int villageID, int m_buildingType)
        {
            // The callback is registered before the request so the reply comes back to
            // getResourceCallback.
            RemoteServices.Instance.set_GetResourceLevel_UserCallBack(getResourceCallback);
            RemoteServices.Instance.GetResourceLevel(villageID, m_buildingType);
        }
        /// <summary>
        /// Records the returned uncapped level for the pending resource. It then either runs the
        /// same capacity check as onComplete on the fetched levels, or requests the next missing
        /// resource.
        /// </summary>
        private void getResourceCallback(CommonTypes.GetResourceLevel_ReturnType returnData)
        {
            loadedResources.Add(callbackResource, returnData.uncappedLevel);
            if (hasAllResourcesLoaded)
            {
                bool spaceAvailable = false;
                foreach (var pair in rewards)
                {
                    int buildingType = TradeMenuHelper.GetBuildingFromResource(pair.Key);
                    // The fetched server level takes the place of the local village's resource
                    // level used in onComplete.
                    double currentLevel = loadedResources[pair.Key];
                    double projectedLevel = currentLevel + pair.Value;
                    double maxCapacity = GameEngine.Instance.World.UserResearchData.getResourceCap(GameEngine.Instance.LocalWorldData, buildingType, false);
                    maxCapacity *= CommonTypes.CardTypes.getResourceCapMultiplier(buildingType, GameEngine.Instance.cardsManager.UserCardData);

                    if (projectedLevel > maxCapacity)
                    {
                        spaceAvailable = true;
                        break;
                    }
                }
                if (spaceAvailable)
                {
                    showFullStockpilePopup();
                }
                else
                {
                    doCompleteQuest(questID, villageID, false);
                }
            }
            else
            {
                // Load next one
                getVillageResources(villageID);
            }
        }

        /// <summary>
        /// The Quest Complete alert is shown when the request is sent, before the server replies.
        /// Every call in this class passes false for glory.
        /// </summary>
        private void doCompleteQuest(int questID, int villageID, bool glory)
        {
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_QuestComplete", "Quest Complete!"));
            RemoteServices.Instance.set_CompleteAbandonNewQuest_UserCallBack(completeQuestCallback);
            RemoteServices.Instance.CompleteNewQuest(questID, glory, villageID);
        }

        /// <summary>
        /// Stores any quest data returned, whether or not the call succeeded, and closes the menu
        /// with a confirmation only on success.
        /// </summary>
        private void abandonQuestCallback(CommonTypes.CompleteAbandonNewQuest_ReturnType returnData)
        {
            if (returnData.m_newQuestsData != null)
            {
                GameEngine.Instance.World.setNewQuestData(returnData.m_newQuestsData);
            }
            if (returnData.Success)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_QuestAbandoned", "Quest abandoned"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }

        /// <summary>
        /// On success, copies each kind of reward the server reports into local state and then
        /// chains the reward screens.
        /// </summary>
        private void completeQuestCallback(CommonTypes.CompleteAbandonNewQuest_ReturnType returnData)
        {
            if (returnData.Success)
            {
                if (returnData.goldGiven)
                {
                    GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
                }
                if (returnData.honourGiven)
                {
                    GameEngine.Instance.World.setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
                }
                if (returnData.fpGiven)
                {
                    GameEngine.Instance.World.setFaithPointsData(returnData.currentFaithPointsLevel, returnData.currentFaithPointsRate);
                }
                if (returnData.premiumCardsGiven)
                {
                    // Adds the granted premium token locally under the ID returned by the server,
                    // with a reward of 1 and the fixed type value shown.
                    CommonTypes.CardTypes.PremiumToken newToken = new CommonTypes.CardTypes.PremiumToken();
                    newToken.Reward = 1;
                    newToken.UserPremiumTokenID = returnData.premiumCardID;
                    newToken.WorldID = RemoteServices.Instance.ProfileWorldID;
                    newToken.Type = 0x00001011;
                    GameEngine.Instance.premiumTokenManager.ProfilePremiumTokens.Add(returnData.premiumCardID, newToken);
                }
                if (returnData.cardPacksGiven > 0)
                {
                    // Card packs are credited to pack type 1. An existing entry has its count
                    // raised (2 held plus 3 given makes 5); otherwise a new entry is created with
                    // the given count.
                    int packType = 1;
                    if (GameEngine.Instance.cardPackManager.ProfileUserCardPacks.ContainsKey(packType))
                    {
                        CommonTypes.CardTypes.UserCardPack userPack = GameEngine.Instance.cardPackManager.ProfileUserCardPacks[packType];
                        userPack.Count += returnData.cardPacksGiven;
                    }
                    else
                    {
                        CommonTypes.CardTypes.UserCardPack userPack = new CommonTypes.CardTypes.UserCardPack();
                        userPack.OfferID = packType;
                        userPack.Count = returnData.cardPacksGiven;
                        GameEngine.Instance.cardPackManager.ProfileUserCardPacks[packType] = userPack;
                    }
                }
                if (returnData.gloryGiven)
                {
                    GameEngine.Instance.World.clearGloryHistory();
                }
                // A non-negative ID names a village whose local copy is flushed.
                if (returnData.villageUpdated >= 0)
                {
                    GameEngine.Instance.flushVillage(returnData.villageUpdated);
                }
                if (returnData.ticketsGiven > 0)
                {
                    GameEngine.Instance.World.addTickets(-1, returnData.ticketsGiven);
                }

                // Builds a chain of reward screens in which each new GotResourceReward state is
                // given the one built before it. With wood then stone, the result is
                // Stone(Wood(previous)), so the chain ends at the previous state.
                ScreenState next = GetPreviousState();
                foreach (var pair in rewards)
                {
                    next = new ScreenState_GotResourceReward(next, pair.Key, pair.Value);
                }
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(next);
            }
            else if (returnData.m_errorCode == CommonTypes.ErrorCodes.GeneralError)
            {
                // Only the general error code gets a message box; other failures fall through with
                // no message.
                MyMessageBoxPopUp error = new MyMessageBoxPopUp();
                error.init(SK.Text("QUESTS_failed_reward_body", "We have been unable to give the correct reward for this quest, please wait a few minutes and try again. If this doesn't work, please contact support."), SK.Text("QUESTS_failed_reward", "Quest Reward Error"),
                    MyMessageBoxPopUp.MYMSG_NUMBUTTONS.MYMSG_OK, null, true, 0, 30);
            }

            // This runs for every outcome: any refreshed quest data is stored, and TapOutOfMenu is
            // called after the success or error handling.
            if (returnData.m_newQuestsData != null)
            {
                GameEngine.Instance.World.setNewQuestData(returnData.m_newQuestsData);
            }
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Reads the quest ID from the clicked button's Data, shadowing the field, and asks the
        /// server to start that quest.
        /// </summary>
        protected void startQuest()
        {
            int questID = Kingdoms.CustomSelfDrawPanel.StaticClickedControl.Data;
            RemoteServices.Instance.set_StartNewQuest_UserCallBack(startNewQuestCallback);
            RemoteServices.Instance.StartNewQuest(questID);
        }

        /// <summary>
        /// A failure raises an alert with the error text. The menu closes only when the reply
        /// carries quest data, which is then stored.
        /// </summary>
        private void startNewQuestCallback(CommonTypes.StartNewQuest_ReturnType returnData)
        {
            if (!returnData.Success)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_QuestSelectionError", "Quest selection failed") + " " + CommonTypes.ErrorCodes.getErrorString(returnData.m_errorCode));
            }
            if (returnData.m_newQuestsData != null)
            {
                GameEngine.Instance.World.setNewQuestData(returnData.m_newQuestsData);
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
        }
    }
}
