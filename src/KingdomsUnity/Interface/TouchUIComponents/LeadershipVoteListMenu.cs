/*
 * Side menu that lists every faction of a given house as a navigation item under the house-leader
 * vote title, highlighting the faction your own faction has voted for. Each rebuild clears content
 * and options first and remembers the house ID.
 */
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using Kingdoms;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class LeadershipVoteListMenu : TouchSideMenu
    {
        int m_HouseID;

        public LeadershipVoteListMenu()
        {

        }

        public void populateMenu(int houseID)
        {
            m_HouseID = houseID;
            ClearContent();
            ClearOptions();
            SetTitle(CommonTypes.SK.Text("TOUCH_Leadership_Vote", "Vote for House Leader"));

            CommonTypes.FactionData[] facs = GameEngine.Instance.World.getHouseFactions(m_HouseID);
            CommonTypes.FactionData currentLeader = GameEngine.Instance.World.getFactionLeadingHouse(m_HouseID);
            CommonTypes.FactionData yourFaction = GameEngine.Instance.World.YourFaction;
            CommonTypes.HouseVoteData voteData = GameEngine.Instance.World.HouseVoteInfo;

            foreach (CommonTypes.FactionData fac in facs)
            {
                SideNavItem item = this.addNavItem(GFXLibrary.TouchDiplomacy, fac.factionName, vote);
                // Highlights the entry whose faction ID matches your faction's stored leader vote;
                // with no match nothing is highlighted.
                if (fac.factionID == yourFaction.houseLeaderVote)
                    item.IsHighlighted = true;
            }
        }

        private void vote()
        {
            if (GameEngine.Instance.World.getYourFactionRank() != 1)
                return;
        }
    }
}
