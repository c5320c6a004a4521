/*
 * A tutorial quest step that is done once the given research is unlocked for the user. Its text
 * reads like "Research <name> (Level n)", built from localized strings with English fallbacks.
 */
using System;

using CommonTypes;

using UnityEngine;

using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
    class FTUEQuestStep_CompleteResearch : IFTUEQuestStep
    {
        Research m_research;

        public FTUEQuestStep_CompleteResearch(Research research)
        {
            m_research = research;
        }

        public string getText()
        {
            String s = SK.Text("GENERIC_Research", "Research") + " ";
            s += ResearchData.getResearchName(m_research.type);
            s += " (" + SK.Text("GENERIC_TREASURE_CASTLE_LEVEL", "Level") + " " + m_research.level + ")";
            return s;
        }

        public bool isComplete()
        {
            // Checked against the live world data on each call, with nothing cached in the step.
            return GameEngine.Instance.World.UserResearchData.isUnlocked(m_research);
        }
    }

}
