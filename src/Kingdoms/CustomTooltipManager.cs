using System.Globalization;
using System.Reflection;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Texts of the achievements and houses, and the tooltip area the pointer is over.
	/// </summary>
	public static class CustomTooltipManager
	{
		/// <summary>
		/// Tooltip ID and data of the area the pointer is over; -1 while it is over none.
		/// </summary>
		public static int CurrentTooltipID = -1;
		public static int CurrentTooltipData;

		static readonly string[] rankNames = new string[] { "Iron", "Silver", "Gold", "Diamond", "Diamond II", "Diamond III", "Sapphire" };

		public static void MouseEnterTooltipArea(int tooltipID)
		{
			MouseEnterTooltipArea(tooltipID, 0);
		}

		public static void MouseEnterTooltipArea(int tooltipID, int data)
		{
			CurrentTooltipID = tooltipID;
			CurrentTooltipData = data;
		}

		public static void MouseLeaveTooltipArea()
		{
			CurrentTooltipID = -1;
		}

		/// <summary>
		/// The title of an achievement, taken from its code in CommonTypes.Achievements after the
		/// group and subject: ATTACKING_WOLVES_PROTECTOR is "Protector".
		/// </summary>
		public static string getAchievementTitle(int achievementID)
		{
			achievementID &= 0xfff;
			foreach (FieldInfo field in typeof(Achievements).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				string[] parts = field.Name.Split(new char[] { '_' }, 3);
				if ((int)field.GetValue(null) == achievementID && parts.Length == 3)
				{
					string title = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(parts[2].Replace('_', ' ').ToLowerInvariant());
					return SK.Text("ACHIEVEMENT_TITLE_" + achievementID, title);
				}
			}
			return SK.Text("GENERIC_Achievement", "Achievement");
		}

		/// <summary>
		/// The rank named by the badge level in the top bits of a full achievement value.
		/// </summary>
		public static string getAchievementRank(int achievementValue)
		{
			int level = (achievementValue >> 28) & 7;
			// Level 3 is not used; DIAMOND (4) is the fourth rank.
			int rank = level >= 4 ? level - 1 : level;
			return SK.Text("ACHIEVEMENT_RANK_" + rank, rankNames[rank]);
		}

		/// <summary>
		/// What an achievement asks for at a rank, Iron (0) to Sapphire (6); empty past the last
		/// rank.
		/// </summary>
		public static string getAchievementRequirement(int achievementID, int rank)
		{
			if (rank < 0 || rank >= rankNames.Length)
			{
				return string.Empty;
			}
			return SK.Text("ACHIEVEMENT_REQUIREMENT_" + (achievementID & 0xfff) + "_" + rank, getAchievementTitle(achievementID) + " - " + SK.Text("ACHIEVEMENT_RANK_" + rank, rankNames[rank]));
		}

		public static string getHouseMotto(int houseID)
		{
			return SK.Text("HOUSE_MOTTO_" + houseID, string.Empty);
		}
	}
}
