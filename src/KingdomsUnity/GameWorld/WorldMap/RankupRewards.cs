/*
 * Builds, for a given rank number, an ordered list of reward entries tied to reaching that rank.
 * getRewards is the entry point: it switches on the rank and appends RankupRewards objects made by
 * one of two constructors. The text constructor takes a ready description and always marks the
 * entry important. The research constructor turns a research id into a name through
 * CommonTypes.ResearchData.getResearchName and marks the entry important only when its rank
 * argument is 1. No state is shared between calls, because each call builds and returns a new
 * list.
 */
namespace KingdomsUnity.GameWorld.WorldMap
{
    using System.Collections.Generic;

    /// <summary>
    /// One reward entry: its display text, its category, and a flag set by the constructors as
    /// traced below.
    /// </summary>
    internal class RankupRewards
    {
        /// <summary>
        /// Either the text passed to the first constructor or, for research entries, the name
        /// returned for the research id.
        /// </summary>
        public string Description;

        /// <summary>
        /// Category supplied by whoever calls the constructor; neither constructor checks it.
        /// getRewards pairs POLITICS with the text constructor and RESEARCH with the id
        /// constructor.
        /// </summary>
        public RankupRewards.RewardType rType;

        /// <summary>
        /// Keeps the bool default of false unless a constructor sets it. It ends up true for every
        /// entry built from text, and for entries built from an id whose rank argument is 1.
        /// </summary>
        public bool important;
        
        /// <summary>
        /// Text form; getRewards passes it the result of CommonTypes.SK.Text for a political
        /// ability.
        /// </summary>
        public RankupRewards(string description, RankupRewards.RewardType type)
        {
            this.Description = description;
            this.rType = type;
            // Set unconditionally, so every politics entry that getRewards builds counts as
            // important.
            this.important = true;
        }

        /// <summary>
        /// Id form. The rank argument only feeds the importance check and is not stored. For
        /// example, (19, 2) and (19, 3) give entries with the same Description, and both are
        /// unimportant.
        /// </summary>
        public RankupRewards(int research, int rank, RankupRewards.RewardType type)
        {
            // The name is resolved once, here, and is not refreshed later.
            this.Description = CommonTypes.ResearchData.getResearchName(research);
            // With no else branch, any rank other than 1 leaves the flag false. For example, (64,
            // 1) yields true, while (59, 3) stays false.
            if (rank == 1)
            {
                this.important = true;
            }

            // Assigned after the check; the order does not matter because neither step reads the
            // other's field.
            this.rType = type;
        }

        /// <summary>
        /// Each call returns a new list, so a caller can change it without affecting later calls.
        /// Only ranks 2 to 21 have cases. Any other value, including 0, 1, negatives and 22 or
        /// more, skips the switch and returns an empty list rather than null. Entries keep the
        /// order in which they were added. Where a rank has a politics entry, it is always added
        /// first.
        /// </summary>
        public static List<RankupRewards> getRewards(int rank)
        {
            List<RankupRewards> list = new List<RankupRewards>();
            switch (rank)
            {
                // Five entries. The politics entry and ids 64 and 68 (rank argument 1) are
                // important, so three in all.
                case 2:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityVassal", "Become a vassal of another player"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(19, 2, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(64, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(68, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 3, RankupRewards.RewardType.RESEARCH));
                    break;
                // Six research entries and no politics entry. Ids 76, 61 and 67 are important.
                case 3:
                    list.Add(new RankupRewards(19, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(75, 2, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(76, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 2, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(61, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(67, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Nine entries. The politics entry and ids 6, 63, 76 and 40 make five important
                // ones.
                case 4:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityVote", "Vote in parish elections"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(19, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(63, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(75, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(76, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(40, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 4, RankupRewards.RewardType.RESEARCH));
                    break;
                // Seven entries. The politics entry and ids 34, 2 and 57 make four important ones.
                case 5:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityTrade", "Trade within your parish"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(34, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(2, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(57, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(75, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(46, 4, RankupRewards.RewardType.RESEARCH));
                    break;
                // Eleven entries. The politics entry and ids 8, 18, 29, 45 and 47 make six
                // important ones.
                case 6:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilitySteward", "Can be elected Steward of Parish"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(19, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(57, 2, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 2, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(8, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(18, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(29, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(45, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(47, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Five entries. Only the politics entry and id 62 are important; id 41 uses rank
                // argument 3, so it is not.
                case 7:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityJoinFaction", "Join a faction"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(75, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(62, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(41, 3, RankupRewards.RewardType.RESEARCH));
                    break;
                // The largest list, with twenty entries. The politics entry and the fourteen ids
                // passed with rank argument 1 make fifteen important ones; ids 19, 75, 37, 6 and
                // 59 are not.
                case 8:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityLiegeLord", "Vassalize another player"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(19, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(75, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 7, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(9, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(70, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(12, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(44, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(49, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(52, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(72, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(55, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(56, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(54, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(53, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(51, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(50, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(60, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Four research entries with no politics entry. Ids 71 and 43 are the important
                // ones.
                case 9:
                    list.Add(new RankupRewards(57, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 8, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(71, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(43, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Ten research entries with no politics entry. Only ids 11, 33 and 42 are
                // important.
                case 10:
                    list.Add(new RankupRewards(19, 7, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(57, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(75, 7, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 9, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(11, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(33, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(42, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 7, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(47, 2, RankupRewards.RewardType.RESEARCH));
                    break;
                // Seven entries. The politics entry and ids 17, 16, 28 and 35 make five important
                // ones.
                case 11:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityTradeCounty", "Trade within your county"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(57, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(37, 10, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(17, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(16, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(28, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(35, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Sixteen entries. The politics entry plus ids 74, 25, 73, 84, 69, 3, 10 and 36
                // make nine important ones.
                case 12:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityMultiVillages", "Own multiple villages"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(74, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(25, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(73, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(19, 8, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(57, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(84, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(75, 8, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(69, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(3, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(10, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(36, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 8, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(47, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(60, 3, RankupRewards.RewardType.RESEARCH));
                    break;
                // Seven research entries with no politics entry. Ids 15, 27, 12 and 48 are
                // important.
                case 13:
                    list.Add(new RankupRewards(57, 7, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(25, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(73, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(15, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(27, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(12, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(48, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Eight entries, but only two are important: the politics entry and id 5.
                case 14:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityCreateFaction", "Create a faction"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(57, 8, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(19, 9, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 6, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(5, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 9, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(47, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(60, 4, RankupRewards.RewardType.RESEARCH));
                    break;
                // Eight entries. The politics entry and ids 39, 14, 26 and 35 make five important
                // ones.
                case 15:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityTradeProvince", "Trade within your province"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(74, 2, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(57, 9, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 7, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(39, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(14, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(26, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(35, 1, RankupRewards.RewardType.RESEARCH));
                    break;
                // Nine entries. The politics entry and ids 38 and 58 make three important ones.
                case 16:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilitySheriff", "Can be elected Sheriff of County"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(57, 10, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(19, 10, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(6, 8, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(38, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(59, 10, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(58, 1, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(47, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(60, 5, RankupRewards.RewardType.RESEARCH));
                    break;
                // From here on the lists are short. This rank has four entries, and only the
                // politics entry is important, because each research entry uses a rank argument
                // above 1.
                case 17:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityTradeCountry", "Trade within your country"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(74, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(35, 3, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(58, 3, RankupRewards.RewardType.RESEARCH));
                    break;
                // Three entries; only the politics entry is important.
                case 18:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityGovernor", "Can be elected Governor of Province"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(74, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(58, 4, RankupRewards.RewardType.RESEARCH));
                    break;
                // Four entries; as at rank 17, only the politics entry is important.
                case 19:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityTradeWorld", "Trade worldwide"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(74, 5, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(35, 4, RankupRewards.RewardType.RESEARCH));
                    list.Add(new RankupRewards(58, 4, RankupRewards.RewardType.RESEARCH));
                    break;
                // Two entries; only the politics entry is important.
                case 20:
                    list.Add(new RankupRewards(CommonTypes.SK.Text("Touch_AbilityKing", "Can be elected King of Country"), RankupRewards.RewardType.POLITICS));
                    list.Add(new RankupRewards(74, 7, RankupRewards.RewardType.RESEARCH));
                    break;
                // The highest rank handled. Its single research entry uses rank argument 8, so
                // this is the only rank whose list has no important entry.
                case 21:
                    list.Add(new RankupRewards(74, 8, RankupRewards.RewardType.RESEARCH));
                    break;
            }

            // Reached for every rank, whether or not a case matched.
            return list;
        }

        /// <summary>
        /// Category stored in rType; getRewards uses both values.
        /// </summary>
        public enum RewardType
        {
            RESEARCH,

            POLITICS
        }
    }
}
