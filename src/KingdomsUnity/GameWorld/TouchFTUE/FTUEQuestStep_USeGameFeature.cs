/*
 * A tutorial quest step with fixed English text whose isComplete always returns false, so it never
 * completes.
 */
using CommonTypes;

using UnityEngine;

using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
    class FTUEQuestStep_UseGameFeature : IFTUEQuestStep
    {
        public string getText()
        {
            return "Try out feature X";
        }

        public bool isComplete()
        {
            return false;
        }
    }

}
