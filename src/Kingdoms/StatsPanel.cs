/*
 * Turns a leaderboard category number into its display title or description. It picks an entry
 * from the parallel key and text arrays, then passes a text key built from that entry, together
 * with the English text, to SK.Text. Negative numbers select from the main arrays, zero and up
 * from the stat arrays, and any number outside both ranges gives an empty string.
 */
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// Titles and descriptions of the leaderboard categories: the main boards have negative IDs
	/// (-1 points to -6 villages), the stat boards 0 to 18.
	/// </summary>
	public static class StatsPanel
	{
		/// <summary>
		/// Index i holds category -(i+1), so mainKeys and mainTitles must keep the same length and
		/// order.
		/// </summary>
		static readonly string[] mainKeys = new string[] { "POINTS", "FACTIONS", "HOUSES", "PARISH_FLAGS", "RANK", "VILLAGES" };
		static readonly string[] mainTitles = new string[] { "Points", "Factions", "Houses", "Parish Flags", "Rank", "Villages" };
		/// <summary>
		/// statKeys, statTitles and statDescriptions are parallel, with index i being category i,
		/// so an entry added to one needs a matching entry in the other two.
		/// </summary>
		static readonly string[] statKeys = new string[] { "PILLAGER", "DEFENDER", "DESTROYER", "WOLFBANE", "BANDITSLAYER", "AIKILLER", "MERCHANT", "FORAGER", "WORKER", "FARMER", "BREWER", "BLACKSMITH", "BANQUET", "QUESTER", "DONATOR", "CAPTURE", "RAZE", "GLORY", "KILLSTREAK" };
		static readonly string[] statTitles = new string[] { "Pillager", "Defender", "Destroyer", "Wolfbane", "Bandit Slayer", "AI Killer", "Merchant", "Forager", "Worker", "Farmer", "Brewer", "Blacksmith", "Banqueter", "Quester", "Donator", "Conqueror", "Razer", "Glory", "Killing Spree" };
		static readonly string[] statDescriptions = new string[] { "Most resources pillaged", "Most attacks defended", "Most castle pieces destroyed", "Most wolves killed", "Most bandits killed", "Most AI troops killed", "Most goods traded", "Most goods foraged", "Most resources gathered", "Most food produced", "Most ale brewed", "Most armour made", "Most banquets held", "Most quests completed", "Most goods donated", "Most villages captured", "Most villages razed", "Most glory earned", "Longest run of victories" };

		public static string getCategoryTitle(int category)
		{
			// -category - 1 turns -1 into index 0 and -6 into index 5; for example, -4 picks
			// "PARISH_FLAGS" and "Parish Flags", while -7 fails the length test and falls through.
			if (category < 0 && -category <= mainKeys.Length)
			{
				return SK.Text("STATS_CATEGORY_TITLE_" + mainKeys[-category - 1], mainTitles[-category - 1]);
			}
			// Category 18 is the last valid stat index, and 19 or more falls through to the empty
			// result.
			if (category >= 0 && category < statKeys.Length)
			{
				return SK.Text("STATS_CATEGORY_TITLE_" + statKeys[category], statTitles[category]);
			}
			return string.Empty;
		}

		public static string getCategoryDescription(int category)
		{
			if (category < 0 && -category <= mainKeys.Length)
			{
				// Main boards have no description text of their own, so the English text passed
				// with the key is the title followed by a second lookup for the leaderboard word.
				return SK.Text("STATS_CATEGORY_DESC_" + mainKeys[-category - 1], mainTitles[-category - 1] + " " + SK.Text("Stats_Leaderboard", "Leaderboard"));
			}
			if (category >= 0 && category < statKeys.Length)
			{
				return SK.Text("STATS_CATEGORY_DESC_" + statKeys[category], statDescriptions[category]);
			}
			return string.Empty;
		}
	}
}
