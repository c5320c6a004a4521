using System.Collections.Generic;
using System.Globalization;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// What a prize wheel slot gives. A code is the number of its picture in GFXLibrary.wheel_icons;
	/// a wheel spin token has no picture.
	/// </summary>
	public static class RewardTypes
	{
		public const int TOAD_CARD = 1;
		public const int RESEARCH_POINTS = 2;
		public const int TOKEN_GENERIC_WHEEL_SPIN = 3;
		public const int FAITH_POINTS = 4;
		public const int GOLD = 5;
		public const int TOAD_CARD_PACK = 6;
		public const int TOKEN_ONLINE_KING_WHEEL_SPIN = 7;
		public const int STONE_CARD_PACK = 8;
		public const int TOKEN_VETERAN_WHEEL_SPIN = 9;
		public const int ARTIFACT_PACK = 10;
		public const int SUPER_PACK = 11;
		public const int TOKEN_WHEEL_SPIN = 12;
		public const int CHEST_CARD = 16;
		public const int CURSED_CARD = 17;
		public const int ROYAL_CARD = 18;
		public const int CHANCE_CARD = 19;
		public const int VOODOO_CARD = 20;
		public const int RAINBOWBOMB_CARD = 21;
		public const int PSIBLAST_CARD = 22;
		public const int LIGHTNING_CARD = 26;
		public const int STUN_CARD = 27;
		public const int TURNED_CARD = 28;
		public const int TOKEN_LIFELONGKING_SPIN = 29;
		public const int CARD_PACK = 30;
		public const int ARTIFACT_CARD = 31;
		public const int SHIELDED_CARD = 32;
		public const int CRUMBLE_CARD = 33;
		public const int PLAGUE_CARD = 34;
		public const int CRYSTAL_CARD = 35;
		public const int RUBBERSTAMP_CARD = 36;
		public const int PENTAGRAM_CARD = 37;
		public const int BEESLAYEDIT_CARD = 38;
		public const int PETRIFICATION_CARD = 39;
		public const int MUD_CARD = 40;
		public const int LOSTKEY_CARD = 41;
		public const int RECIPROC_CARD = 42;
		public const int CASTLE_CARD = 43;
		public const int CHANCECHEST_CARD = 44;
		public const int POWDERKEG_CARD = 45;
		public const int BLOODSPLATTER_CARD = 46;
		public const int SAPPER_CARD = 47;
		public const int SIGNPOST_CARD = 48;
		public const int MINE_CARD = 49;
		public const int PHYLACTERY_CARD = 50;
		public const int AIRBURST_CARD = 51;
		public const int FORTRESS_CARD = 52;
		public const int OCTOPUSGARDEN_CARD = 53;
		public const int ROYALSIGNPOST_CARD = 54;
		public const int SUPPORT_CARD = 55;
		public const int SANDSTORM_CARD = 56;
		public const int GEMMINE_CARD = 57;
		public const int EXPLOSIVEGEMS_CARD = 58;
		public const int SCATTERINGSPIT_CARD = 59;
		public const int GEMCHEST_CARD = 60;
		public const int LUCKYEGG_CARD = 61;
	}

	/// <summary>
	/// The prize wheels: the slots of a wheel and the text of a prize.
	/// </summary>
	public static class Wheel
	{
		/// <summary>
		/// The eight slots of a wheel. Wheel types run from -1 (the quest wheel) to 4 (tier 5);
		/// a higher tier and a higher rank (counted from 0) give more. The server picks the prize.
		/// </summary>
		public static List<WheelReward> getRewardWheel(int rank, int wheelType, bool aiWorld, bool euAIWorld)
		{
			int scale = (wheelType + 2) * (rank / 5 + 1);
			List<WheelReward> rewards = new List<WheelReward>();
			rewards.Add(new WheelReward(RewardTypes.GOLD, 500 * scale));
			rewards.Add(new WheelReward(RewardTypes.RESEARCH_POINTS, scale));
			rewards.Add(new WheelReward(RewardTypes.TOAD_CARD, 10 * scale));
			rewards.Add(new WheelReward(RewardTypes.FAITH_POINTS, 50 * scale));
			rewards.Add(new WheelReward(RewardTypes.CARD_PACK, 1));
			rewards.Add(new WheelReward(RewardTypes.GOLD, 2000 * scale));
			rewards.Add(new WheelReward(RewardTypes.TOKEN_WHEEL_SPIN, 1));
			rewards.Add(new WheelReward(RewardTypes.LIGHTNING_CARD, 1));
			return rewards;
		}

		public static string getRewardText(int rewardType, int amount, NumberFormatInfo nfi)
		{
			string number = amount.ToString("N", nfi) + " ";
			switch (rewardType)
			{
				case RewardTypes.GOLD:
					return number + SK.Text("GENERIC_Gold", "Gold");
				case RewardTypes.RESEARCH_POINTS:
					return number + SK.Text("QUEST_X_Research_Points", "Research Points");
				case RewardTypes.FAITH_POINTS:
					return number + SK.Text("GENERIC_Faith_Points", "Faith Points");
				case RewardTypes.TOAD_CARD:
					return number + SK.Text("GENERIC_Card_Points", "Card Points");
				case RewardTypes.TOAD_CARD_PACK:
				case RewardTypes.STONE_CARD_PACK:
				case RewardTypes.ARTIFACT_PACK:
				case RewardTypes.SUPER_PACK:
				case RewardTypes.CARD_PACK:
					return "x" + amount + " " + SK.Text("GENERIC_Card_Pack", "Card Pack");
				case RewardTypes.TOKEN_WHEEL_SPIN:
				case RewardTypes.TOKEN_GENERIC_WHEEL_SPIN:
				case RewardTypes.TOKEN_ONLINE_KING_WHEEL_SPIN:
				case RewardTypes.TOKEN_VETERAN_WHEEL_SPIN:
				case RewardTypes.TOKEN_LIFELONGKING_SPIN:
					return number + SK.Text("GENERIC_Wheel_Spins", "Wheel Spins");
				default:
					return SK.Text("GENERIC_Card", "Card");
			}
		}
	}
}

/// <summary>
/// The wheel choice shown by the wheel spins screen: the layout that lists the wheels and the
/// spins held for each.
/// </summary>
public class WheelSelectPopup : SelectPrizeWheelLayout
{
}

/// <summary>
/// One prize wheel with its Spin button, as the wheel spins screen shows it.
/// </summary>
public class WheelPopup : SpinPrizeWheelLayout
{
	public WheelPopup(int wheelType) : base(wheelType)
	{
	}
}
