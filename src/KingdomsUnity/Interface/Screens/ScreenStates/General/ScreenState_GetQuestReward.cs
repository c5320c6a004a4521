/*
 * Claims a mobile tutorial quest reward, then shows one reward screen for each reward received
 * before going on to a given next state. EnterState registers a tutorial callback and requests the
 * reward, and ignores DX input while it waits. ExitState restores input and clears the callback.
 * The callback builds a chain of reward screens, each given the previously built state as the
 * place to go when it is done, and changes to the head of that chain. On a null reply or a failure
 * it goes straight to the next state.
 */
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    internal class ScreenState_GetQuestReward : ScreenState
    {
        /// <summary>
        /// The state reached after the last reward screen is closed.
        /// </summary>
        private ScreenState m_nextState;
        private int m_rewardID;

        public ScreenState_GetQuestReward(ScreenState nextState, int rewardID)
        {
            m_nextState = nextState;
            m_rewardID = rewardID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ClaimQuestReward();
            ignoreDXInput = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            TutorialManager.UIStageCallback = null;
        }

        private void ClaimQuestReward()
        {
            UniversalDebugLog.Log("ClaimQuestReward" + m_rewardID);
            // The callback is set before the request so the reply is handled here; ExitState
            // clears it again.
            TutorialManager.UIStageCallback = CompleteQuestCallback;
            TutorialManager.GiveMobileReward(m_rewardID);
        }

        /// <summary>
        /// With exactly one owned village, the reward is added to that village's local map;
        /// otherwise the village cache is flushed and, in village view, the current village is
        /// downloaded again.
        /// </summary>
        private void applyResourceReward(CommonTypes.Quests.QuestReward reward)
        {
            var villageIDs = GameEngine.Instance.World.getUserVillageIDList();

            if (villageIDs.Count != 1)
            {
                GameEngine.Instance.flushVillages();
                if (GameEngine.Instance.GameDisplayMode == GameEngine.GameDisplays.DISPLAY_VILLAGE)
                {
                    GameEngine.Instance.downloadCurrentVillage();
                }
            }
            else if (villageIDs.Count == 1)
            {
                VillageMap village = GameEngine.Instance.getVillage(villageIDs[0]);
                if (village != null)
                {
                    village.addResources(reward.data, reward.amount);
                }
            }
        }

        private void CompleteQuestCallback(MobileTutorial_ReturnType returnData)
        {
            // A null reply shows no reward screens.
            if (returnData == null)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(m_nextState);
                return;
            }

            UniversalDebugLog.Log("ClaimQuestReward callback " + returnData.Success);
            // Each new screen wraps the previous one, so the last reward is shown first: rewards A
            // then B show B, then A, then m_nextState.
            ScreenState iterState = m_nextState;

            if (returnData.Success)
            {
                // The given reward types are looked up against the tutorial's mobile reward table.
                var rewards = Quests.getQuestRewards(returnData.rewardTypeGiven, TutorialManager.mobileTutorialRewards);
                UniversalDebugLog.Log(rewards.Count + " rewards received");
                foreach (var reward in rewards)
                {
                    iterState = getRewardScreenState(reward, iterState);
                }
            }
            else
            {
                UniversalDebugLog.Log("Claim quest reward failed");
            }

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(iterState);
        }

        private ScreenState getRewardScreenState(CommonTypes.Quests.QuestReward reward, ScreenState onCompleteState)
        {
            switch (reward.type)
            {
                case QuestTypes.Reward.BuildingResource:
                    {
                        // For this reward type, data holds a building type, which is mapped to the
                        // resource that building produces.
                        GameResource resource = VillageMap.getResourceProducedByBuildingType(reward.data);
                        return new ScreenState_GotResourceReward(onCompleteState, resource, reward.amount);
                    }
                case QuestTypes.Reward.CardPoints:
                    {
                        return new ScreenState_GotResourceReward(onCompleteState, GameResource.CARDPOINTS, reward.amount);
                    }
                case QuestTypes.Reward.Honour:
                    {
                        return new ScreenState_GotResourceReward(onCompleteState, GameResource.HONOUR, reward.amount);
                    }
                case QuestTypes.Reward.Gold:
                    {
                        return new ScreenState_GotResourceReward(onCompleteState, GameResource.GOLD, reward.amount);
                    }
                case QuestTypes.Reward.ResearchPoints:
                    {
                        return new ScreenState_GotResourceReward(onCompleteState, GameResource.RESEARCH_POINTS, reward.amount);
                    }
                case QuestTypes.Reward.Cards:
                    {
                        // A card reward with this data value adds no screen to the chain.
                        if (reward.data == 4113)
                        {
                            return onCompleteState;
                        }
                        // These two data values are shown as a premium token of that type instead
                        // of a card.
                        if (reward.data == 4114 || reward.data == 4112)
                        {
                            CommonTypes.CardTypes.PremiumToken token = new CommonTypes.CardTypes.PremiumToken();
                            token.Type = reward.data;
                            return new ScreenState_GotTokenItem(onCompleteState, token);
                        }
                        else
                        {
                            // Any other value is looked up as a card definition and shown as a
                            // single card.
                            var card = UICard.createCard(CardTypes.getCardDefinition(reward.data), 1);
                            return new ScreenState_GotCardReward(onCompleteState, card, false );
                        }
                    }
                case QuestTypes.Reward.Card:
                    {
                        // A Card reward leaves the switch and falls through to the return below.
                        break;
                    }
                case QuestTypes.Reward.FaithPoints:
                    {
                        return new ScreenState_GotResourceReward(onCompleteState, GameResource.FAITHPOINTS, reward.amount);
                    }
            }
            // A reward type not handled here shows no screen, and the chain continues unchanged.
            return onCompleteState;
        }
    }
}
