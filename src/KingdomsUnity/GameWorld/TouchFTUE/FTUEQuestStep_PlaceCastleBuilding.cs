/*
 * A tutorial quest step that completes once the castle holds at least a required number of placed
 * elements of one building type.
 */
using CommonTypes;

using UnityEngine;

using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
    class FTUEQuestStep_PlaceCastleBuilding : IFTUEQuestStep
    {
        int m_building_type;
        int m_numRequired;

        public FTUEQuestStep_PlaceCastleBuilding(int building_type, int numRequired)
        {
            m_building_type = building_type;
            m_numRequired = numRequired;
        }

        public string getText()
        {
            return SK.Text("TOUCH_Y_PlaceInCastle", "Place in castle")+": "+VillageBuildingsData.getBuildingName(m_building_type);
        }

        public bool isComplete()
        {
            // The step is not complete while there is no castle or while the selected village is a
            // capital.
            if (GameEngine.Instance.Castle == null)
                return false;
            if (InterfaceMgr.Instance.isSelectedVillageACapital())
                return false;

            // Type 31 also counts 60, 61 and 62 toward the total. With one 31 and one 60 placed
            // and two required, the count is 2 and the step completes.
            if(m_building_type == 31)
                return GameEngine.Instance.Castle.countPlacedElements(new int[] {31, 60, 61, 62}) >= m_numRequired;
            else
                return GameEngine.Instance.Castle.countPlacedElements(new int[] { m_building_type }) >= m_numRequired;
        }
    }

}
