namespace Kingdoms
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Entries are unique by UserID only while added through this type's own Add or AddRange; these
    /// hide, not override, List's members, so calls through a List or IList reference skip the
    /// check.
    /// </summary>
    public class ContestLeaderboard : List<CommonTypes.ContestEntry>
    {
        private int LeaderboardTier {
            set {
                mLeaderboardTier = value;
            }
        }
        public int LeaderboardMaxIndex {
            get;
            private set;
        }

        public ContestLeaderboard(int leaderboardTier, int leaderboardMaxIndex)
        {
            LeaderboardTier = leaderboardTier;
            LeaderboardMaxIndex = leaderboardMaxIndex;
        }

        public new void Add(CommonTypes.ContestEntry entry)
        {
            // A repeat UserID is dropped silently, so the first entry for a player wins.
            if (!Contains(entry)) {
                base.Add(entry);
            }
        }

        public new void AddRange(IEnumerable<CommonTypes.ContestEntry> entries)
        {
            foreach (var entry in entries) {
                Add(entry);
            }
        }

        /// <summary>
        /// Determines whether the specified entry is in the leaderboard or not.
        /// Equality is determined by having the same UserID.
        /// </summary>
        /// <param name="entry">The entry to be checked.</param>
        public new bool Contains(CommonTypes.ContestEntry entry)
        {
            // Linear scan, so filling n entries costs O(n²) comparisons.
            return this.Any(X => X.UserID == entry.UserID);
        }

        private int mLeaderboardTier;
    }
}
