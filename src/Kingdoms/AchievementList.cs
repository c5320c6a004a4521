/*
 * Maps achievement codes to what the achievements menu shows. The enum reuses the codes from
 * Achievements and numbers the rest by hand. MedalImage reads every public static field of
 * Achievements once, by reflection. It keeps the codes in the badge range and sorts them, so an
 * achievement's rank among those codes is its picture index.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// The achievements the achievements menu shows progress for, numbered as in
	/// CommonTypes.Achievements. The ones without a code there continue the numbering of their
	/// group (attacking 1-32, defending 33-64, apex after the badges of office at 385).
	/// </summary>
	public enum AchievementList
	{
		ATTACKING_WOLVES = Achievements.ATTACKING_WOLVES_PROTECTOR,
		ATTACKING_BANDITS = Achievements.ATTACKING_BANDITS_LAW_BRINGER,
		ATTACKING_TROOPS = Achievements.ATTACKING_TROOPS_WARRIOR,
		ATTACKING_WOLFLAIRS = Achievements.ATTACKING_WOLFLAIRS_WOLF_HUNTER,
		ATTACKING_BANDITCAMPS = Achievements.ATTACKING_BANDITCAMPS_WEREGILD,
		ATTACKING_RATSCASTLE = Achievements.ATTACKING_RATSCASTLE_RATTY_LOST_AGAIN,
		ATTACKING_SNAKESCASTLE = Achievements.ATTACKING_SNAKESCASTLE_SNAKES_DOWNFALL,
		ATTACKING_PIGSCASTLE = Achievements.ATTACKING_PIGSCASTLE_SQUEALPIGGY,
		ATTACKING_WOLFSCASTLE = Achievements.ATTACKING_WOLFSCASTLE_WOLFBANE,
		ATTACKING_FLAGS = Achievements.ATTACKING_FLAGS_FLAG_RAIDER,
		ATTACKING_RAZE = Achievements.ATTACKING_RAZE_FIRESTARTER,
		ATTACKING_CAPTURE = Achievements.ATTACKING_CAPTURE_CONQUEROR,
		ATTACKING_PILLAGE = Achievements.ATTACKING_PILLAGE_VIKING,
		ATTACKING_RANSACK = Achievements.ATTACKING_RANSACK_VANDAL,
		ATTACKING_PALADINCASTLE = Achievements.ATTACKING_PALADINCASTLE_EVILLORD,
		ATTACKING_TREASURESCASTLE = Achievements.ATTACKING_TREASURESCASTLE_TREASUREHUNTER,
		ATTACKING_FOOD_REAVER = 17,
		DEFENDING_KILLATTACKS = Achievements.DEFENDING_KILLATTACKS_VANQUISHER,
		DEFENDING_KILL_ANIMALS = 38,
		CASTLE_FIREBALLISTAS = Achievements.CASTLE_FIREBALLISTAS_BALLISTA_CRAZY,
		CASTLE_POUROIL = Achievements.CASTLE_POUROIL_FEEL_THE_HEAT,
		CASTLE_STAKE_TRAPS = Achievements.CASTLE_STAKE_TRAPS_DEATHTRAP,
		VILLAGE_SENDGOODS = Achievements.VILLAGE_SENDGOODS_CHARITY,
		MONKS_CUREDISEASE = Achievements.MONKS_CUREDISEASE_HEALER,
		MONKS_INTERDICT = Achievements.MONKS_INTERDICT_PEACEBRINGER,
		MONKS_INFLUENCE = Achievements.MONKS_INFLUENCE_DIPLOMAT,
		SCOUTING_SCOUTRESOURCES = Achievements.SCOUTING_SCOUTRESOURCES_HORSE_MASTER,
		SCOUTING_UNCOVERSTASHES = Achievements.SCOUTING_UNCOVERSTASHES_LIGHTNING_SPEED,
		SCOUTING_PACKETSRETREIVED = Achievements.SCOUTING_PACKETSRETREIVED_MASTER_FORAGER,
		RESEARCH_COMPLETED = Achievements.RESEARCH_COMPLETED_LEARNED_SCHOLAR,
		MARKET_MAKEGOLD = Achievements.MARKET_MAKEGOLD_STOCKBROKER,
		BANQUETING_HONOUR_BANQUET = Achievements.BANQUETING_HONOUR_BANQUET_KING,
		PARISH_DONATEPACKETS = Achievements.PARISH_DONATEPACKETS_TEAM_PLAYER,
		PARISH_PLACEBUILDINGS = Achievements.PARISH_PLACEBUILDINGS_SKILLED_RULER,
		APEX_ACCUMULATED_GOLD = 417,
		/// <summary>
		/// The members below count on from 417 without values, so APEX_COUNTRYWINS is 418 and
		/// APEX_LEADERBOARDCOUNT is 425; inserting a member here shifts every one after it.
		/// </summary>
		APEX_COUNTRYWINS,
		APEX_COUNTYWINS,
		APEX_PROVINCEWINS,
		APEX_PARISHWINS,
		APEX_USE_HORSES,
		APEX_PAYTAXES,
		APEX_TIMESATWAR,
		APEX_LEADERBOARDCOUNT
	}

	/// <summary>
	/// Picks the badge picture of an achievement in GFXLibrary.medal_images: the achievements
	/// of CommonTypes.Achievements in code order take the pictures from 0 up.
	/// </summary>
	public static class MedalImage
	{
		/// <summary>
		/// Stays null until the first lookup, then holds the sorted codes for all later calls.
		/// </summary>
		static List<int> achievementCodes;

		public static int getAchievementImage(int achievementID)
		{
			if (achievementCodes == null)
			{
				achievementCodes = new List<int>();
				foreach (FieldInfo field in typeof(Achievements).GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					// Every public static field of Achievements must hold an int, because unboxing
					// any other type here throws.
					int code = (int)field.GetValue(null);
					// Only codes above 0 and below SILVER get a picture. If two fields share a
					// code, both entries stay and the pictures after them move up by one.
					if (code > 0 && code < Achievements.SILVER)
					{
						achievementCodes.Add(code);
					}
				}
				// Sorting makes the picture order follow the code values, not the order reflection
				// returns the fields in.
				achievementCodes.Sort();
			}
			// The mask keeps the low 12 bits, so 0x1005 looks up code 5. An unknown code gives
			// IndexOf -1, which Math.Max turns into picture 0.
			return Math.Max(0, achievementCodes.IndexOf(achievementID & 0xfff));
		}
	}
}
