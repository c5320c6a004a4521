/*
 * Tracks a player's veteran level, which of ten veteran stages are set, and when the next free
 * card is due. A server snapshot (next card time and server time) is stored with the local UTC
 * time at which it was taken. The countdown can then run on the local clock without asking the
 * server again. The per-level card interval comes from the shared static veteranFreeCardsDuration
 * table, which must be filled before any per-week or duration method runs.
 */
using System;
using System.Collections.Generic;

namespace CommonTypes
{
    public class FreeCardsData
    {
        protected int currentVeteranLevel = 0;
        /// <summary>
        /// One flag per stage 0 to 9, the same range getDescription labels; createFreeCardData
        /// copies into it only from an array of exactly this length.
        /// </summary>
        protected bool[] veteranStages = new bool[10];

        protected DateTime serverNextCardDateTime = DateTime.MinValue;
        protected DateTime serverCurrentDateTime = DateTime.MinValue;
        protected DateTime localDateTime = DateTime.MinValue;

        /// <summary>
        /// Static and shared by all instances; a level missing from it counts as giving no free
        /// cards.
        /// </summary>
        public static Dictionary<int, int> veteranFreeCardsDuration;  // seconds for each veteran level
        private const int SECONDS_IN_WEEK = 60 * 60 * 24 * 7;

        public FreeCardsData()
        {

        }

        public int CurrentVeteranLevel { get { return currentVeteranLevel; } }
        public bool[] VeteranStages { get { return veteranStages; } }


        public TimeSpan timeUntilNextFreeCard()
        {
            if (serverNextCardDateTime == DateTime.MinValue)
            {
                // No next card time was set, so a 1000-day span keeps the card far in the future.
                return new TimeSpan(1000, 0, 0, 0);
            }
            // Example: server next time 12:00 and server time 11:00 give 60 minutes; if 20 local
            // minutes passed since the snapshot, 40 minutes remain.
            TimeSpan ts = serverNextCardDateTime - serverCurrentDateTime;
            TimeSpan localdiff = DateTime.UtcNow - localDateTime;
            ts -= localdiff;
            // Clamp to zero so an overdue card reads as available now rather than as a negative
            // span.
            if (ts.TotalSeconds <= 0)
            {
                return new TimeSpan(0);
            }
            return ts;
        }

        public static FreeCardsData createFreeCardData(int currentLevel, bool[] stages, DateTime nextCardTime,
            DateTime serverTime)
        {
            FreeCardsData fcd = new FreeCardsData();
            fcd.currentVeteranLevel = currentLevel;
            fcd.serverCurrentDateTime = serverTime;
            fcd.serverNextCardDateTime = nextCardTime;
            fcd.localDateTime = DateTime.UtcNow;
            // Any other length leaves every stage false.
            if (stages.Length == 10)
            {
                for (int i = 0; i < 10; i++)
                {
                    fcd.veteranStages[i] = stages[i];
                }
            }
            return fcd;
        }

        public static FreeCardsData createFakeFreeCardData()
        {
            FreeCardsData fcd = new FreeCardsData();
            fcd.currentVeteranLevel = 1;
            // All three times are equal, so timeUntilNextFreeCard returns zero at once.
            fcd.serverCurrentDateTime = DateTime.UtcNow;
            fcd.serverNextCardDateTime = DateTime.UtcNow;
            fcd.localDateTime = DateTime.UtcNow;
            fcd.veteranStages[0] = true;
            fcd.veteranStages[1] = true;
            fcd.veteranStages[2] = true;
            fcd.veteranStages[4] = true;
            fcd.veteranStages[5] = true;
            return fcd;
        }

        public void fakeAdvance()
        {
            if (CurrentVeteranLevel < 9)
            {
                currentVeteranLevel++;
                // Setting the next card time to the snapshot's server time drives the remaining
                // time to zero, so a card is due immediately; the level stops at 9.
                serverNextCardDateTime = serverCurrentDateTime;
            }
        }

        public int freeCardsPerWeek()
        {
            return freeCardsPerWeek(CurrentVeteranLevel);
        }

        public int freeCardsPerWeek(int veteranLevel)
        {
            if (veteranLevel == 0 || !veteranFreeCardsDuration.ContainsKey(veteranLevel))
            {
                return 0;
            }
            // Integer division: a duration of 86400 seconds gives 604800 / 86400 = 7 cards a week,
            // and 100000 seconds gives 6.
            return SECONDS_IN_WEEK / veteranFreeCardsDuration[veteranLevel];
        }

        public double /* in hours */ durationHours()
        {
            if (currentVeteranLevel == 0 || !veteranFreeCardsDuration.ContainsKey(currentVeteranLevel))
            {
                return 0;
            }
            // Divided as integers before widening to double, so 5400 seconds yields 1, not 1.5.
            return veteranFreeCardsDuration[currentVeteranLevel] / 3600;
        }

        public int durationSeconds()
        {
            if (currentVeteranLevel == 0 || !veteranFreeCardsDuration.ContainsKey(currentVeteranLevel))
            {
                return 0;
            }
            return veteranFreeCardsDuration[currentVeteranLevel];
        }
        
        public static string getDescription(int veteranLevel)
        {
            // Levels 0 to 9 each get a localized label, rank labels carry a fixed number in
            // parentheses, and any other level gives an empty string.
            switch (veteranLevel)
            {
                case 0:
                    return SK.Text("FreeCardsPanel__Site_Village", "Site Village");
                case 1:
                    return SK.Text("FreeCardsPanel_Rank_Yokel", "Get to Rank of Yokel") + " (3)";
                case 2:
                    return SK.Text("FreeCardsPanel_Rank_Villein", "Get to Rank of Villein") + " (6)";
                case 3:
                    return SK.Text("FreeCardsPanel_First_Purchase_Crowns", "First Purchase of Crowns");
                case 4:
                    return SK.Text("FreeCardsPanel_Rank_Commoner", "Get to Rank of Commoner") + " (9)";
                case 5:
                    return SK.Text("FreeCardsPanel_Donate_Resources", "Donate Resources to your Parish Capital");
                case 6:
                    return SK.Text("FreeCardsPanel_Rank_Yeoman", "Get to Rank of Yeoman") + " (11)";
                case 7:
                    return SK.Text("FreeCardsPanel_Factions", "Create or Join a Faction");
                case 8:
                    return SK.Text("FreeCardsPanel_Second_Crowns", "Second purchase of Crowns");
                case 9:
                    return SK.Text("FreeCardsPanel_Rank_Squire", "Get to Rank of Squire") + " (15)";
                default:
                    return String.Empty;
            }
        }
    }
}
