
/*
 * Turns a numeric rank into display text, picking a male or female key and optionally appending a
 * sub-level suffix, and computes the honour needed at each sub-level of the highest rank. The two
 * parallel tables hold text keys indexed by rank. The plain and gendered lookups check bounds
 * against the male table and pass the chosen key to SK.Text. The WorldData overloads start from
 * the gendered lookup, then read worldData.ranks_Levels[rank] to turn the sub-level into a suffix
 * whose wording and range depend on the rank band. calcHonourForCrownPrince is independent of the
 * tables.
 */
namespace CommonTypes
{
    public class Rankings
    {
        /// <summary>
        /// Text keys indexed by rank, 0 to 22 (23 entries); index 0 is the bare prefix. Rank 15
        /// gives "RANKNAMES_Knight", and rank 22 is the last entry and the only rank that gets the
        /// "Degree" suffix below.
        /// </summary>
        private static string[] rankNames = new string[]
        {
            "RANKNAMES_",
            "RANKNAMES_Bumpkin",
            "RANKNAMES_Yokel",
            "RANKNAMES_Peasant",
            "RANKNAMES_Serf",
            "RANKNAMES_Villein",
            "RANKNAMES_Bondsman",
            "RANKNAMES_Freeman",
            "RANKNAMES_Commoner",
            "RANKNAMES_Thane",
            "RANKNAMES_Yeoman",
            "RANKNAMES_Alderman",
            "RANKNAMES_Gentleman",
            "RANKNAMES_Page",
            "RANKNAMES_Squire",
            "RANKNAMES_Knight",
            "RANKNAMES_Baron",
            "RANKNAMES_Viscount",
            "RANKNAMES_Earl",
            "RANKNAMES_Marquis",
            "RANKNAMES_Duke",
            "RANKNAMES_Prince",
            "RANKNAMES_CrownPrince"
        };
        /// <summary>
        /// Female counterparts, matched to rankNames index by index: rank 15 gives
        /// "RANKNAMES_Dame", and where no female form exists the same key is reused. This table
        /// must keep the same length and order as rankNames, because the gendered lookup checks
        /// bounds only against rankNames.Length before indexing here.
        /// </summary>
        private static string[] rankFemaleNames = new string[]
        {
            "RANKNAMES_",
            "RANKNAMES_Bumpkin",
            "RANKNAMES_Yokel",
            "RANKNAMES_Peasant",
            "RANKNAMES_Serf",
            "RANKNAMES_Villein",
            "RANKNAMES_Bondsman",
            "RANKNAMES_Freeman",
            "RANKNAMES_Commoner",
            "RANKNAMES_Thane",
            "RANKNAMES_Yeoman",
            "RANKNAMES_Alderman",
            "RANKNAMES_Lady",
            "RANKNAMES_Page",
            "RANKNAMES_Squire",
            "RANKNAMES_Dame",
            "RANKNAMES_Baroness",
            "RANKNAMES_Viscountess",
            "RANKNAMES_Countess",
            "RANKNAMES_Margravine",
            "RANKNAMES_Duchess",
            "RANKNAMES_Princess",
            "RANKNAMES_CrownPrincess"
        };

        public const double RANK_UP_HONOUR_SPECIAL = 10000000;

        /// <summary>
        /// Every other member is static, so an instance carries no state.
        /// </summary>
        public Rankings()
        {
        }

        /// <summary>
        /// Always uses the male table. Any rank outside 0 to 22, negatives included, returns an
        /// empty string instead of throwing.
        /// </summary>
        public static string getRankingName(int rank)
        {

            if (rank >= 0 && rank < rankNames.Length)
            {
                return SK.Text(rankNames[rank]);
            }

            return string.Empty;
        }

        /// <summary>
        /// male true reads rankNames and false reads rankFemaleNames at the same index.
        /// Out-of-range ranks give an empty string whatever the gender.
        /// </summary>
        public static string getRankingName(int rank, bool male)
        {
            if (rank >= 0 && rank < rankNames.Length)
            {
                if (male)
                {
                    return SK.Text(rankNames[rank]);
                }
                else
                {
                    return SK.Text(rankFemaleNames[rank]);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same as the five-argument overload with addDash set to true, so the separator is " - ".
        /// </summary>
        public static string getRankingName(WorldData worldData, int rank, int rankSubLevel, bool male)
        {
            return getRankingName(worldData, rank, rankSubLevel, true, male);
        }

        /// <summary>
        /// Builds the result in three steps: the gendered base name, then a separator for ranks 7
        /// and up, then a band-specific suffix chosen from the sub-level. A rank of 23 or more gets
        /// an empty base name but still passes the rank &gt;= 7 test, so it returns only the
        /// separator, for example " - " for rank 30.
        /// </summary>
        public static string getRankingName(WorldData worldData, int rank, int rankSubLevel, bool addDash, bool male)
        {
            string rankingName = getRankingName(rank, male);

            // Ranks 0 to 6 get no separator and no suffix, because the switch below has no cases
            // for them either.
            if (rank >= 7 )
            {
                if (addDash)
                {
                    rankingName += " - ";
                }
                else
                {
                    rankingName += " ";
                }
            }

            // Each band for ranks 7 to 22 reads worldData.ranks_Levels[rank]. worldData is not
            // checked for null, and ranks_Levels must have an entry at that index.
            switch (rank)
            {
                case 7 :
                case 8 :
                case 9 :
                        // The suffix counts down from the configured level count: with
                        // ranks_Levels[8] = 4 and rankSubLevel = 1, outputLevel is 3 and "3rd
                        // Grade" is appended. A higher sub-level moves the ordinal toward 1st.
                        int values = worldData.ranks_Levels[rank];
                        int outputLevel = values - rankSubLevel;
                        // Only outputs 0 to 4 match. Any other value appends nothing, so the
                        // result ends with the separator alone.
                        switch (outputLevel)
                        {
                            // 0 and 1 share "1st Grade", so a sub-level equal to the level count,
                            // or one less, reads the same. A sub-level above the level count gives
                            // a negative output and no suffix.
                            case 0 :
                            case 1 :
                                rankingName += SK.Text("RANKLEVELS_1st_Grade", "1st Grade");
                                break;

                            case 2 :
                                rankingName += SK.Text("RANKLEVELS_2nd_Grade", "2nd Grade");
                                break;

                            case 3 :
                                rankingName += SK.Text("RANKLEVELS_3rd_Grade", "3rd Grade");
                                break;

                            case 4 :
                                rankingName += SK.Text("RANKLEVELS_4th_Grade", "4th Grade");
                                break;   
                        }

                        break;

                case 10 :
                case 11 :
                case 12 :
                case 13 :
                case 14 :
                        // Ranks 10 to 14 use the "Class" wording with the same count-down rule,
                        // covering outputs 0 to 7. For example, ranks_Levels[12] = 6 with
                        // rankSubLevel = 0 gives "6th Class".
                        int valuesC = worldData.ranks_Levels[rank];
                        int outputLevelC = valuesC - rankSubLevel;
                        switch (outputLevelC)
                        {
                            case 0 :
                            case 1 :
                                rankingName += SK.Text("RANKLEVELS_1st_Class", "1st Class");
                                break;

                            case 2 :
                                rankingName += SK.Text("RANKLEVELS_2nd_Class", "2nd Class");
                                break;

                            case 3 :
                                rankingName += SK.Text("RANKLEVELS_3rd_Class", "3rd Class");
                                break;

                            case 4 :
                                rankingName += SK.Text("RANKLEVELS_4th_Class", "4th Class");
                                break;

                            case 5 :
                                rankingName += SK.Text("RANKLEVELS_5th_Class", "5th Class");
                                break;

                            case 6 :
                                rankingName += SK.Text("RANKLEVELS_6th_Class", "6th Class");
                                break;

                            case 7 :
                                rankingName += SK.Text("RANKLEVELS_7th_Class", "7th Class");
                                break;
                        }

                        break;

                case 15 :
                case 16 :
                case 17 :
                case 18 :
                case 19 :
                case 20 :
                        // Ranks 15 to 20 use the "Rank" wording. Outputs 0 to 15 are recognised,
                        // and anything beyond that gets no suffix.
                        int valuesR = worldData.ranks_Levels[rank];
                        int outputLevelR = valuesR - rankSubLevel;
                        switch (outputLevelR)
                        {
                            case 0 :
                            case 1 :
                                rankingName += SK.Text("RANKLEVELS_1st_Rank", "1st Rank");
                                break;

                            case 2 :
                                rankingName += SK.Text("RANKLEVELS_2nd_Rank", "2nd Rank");
                                break;

                            case 3 :
                                rankingName += SK.Text("RANKLEVELS_3rd_Rank", "3rd Rank");
                                break;

                            case 4 :
                                rankingName += SK.Text("RANKLEVELS_4th_Rank", "4th Rank");
                                break;

                            case 5 :
                                rankingName += SK.Text("RANKLEVELS_5th_Rank", "5th Rank");
                                break;

                            case 6 :
                                rankingName += SK.Text("RANKLEVELS_6th_Rank", "6th Rank");
                                break;

                            case 7 :
                                rankingName += SK.Text("RANKLEVELS_7th_Rank", "7th Rank");
                                break;

                            case 8 :
                                rankingName += SK.Text("RANKLEVELS_8th_Rank", "8th Rank");
                                break;

                            case 9 :
                                rankingName += SK.Text("RANKLEVELS_9th_Rank", "9th Rank");
                                break;

                            case 10 :
                                rankingName += SK.Text("RANKLEVELS_10th_Rank", "10th Rank");
                                break;

                            case 11 :
                                rankingName += SK.Text("RANKLEVELS_11th_Rank", "11th Rank");
                                break;

                            case 12 :
                                rankingName += SK.Text("RANKLEVELS_12th_Rank", "12th Rank");
                                break;

                            case 13 :
                                rankingName += SK.Text("RANKLEVELS_13th_Rank", "13th Rank");
                                break;

                            case 14 :
                                rankingName += SK.Text("RANKLEVELS_14th_Rank", "14th Rank");
                                break;

                            case 15 :
                                rankingName += SK.Text("RANKLEVELS_15th_Rank", "15th Rank");
                                break;
                        }
                        break;

                case 21 :
                        // Rank 21 alone uses the "In Line" wording, covering outputs 0 to 25. For
                        // example, ranks_Levels[21] = 10 with rankSubLevel = 7 gives "3rd In
                        // Line".
                        int valuesI = worldData.ranks_Levels[rank];
                        int outputLevelI = valuesI - rankSubLevel;
                        switch (outputLevelI)
                        {
                            case 0 :
                            case 1 :
                                rankingName += SK.Text("RANKLEVELS_1st_In_Line", "1st In Line");
                                break;

                            case 2 :
                                rankingName += SK.Text("RANKLEVELS_2nd_In_Line", "2nd In Line");
                                break;

                            case 3 :
                                rankingName += SK.Text("RANKLEVELS_3rd_In_Line", "3rd In Line");
                                break;

                            case 4 :
                                rankingName += SK.Text("RANKLEVELS_4th_In_Line", "4th In Line");
                                break;

                            case 5 :
                                rankingName += SK.Text("RANKLEVELS_5th_In_Line", "5th In Line");
                                break;

                            case 6 :
                                rankingName += SK.Text("RANKLEVELS_6th_In_Line", "6th In Line");
                                break;

                            case 7 :
                                rankingName += SK.Text("RANKLEVELS_7th_In_Line", "7th In Line");
                                break;

                            case 8 :
                                rankingName += SK.Text("RANKLEVELS_8th_In_Line", "8th In Line");
                                break;

                            case 9 :
                                rankingName += SK.Text("RANKLEVELS_9th_In_Line", "9th In Line");
                                break;

                            case 10 :
                                rankingName += SK.Text("RANKLEVELS_10th_In_Line", "10th In Line");
                                break;

                            case 11 :
                                rankingName += SK.Text("RANKLEVELS_11th_In_Line", "11th In Line");
                                break;

                            case 12 :
                                rankingName += SK.Text("RANKLEVELS_12th_In_Line", "12th In Line");
                                break;

                            case 13 :
                                rankingName += SK.Text("RANKLEVELS_13th_In_Line", "13th In Line");
                                break;

                            case 14 :
                                rankingName += SK.Text("RANKLEVELS_14th_In_Line", "14th In Line");
                                break;

                            case 15 :
                                rankingName += SK.Text("RANKLEVELS_15th_In_Line", "15th In Line");
                                break;

                            case 16 :
                                rankingName += SK.Text("RANKLEVELS_16th_In_Line", "16th In Line");
                                break;

                            case 17 :
                                rankingName += SK.Text("RANKLEVELS_17th_In_Line", "17th In Line");
                                break;

                            case 18 :
                                rankingName += SK.Text("RANKLEVELS_18th_In_Line", "18th In Line");
                                break;

                            case 19 :
                                rankingName += SK.Text("RANKLEVELS_19th_In_Line", "19th In Line");
                                break;

                            case 20 :
                                rankingName += SK.Text("RANKLEVELS_20th_In_Line", "20th In Line");
                                break;

                            case 21 :
                                rankingName += SK.Text("RANKLEVELS_21st_In_Line", "21st In Line");
                                break;

                            case 22 :
                                rankingName += SK.Text("RANKLEVELS_22nd_In_Line", "22nd In Line");
                                break;

                            case 23 :
                                rankingName += SK.Text("RANKLEVELS_23rd_In_Line", "23rd In Line");
                                break;

                            case 24 :
                                rankingName += SK.Text("RANKLEVELS_24th_In_Line", "24th In Line");
                                break;

                            case 25 :
                                rankingName += SK.Text("RANKLEVELS_25th_In_Line", "25th In Line");
                                break;
                        }
                        break;

                case 22 :
                        int valuesCP = worldData.ranks_Levels[rank];
                        // Unlike the other bands, the degree counts up from the sub-level and has
                        // no upper limit or missing case. rankSubLevel 0 gives "Degree 1" and 4
                        // gives "Degree 5". The ranks_Levels entry is still indexed on the line
                        // above, so it must exist.
                        int outputLevelCP = rankSubLevel + 1;  
                        // The number is appended by ToString, not through a text key, so it is the
                        // same for every language key set.
                        rankingName += SK.Text("RANKLEVELS_Degree", "Degree")+" "+outputLevelCP.ToString();
                        break;
            }


            // If no suffix matched, the string may end in " - " or a single space.
            return rankingName;
        }

        /// <summary>
        /// Honour rises by 5,000,000 per sub-rank from a base of 15,000,000 and is capped at
        /// 50,000,000. For example, subRank 3 gives 15,000,000 + 15,000,000 = 30,000,000. The
        /// product is computed in int before being widened to double. A negative subRank gives less
        /// than the base, because there is no lower floor.
        /// </summary>
        public static double calcHonourForCrownPrince(int subRank)
        {
            double requiredHonour = 15000000 + (subRank * (10000000 / 2));
            // The cap is first reached at subRank 7 (15,000,000 + 35,000,000), so every higher
            // sub-rank requires the same 50,000,000.
            if (requiredHonour > 50000000)
            {
                requiredHonour = 50000000;
            }
            return requiredHonour;
        }
    }
}
