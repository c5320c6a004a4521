/*
 * Serializable snapshot of quest and tutorial progress; stages start at NO_QUEST, and the quest
 * arrays stay null until set.
 */
using System;

namespace CommonTypes
{
    [Serializable]
    public class QuestsAndTutorialInfo
    {
        public int[] questsActive;
        public int[] questsCompleted;
        public bool tutorialActive;
        public bool tutorialCompleted;
        public int tutorialStage = Quests.NO_QUEST;
        public int resumeStage = Quests.NO_QUEST;
    }
}
