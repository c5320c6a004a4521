/*
 * Defines tutorial quest ids, reward type codes and objective flags, and answers lookups over two
 * flat static int tables. questRewards holds rows of four values (quest, reward type, data,
 * amount), and a quest may own several rows. questToStatusFlagMapping holds quest/flag pairs and
 * is searched in either direction. Display text goes through SK.Text, so it follows the loaded
 * localization, with the built-in English as fallback. Quest ids, objective flags (from 10001) and
 * reward types (from 20000) occupy separate number ranges.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CommonTypes
{
    public class Quests
    {
        /// <summary>
        /// Equals the -1 that both flag lookups return on a miss.
        /// </summary>
        public const int NO_QUEST = -1;
        public const int TUTORIAL_BUILD_APPLE_FARM = 1;
        public const int TUTORIAL_BUILD_WOODCUTTER = 2;
        public const int TUTORIAL_RESEARCH_ARTS = 4;
        public const int TUTORIAL_GOTO_HONOUR_TAB = 5;
        public const int TUTORIAL_RANK_SCREEN_PROMOTE = 6;
        public const int TUTORIAL_PLAY_WOODSMANSHIP_CARD = 7;
        public const int TUTORIAL_GOTO_CASTLE_SCREEN = 9;
        public const int TUTORIAL_ENCLOSED_CASTLE = 10;
        public const int TUTORIAL_PLAY_COMPLETE_CASTLE_CARD = 11;
        public const int TUTORIAL_CARD_POINTS = 13;
        public const int TUTORIAL_INCREASING_POPULARITY = 14;
        public const int ENDTUTORIAL_SCOUT_A_RESOURCE_PILE = 15;
        public const int ENDTUTORIAL_ACHIEVE_VETERAN3 = 16;



        /// <summary>
        /// Values for the second column of each questRewards row.
        /// </summary>
        public const int REWARD_TYPE_RESOURCE = 20000;
        public const int REWARD_TYPE_GOLD = 20001;
        public const int REWARD_TYPE_HONOUR = 20002;
        public const int REWARD_TYPE_RESEARCH_POINT = 20003;
        public const int REWARD_TYPE_CARD = 20004;
        public const int REWARD_TYPE_CUSTOM_TUTORIAL_INCOMING_ATTACK = 20005;
        public const int REWARD_TYPE_CARD_POINTS = 20006;
        public const int REWARD_TYPE_FAITH_POINTS = 20007;

        public static string getQuestText(int quest)
        {
            // Ids without a case, such as 3, 8, 12 or NO_QUEST, fall through to a fixed English
            // string that is not localized.
            switch (quest)
            {
                case 1:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_BUILD_APPLE_FARM", "Build an Apple Farm");
                case 2:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_BUILD_WOODCUTTER", "Build a Woodcutter's Hut and a Stone Quarry");
                case 4:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_RESEARCH_ARTS", "Research Arts");
                case 5:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_GOTO_HONOUR_TAB", "Go to the Honour Tab");
                case 6:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_RANK_SCREEN_PROMOTE", "Promote Yourself to Bumpkin");
                case 7:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_PLAY_ORCHARD_CARD", "Play a Woodsmanship Card");
                case 13:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_CARD_POINTS", "Buy a Small Wood Haul Card");
                case 9:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_GOTO_CASTLE_SCREEN", "Go to the Castle Screen");
                case 10:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_ENCLOSED_CASTLE", "Enclose your keep and Upload your castle");
                case 11:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_PLAY_COMPLETE_CASTLE_CARD", "Play a Complete Castle Card");
                case 14:
                    return SK.Text("QUEST_DESCRIPTION_TUTORIAL_INCREASING_POPULARITY", "Increase Popularity using Bribes");
                case 15:
                    return SK.Text("QUEST_DESCRIPTION_ENDTUTORIAL_SCOUT_A_RESOURCE_PILE", "Scout a resource Pile");
                case 16:
                    return SK.Text("QUEST_DESCRIPTION_ENDTUTORIAL_ACHIEVE_VETERAN3", "Achieve the rank of Kingdoms veteran level 3");
            }
            return "Unknown Quest";
        }

        /// <summary>
        /// One decoded questRewards row. data depends on type: a resource id for resources, a card
        /// id for cards, 0 in the table otherwise. explanation stays empty unless text was
        /// requested.
        /// </summary>
        public class QuestReward
        {
            public int type = -1;
            public int data = -1;
            public int amount = 0;
            public String explanation = String.Empty;
        }

        public static List<QuestReward> getQuestRewards(int quest, bool createText, NumberFormatInfo nfi)
        {
            List<QuestReward> result = new List<QuestReward>();
            // Length / 4 counts whole rows only, and every row is checked, so all rewards of a
            // quest come back in table order; quest 2 yields data 6 amount 300, then data 7 amount
            // 100.
            for (int i = 0; i < (questRewards.Length / (4)); i++)
            {
                if (questRewards[i * 4] == quest)
                {
                    QuestReward qr = new QuestReward();
                    qr.type = questRewards[i * 4 + 1];
                    qr.data = questRewards[i * 4 + 2];
                    qr.amount = questRewards[i * 4 + 3];
                    // Text is built only when asked for and a number format is supplied; otherwise
                    // explanation stays empty.
                    if (createText && nfi != null)
                    {
                        // Types with no case here, such as REWARD_TYPE_FAITH_POINTS, keep an empty
                        // explanation.
                        switch (qr.type)
                        {
                            case REWARD_TYPE_RESOURCE:
                                // The N format applies nfi's digit grouping and decimal digits to
                                // the amount.
                                qr.explanation = qr.amount.ToString("N", nfi)
                                    + " " + VillageBuildingsData.getResourceNames(qr.data);
                                break;
                            case REWARD_TYPE_HONOUR:
                                qr.explanation = qr.amount.ToString("N", nfi)
                                    + " " + SK.Text("GENERIC_Honour", "Honour");
                                break;
                            case REWARD_TYPE_GOLD:
                                qr.explanation = qr.amount.ToString("N", nfi)
                                    + " " + SK.Text("GENERIC_Gold", "Gold");
                                break;
                            case REWARD_TYPE_RESEARCH_POINT:
                                {
                                    // A single point uses its own singular string instead of the
                                    // number plus plural label.
                                    if (qr.amount == 1)
                                    {
                                        qr.explanation = SK.Text("QUEST_1_Research_Points", "1 Research Point");
                                    }
                                    else
                                    {
                                        qr.explanation = qr.amount.ToString("N", nfi)
                                            + " " + SK.Text("QUEST_X_Research_Points", "Research Points");
                                    }
                                }
                                break;
                            case REWARD_TYPE_CARD:
                                // Card data 4113 gets a fixed token label; any other card id is
                                // described through CardTypes.
                                if (qr.data == 4113)
                                {
                                    qr.explanation = SK.Text("QUEST_3_Day_Premium", "2 Day Premium Token");
                                }
                                else
                                {
                                    qr.explanation = SK.Text("GENERIC_Card", "Card") + " : " + CardTypes.getDescriptionFromCard(qr.data);
                                }
                                break;
                            case REWARD_TYPE_CARD_POINTS:
                                qr.explanation = qr.amount.ToString("N", nfi)
                                                                    + " " + SK.Text("GENERIC_Card_Points", "Card Points");
                                break;
                            // The amount is not shown for this type, only a fixed label.
                            case REWARD_TYPE_CUSTOM_TUTORIAL_INCOMING_ATTACK:
                                qr.explanation = SK.Text("QUEST_Small_Incoming_Attack", "Small incoming attack");
                                break;
                        }
                    }
                    result.Add(qr);
                }
            }
            return result;
        }

        /// <summary>
        /// Same row layout as questRewards, but read from a caller-supplied array, and no
        /// explanation text is built.
        /// </summary>
        public static List<QuestReward> getQuestRewards(int quest, int[] mobileQuestRewards)
        {
            List<QuestReward> result = new List<QuestReward>();
            for (int i = 0; i < (mobileQuestRewards.Length / (4)); i++)
            {
                if (mobileQuestRewards[i * 4] == quest)
                {
                    QuestReward qr = new QuestReward();
                    qr.type = mobileQuestRewards[i * 4 + 1];
                    qr.data = mobileQuestRewards[i * 4 + 2];
                    qr.amount = mobileQuestRewards[i * 4 + 3];
                    result.Add(qr);
                }
            }
            return result;
        }

        public static int getQuestObjectiveFlag(int quest)
        {
            // Returns the flag of the first pair whose quest matches, so TUTORIAL_CARD_POINTS
            // gives BUY_WOOD_HAUL_CARD; quests not in the table give -1.
            for (int i = 0; i < questToStatusFlagMapping.Length / 2; i++)
            {
                if (questToStatusFlagMapping[i * 2] == quest)
                {
                    return questToStatusFlagMapping[i * 2 + 1];
                }
            }
            return -1;
        }

        /// <summary>
        /// Reverse of getQuestObjectiveFlag: matches on the flag column and returns the paired
        /// quest, or -1.
        /// </summary>
        public static int getQuestFromObjectiveFlag(int objective)
        {
            for (int i = 0; i < questToStatusFlagMapping.Length / 2; i++)
            {
                if (questToStatusFlagMapping[i * 2 + 1] == objective)
                {
                    return questToStatusFlagMapping[i * 2];
                }
            }
            return -1;
        }

        /// <summary>
        /// Pairs of quest id then flag; the length must stay even, since both lookups read i * 2
        /// and i * 2 + 1.
        /// </summary>
        static int[] questToStatusFlagMapping
            = new int[]{
                 TUTORIAL_GOTO_HONOUR_TAB, QuestStatusFlags.HONOUR_TAB_VISITED,
                 TUTORIAL_PLAY_WOODSMANSHIP_CARD, QuestStatusFlags.PLAY_WOODSMANSHIP_CARD,
                 TUTORIAL_CARD_POINTS, QuestStatusFlags.BUY_WOOD_HAUL_CARD,
                 TUTORIAL_INCREASING_POPULARITY, QuestStatusFlags.TAX_RATE_CHANGED,
                 TUTORIAL_GOTO_CASTLE_SCREEN, QuestStatusFlags.GOTO_CASTLE_SCREEN,
                 TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, QuestStatusFlags.PLAY_COMPLETE_CASTLE_CARD,
                 ENDTUTORIAL_SCOUT_A_RESOURCE_PILE, QuestStatusFlags.SCOUT_RESOURCE_PILE
        };

        /// <summary>
        /// Rows of four values: quest, reward type, data, amount. Each row must be complete, since
        /// values left over beyond a multiple of four are never read.
        /// </summary>
        static int[] questRewards = new int[]
        {
        TUTORIAL_BUILD_APPLE_FARM, REWARD_TYPE_RESOURCE, 13, 200,
        TUTORIAL_BUILD_WOODCUTTER, REWARD_TYPE_RESOURCE, 6, 300,
        TUTORIAL_BUILD_WOODCUTTER, REWARD_TYPE_RESOURCE, 7, 100,
        TUTORIAL_RESEARCH_ARTS, REWARD_TYPE_RESEARCH_POINT, 0, 1,
        TUTORIAL_GOTO_HONOUR_TAB, REWARD_TYPE_HONOUR, 0, 10,
        TUTORIAL_RANK_SCREEN_PROMOTE, REWARD_TYPE_CARD, 769, 0,
        TUTORIAL_PLAY_WOODSMANSHIP_CARD, REWARD_TYPE_CARD_POINTS, 0, 7,
        TUTORIAL_CARD_POINTS, REWARD_TYPE_CARD, 4113, 0,
        TUTORIAL_INCREASING_POPULARITY,REWARD_TYPE_GOLD, 0, 100,
        TUTORIAL_GOTO_CASTLE_SCREEN, REWARD_TYPE_RESOURCE, 6, 500,
        TUTORIAL_ENCLOSED_CASTLE, REWARD_TYPE_CARD, 3201, 0,
        TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, REWARD_TYPE_RESOURCE,	6, 500,
        TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, REWARD_TYPE_RESOURCE,	7, 500,
        TUTORIAL_PLAY_COMPLETE_CASTLE_CARD, REWARD_TYPE_CUSTOM_TUTORIAL_INCOMING_ATTACK, 0, 15,

        ENDTUTORIAL_SCOUT_A_RESOURCE_PILE, REWARD_TYPE_RESOURCE,	6, 300,
        ENDTUTORIAL_SCOUT_A_RESOURCE_PILE, REWARD_TYPE_RESOURCE,	7, 200,
        ENDTUTORIAL_ACHIEVE_VETERAN3, REWARD_TYPE_GOLD , 0, 100
        };
    }


    /// <summary>
    /// Objective flags paired with quests in questToStatusFlagMapping.
    /// </summary>
    public class QuestStatusFlags
    {
        public const int HONOUR_TAB_VISITED = 10001;
        public const int PLAY_WOODSMANSHIP_CARD = 10002;
        public const int TAX_RATE_CHANGED = 10003;
        public const int GOTO_CASTLE_SCREEN = 10004;
        public const int PLAY_COMPLETE_CASTLE_CARD = 10005;
        public const int SCOUT_RESOURCE_PILE = 10006;
        public const int BUY_WOOD_HAUL_CARD = 10007;
    }
}
