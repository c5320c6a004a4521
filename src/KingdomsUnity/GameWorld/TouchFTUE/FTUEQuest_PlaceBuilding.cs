/*
 * Defines first-time-user quests asking the player to place a given number of one village building
 * type. A quest holds an array of steps and reports complete once none of them reports incomplete.
 * The place-building quest derives its title, analytics id and a single placement step from one
 * building id and amount, and that step re-reads the current village on each check.
 */
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.GameWorld.TouchFTUE
{
    class FTUEQuestStep_PlaceBuilding : IFTUEQuestStep
    {
        int m_building_type = -1;
        int m_numRequired = 0;

        public FTUEQuestStep_PlaceBuilding(int building_type, int numRequired)
        {
            m_building_type = building_type;
            m_numRequired = numRequired;
        }

        #region IQuestStep implementation

        public string getText()
        {
            return SK.Text("TOUCH_Y_PlaceInVillage", "Place in village") + ": " + VillageBuildingsData.getBuildingName(m_building_type);
        }

        public bool isComplete()
        {
            var village = GameEngine.Instance.Village;
            // No loaded village, or a selected capital, counts as not done, so buildings in a
            // capital never satisfy the step.
            if (village == null || InterfaceMgr.Instance.isSelectedVillageACapital())
                return false;

            // With 3 required, two placed buildings return false and a third returns true; a
            // requirement of zero is met by any loaded non-capital village.
            return village.countBuildingType(m_building_type) >= m_numRequired;
        }

        #endregion
    }

    public abstract class FTUEQuest
    {
        protected IFTUEQuestStep[] steps = null;
        protected string title;
        protected string analyticsID;
        protected int rewardID = 0;
        
        protected FTUEQuest()
        {
        }

        public virtual bool isComplete()
        {
            // Returns at the first incomplete step; an empty array counts as complete.
            foreach (var step in steps)
            {
                if (!step.isComplete())
                    return false;
            }

            return true;
        }

        public IFTUEQuestStep[] getSteps()
        {
            return steps;
        }

        public string getTitle()
        {
            return title;
        }

        public string getAnalyticsID()
        {
            return analyticsID;
        }

        public int getRewardID()
        {
            return rewardID;
        }
    }

    class FTUEQuest_PlaceVillageBuilding : FTUEQuest
    {
        public FTUEQuest_PlaceVillageBuilding(int building_id, int amount, int reward_id)
        {
            this.rewardID = reward_id;

            title = SK.Text("TOUCH_Y_PlaceInVillage", "Place in village") + ": " +
                VillageBuildingsData.getBuildingName(building_id);

            // Amount 2 appends " (2)"; zero or less leaves the count off.
            if (amount > 0)
                title += " (" + amount + ")";

            // Building 5 with amount 2 gives "place_village_building_5x2".
            analyticsID = "place_village_building_" + building_id + "x" + amount;

            steps = new IFTUEQuestStep[1];
            // The quest amount becomes the step's required count.
            steps[0] = new FTUEQuestStep_PlaceBuilding(building_id, amount);
        }
    }
}
