/*
 * Wraps one packed achievement value. The constructor splits it into an achievement id and a rank,
 * then asks CustomTooltipManager for the title and for requirement texts to find the highest rank
 * that has one. GetRankIcons turns Rank and MaxRank into a shield strip, and the requirement
 * getters look up text for the current and next rank.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.WorldMap;

namespace KingdomsUnity.Interface.TouchUIComponents.HorizontalMenus {
  public class AchievementData {
    #region MAX_POSSIBLE_RANK
    private const int MAX_POSSIBLE_RANK = 6;
    #endregion

    private const int SILHOUETTE_SHIELD_RANK_3_4_5 = 3;
    private const int SILHOUETTE_SHIELD_RANK_6 = 4;

    #region constructor
    /// <summary>
    /// achievementID must be set before Name and MaxRank, since both look it up. Example: raw
    /// 268435461 gives 268435461 &amp; 4095 = 5 as the id, and the rank mask leaves 268435456, so
    /// the rank is 1.
    /// </summary>
    public AchievementData(int raw_achievementID) {
      this.rawAchievementID = raw_achievementID;
      this.achievementID = raw_achievementID & 4095;
      this.Name = CustomTooltipManager.getAchievementTitle(this.achievementID);
      this.Rank = getAchievementRank(raw_achievementID);
      this.MaxRank = GetMaxRank();
    }
    #endregion

    #region properties
    public int rawAchievementID {
      get;
      private set;
    }

    public int achievementID {
      get;
      private set;
    }

    public string Name {
      get;
      private set;
    }

    public int Rank {
      get;
      private set;
    }

    public int MaxRank {
      get;
      private set;
    }
    #endregion

    public void SetRank(int achievementRank) {
      this.Rank = achievementRank;
    }

    /// <summary>
    /// returns one shield per rank: coloured up to the achieved rank, gray silhouettes above it
    /// </summary>
    public BaseImage[] GetRankIcons() {

      // One slot per rank from 0 through MaxRank, so a MaxRank of -1 gives an empty array. Ranks
      // at or below Rank use the coloured shield of the same index. Higher ranks 3 to 5 share
      // silhouette 3, and any other higher rank uses silhouette 4.
      BaseImage[] icono_shields = new BaseImage[MaxRank + 1];

      for (int i = 0; i <= MaxRank; i++) {
        if (i <= Rank) {
          icono_shields[i] = GFXLibrary.shield_achievements[i];
        } else {
          // gray shield
          if (i >= 3 && i <= 5) {
            icono_shields[i] = GFXLibrary.shield_silhouettes[SILHOUETTE_SHIELD_RANK_3_4_5];
          } else {
            icono_shields[i] = GFXLibrary.shield_silhouettes[SILHOUETTE_SHIELD_RANK_6];
          }
        }
      }

      return icono_shields;
    }

    public string GetCurrentRankRequirement() {
      return CustomTooltipManager.getAchievementRequirement(this.achievementID, this.Rank);
    }

    public string GetNextRankRequirement() {
      // Rank + 1 can be beyond MaxRank, in which case the text for a rank with no requirement is
      // asked for.
      return CustomTooltipManager.getAchievementRequirement(this.achievementID, this.Rank + 1);
    }

    /// <summary>
    /// Returns the rank just before the first empty requirement, checking ranks 0 to 6. If ranks 0
    /// to 3 have text and rank 4 has none, i stops at 4 and 3 is returned. If all seven have text
    /// the loop ends at 7 and 6 is returned. If rank 0 is empty the result is -1.
    /// </summary>
    public int GetMaxRank() {
      int i = 0;
      for (i = 0; i <= MAX_POSSIBLE_RANK; i++) {
        if (string.IsNullOrEmpty(CustomTooltipManager.getAchievementRequirement(this.achievementID, i))) {
          break;
        }
      }

      return (--i);
    }

    private int getAchievementRank(int raw_achievementID) {
      int tempRank = 0;
      // Only the masked values listed below are recognised; any other value, including zero, falls
      // to the default rank 0.
      switch (raw_achievementID & 1879048192) {
        default:
          tempRank = 0;
          break;
        case 268435456:
          tempRank = 1;
          break;
        case 536870912:
          tempRank = 2;
          break;
        case 1073741824:
          tempRank = 3;
          break;
        case 1342177280:
          tempRank = 4;
          break;
        case 1610612736:
          tempRank = 5;
          break;
        case 1879048192:
          tempRank = 6;
          break;
      }
      return tempRank;
    }
    
  }
}
