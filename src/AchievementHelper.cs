using System;
using AssetLoading;
using Kingdoms;

/// <summary>
/// Contains information about a unique achievement earned by the player.
/// </summary>
class AchievementHelper : IComparable
{
    private int m_rawAchievementID;

    /// <summary>
    /// Initializes a new instance of the AchievementHelper class with the given achievement id.
    /// </summary>
    /// <param name="raw_achievementID">The raw achievementID.</param>
    public AchievementHelper(int raw_achievementID)
    {
        m_rawAchievementID = raw_achievementID;

        // The low twelve bits hold the achievement ID; the rank lives in the top bits, e.g.
        // 0x20000005 gives ID 5 and rank 2.
        AchievementID = raw_achievementID & 0x00fff;
        Name = CustomTooltipManager.getAchievementTitle(AchievementID);
        // MaxRank must be computed after AchievementID is set, since it queries requirements by
        // ID.
        Rank = getAchievementRank();
        MaxRank = getMaxRank();
    }

    /// <summary>
    /// Gets the achievement's unique identifier number.
    /// </summary>
    public int AchievementID { get; private set; }

    /// <summary>
    /// Gets the current rank of the achievement.
    /// </summary>
    public int Rank { get; private set; }

    /// <summary>
    /// Gets the maximum possible rank of the achievement.
    /// </summary>
    public int MaxRank { get; private set; }

    /// <summary>
    /// Gets the current progress of the achievement.
    /// </summary>
    public int Progress { get; private set; }

    /// <summary>
    /// Gets the display name of the achievement.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Sets the achievement rank.
    /// </summary>
    /// <param name="achievementRank">The achievement rank.</param>
    public void SetRank(int achievementRank)
    {
        Rank = achievementRank;
    }

    /// <summary>
    /// Sets the achievement progress.
    /// </summary>
    /// <param name="progress">The achievement progress.</param>
    public void SetProgress(int progress)
    {
        Progress = progress;
    }

    /// <summary>
    /// Gets the icons that represent the achievement ranks.
    /// </summary>
    public BaseImage[] GetRankIcons()
    {
        // One icon per rank from 0 to MaxRank inclusive, so MaxRank 3 yields four icons; reached
        // ranks show the earned shield, unreached ones a silhouette.
        BaseImage[] images = new BaseImage[MaxRank + 1];
        for(int i = 0; i <= MaxRank; i++)
        {
            if(i <= Rank)
            {
                images[i] = GFXLibrary.shield_achievements[i];
            }
            else if(i >= 3 && i <= 5)
            {
                images[i] = GFXLibrary.shield_silhouettes[3];
            }
            else
            {
                images[i] = GFXLibrary.shield_silhouettes[4];
            }
        }
        return images;
    }

    /// <summary>
    /// Gets the requirement text for the current achievement rank.
    /// </summary>
    public string GetCurrentRankRequirement()
    {
        return CustomTooltipManager.getAchievementRequirement(AchievementID, Rank);
    }

    /// <summary>
    /// Gets the requirement text for the next achievement rank.
    /// </summary>
    public string GetNextRankRequirement()
    {
        return CustomTooltipManager.getAchievementRequirement(AchievementID, Rank + 1);
    }

    private int getAchievementRank()
    {
        // Bits 28 to 30 encode the rank; the pattern 0x30000000 has no case and falls to rank 0
        // like an unset field.
        switch (m_rawAchievementID & 0x70000000)
        {
            case 0x10000000:
                return 1;
            case 0x20000000:
                return 2;
            case 0x40000000:
                return 3;
            case 0x50000000:
                return 4;
            case 0x60000000:
                return 5;
            case 0x70000000:
                return 6;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Counts ranks from 0 upward until a requirement text is empty and returns the last rank that
    /// has one, capped at 6; if rank 0 already has no text the result is -1.
    /// </summary>
    private int getMaxRank()
    {
        int rank;
        for (rank = 0; rank <= 6; rank++)
        {
            if (String.IsNullOrEmpty(CustomTooltipManager.getAchievementRequirement(AchievementID, rank)))
            {
                break;
            }
        }
        rank -= 1;

        return rank;
    }

    #region IComparable

    /// <summary>
    /// Compares the current achievement with another achievement.
    /// </summary>
    public int CompareTo(Object obj)
    {
        AchievementHelper otherAchievement = (AchievementHelper)obj;
        if (otherAchievement == null)
        {
            return 0;
        }

        // The arguments are swapped so the sort runs in descending order: higher rank first, then
        // higher MaxRank, then more progress.
        int newComparison = otherAchievement.Rank.CompareTo(Rank);
        if (newComparison == 0)
        {
            newComparison = otherAchievement.MaxRank.CompareTo(MaxRank);
            if (newComparison == 0)
            {
                newComparison = otherAchievement.Progress.CompareTo(Progress);
            }
        }

        return newComparison;
    }

    #endregion
}
