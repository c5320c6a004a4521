/*
 * Plain leaderboard data holders with no methods; every default comes from the field initializers.
 */
using System.Collections.Generic;

namespace Kingdoms {
    public class LeaderBoardEntryData {
        /// <summary>
        /// Stays -1 until a real ID is assigned.
        /// </summary>
        public int entryID = -1;
        public string name = string.Empty;
        public int standing;
        public int value;
        public bool male = true;
        public int house;
        public bool dummy;
    }

    public class LeaderBoardSearchResults {
        /// <summary>
        /// Starts at -1000, outside the -6 to 18 IDs used in CategoryList.
        /// </summary>
        public int category = -1000;
        public string searchString = string.Empty;
        public List<int> entries = new List<int>();
    }

    public class LeaderBoardSelfRankings {
        public int category = -1;
        public int place;
        public int value;
        public int oldPlace;
    }
}
