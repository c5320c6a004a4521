/*
 * Builds a fixed table of leaderboard categories, each pairing an integer ID with an icon, while
 * the shown title and description are looked up from StatsPanel by that ID whenever they are read.
 * The table is a static array filled once, when the class is first used, so the GFXLibrary icon
 * fields are read at that moment.
 */
using AssetLoading;
using UnityEngine;

namespace Kingdoms {
    public class LeaderboardCategoryData {
        public int ID;
        public BaseImage Icon;

        public LeaderboardCategoryData(int id, BaseImage img) {
            this.ID = id;
            this.Icon = img;
        }

        /// <summary>
        /// Not cached: each read calls StatsPanel again, so the text follows whatever that method
        /// returns at the time.
        /// </summary>
        public string Title { get { return StatsPanel.getCategoryTitle(ID); } }
        public string Description { get { return StatsPanel.getCategoryDescription(ID); } }

        /// <summary>
        /// 25 entries: the six negative IDs, -1 down to -6, come first and use pushed icons, then 0
        /// to 18 ascending with normal icons. Array index does not equal ID (ID 0 sits at index 6),
        /// so finding a category by ID needs a search. Assigning a different image to a GFXLibrary
        /// field later does not change the Icon already stored here.
        /// </summary>
        public static LeaderboardCategoryData[] CategoryList = new LeaderboardCategoryData[]{
                        new LeaderboardCategoryData(-1, GFXLibrary.catagory_icons_points_pushed),
                        new LeaderboardCategoryData(-2, GFXLibrary.catagory_icons_factions_pushed),
                        new LeaderboardCategoryData(-3, GFXLibrary.catagory_icons_houses_pushed),
                        new LeaderboardCategoryData(-4, GFXLibrary.catagory_icons_parishflags_pushed),
                        new LeaderboardCategoryData(-5, GFXLibrary.catagory_icons_rank_pushed),
                        new LeaderboardCategoryData(-6, GFXLibrary.catagory_icons_villages_pushed),
                        new LeaderboardCategoryData(0, GFXLibrary.catagory_icons_pillager_normal),
                        new LeaderboardCategoryData(1, GFXLibrary.catagory_icons_defender_normal),
                        new LeaderboardCategoryData(2, GFXLibrary.catagory_icons_destroyer_normal),
                        new LeaderboardCategoryData(3, GFXLibrary.catagory_icons_wolfbane_normal),
                        new LeaderboardCategoryData(4, GFXLibrary.catagory_icons_banditslayer_normal),
                        new LeaderboardCategoryData(5, GFXLibrary.catagory_icons_aikiller_normal),
                        new LeaderboardCategoryData(6, GFXLibrary.catagory_icons_merchant_normal),
                        new LeaderboardCategoryData(7, GFXLibrary.catagory_icons_forger_normal),
                        new LeaderboardCategoryData(8, GFXLibrary.catagory_icons_worker_normal),
                        new LeaderboardCategoryData(9, GFXLibrary.catagory_icons_farmer_normal),
                        new LeaderboardCategoryData(10, GFXLibrary.catagory_icons_brewer_normal),
                        new LeaderboardCategoryData(11, GFXLibrary.catagory_icons_blacksmith_normal),
                        new LeaderboardCategoryData(12, GFXLibrary.catagory_icons_banquet_normal),
                        new LeaderboardCategoryData(13, GFXLibrary.catagory_icons_achiever_normal),
                        new LeaderboardCategoryData(14, GFXLibrary.catagory_icons_donator_normal),
                        new LeaderboardCategoryData(15, GFXLibrary.catagory_icons_capture_normal),
                        new LeaderboardCategoryData(16, GFXLibrary.catagory_icons_raze_normal),
                        new LeaderboardCategoryData(17, GFXLibrary.catagory_icons_glory_normal),
                        new LeaderboardCategoryData(18, GFXLibrary.catagory_icons_killstreak_normal)
                        
                    };
    }
}
