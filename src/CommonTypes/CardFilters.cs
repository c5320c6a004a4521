/*
 * Maps integer card filter codes to display names, each passing a CARDFILTER_ key and its English
 * text to SK.Text. getName covers the small constants declared here. getName2 uses a separate
 * scheme: a power of two for each category plus a small offset for each subcategory. Both methods
 * return an empty string for any code they do not list. Matching is by exact value, never by bit
 * tests, so a code that combines several bits gets no name.
 */
using System;

namespace CommonTypes
{
    public class CardFilters
    {
        /// <summary>
        /// getName names 0 as NONE, while getName2 reads the same 0 as ALL.
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// Codes 1 to 12 are the top-level filters, and getName has a case for each of them.
        /// </summary>
        public const int Special = 1;
        public const int Castle = 2;
        public const int Food = 3;
        public const int Resources = 4;
        public const int Weapons = 5;
        public const int Honour = 6;
        public const int Trading = 7;
        public const int Research = 8;
        public const int Religion = 9;
        public const int Scouting = 10;
        public const int Army = 11;
        public const int Industry = 12;

        /// <summary>
        /// getName has no case for codes 101 to 110, so it returns an empty string for them.
        /// getName2 does not match them either: Bread (102) also gives an empty string there.
        /// </summary>
        public const int Weapons2 = 101;
        public const int Bread = 102;
        public const int Fish = 103;
        public const int Apples = 104;
        public const int Cheese = 105;
        public const int Meat = 106;
        public const int Veg = 107;
        public const int Ale = 108;
        public const int Specialist = 109;
        public const int Parish = 110;

        public static string getName(Int32 filter)
        {
            // Starting from string.Empty makes unmatched codes return an empty string rather than
            // null.
            string ret = string.Empty;
            switch (filter)
            {
                case None: ret = SK.Text("CARDFILTER_NONE", "NONE"); break;
                case Special: ret = SK.Text("CARDFILTER_SPECIAL", "SPECIAL"); break;
                case Castle: ret = SK.Text("CARDFILTER_CASTLE", "CASTLE"); break;
                case Food: ret = SK.Text("CARDFILTER_FOOD", "FOOD"); break;
                case Resources: ret = SK.Text("CARDFILTER_RESOURCES", "RESOURCES"); break;
                case Weapons: ret = SK.Text("CARDFILTER_WEAPONS", "WEAPONS"); break;
                case Honour: ret = SK.Text("CARDFILTER_HONOUR", "HONOUR"); break;
                case Trading: ret = SK.Text("CARDFILTER_TRADING", "TRADING"); break;
                case Research: ret = SK.Text("CARDFILTER_RESEARCH", "RESEARCH"); break;
                case Religion: ret = SK.Text("CARDFILTER_RELIGION", "RELIGION"); break;
                case Scouting: ret = SK.Text("CARDFILTER_SCOUTING", "SCOUTING"); break;
                case Army: ret = SK.Text("CARDFILTER_ARMY", "ARMY"); break;
                case Industry: ret = SK.Text("CARDFILTER_INDUSTRY", "INDUSTRY"); break;
            }
            return ret;
        }
        /// <summary>
        /// Takes codes from a different scheme than the constants above, so passing Food (3) here
        /// returns an empty string.
        /// </summary>
        public static string getName2(Int32 filter)
        {
            string ret = string.Empty;
            switch (filter)
            {
                case 0:
                    ret = SK.Text("CARDFILTER_ALL", "ALL"); break;

                // Bits 19 to 21 stand alone with no subcategories: PARISH is 524288, RECENT
                // 1048576 and PLAYABLE 2097152.
                case (1 << 19):
                    ret = SK.Text("CARDFILTER_PARISH", "PARISH"); break;
                case (1 << 20):
                    ret = SK.Text("CARDFILTER_RECENT", "RECENT"); break;
                case (1 << 21):
                    ret = SK.Text("CARDFILTER_PLAYABLE", "PLAYABLE"); break;

                // Each category is one bit from 12 to 18, and its subcategories add an offset. For
                // example, (1 << 12) + 3 is 4096 + 3 = 4099, which gives MEAT. Offsets go no
                // higher than 8, far below the next bit, so no two cases collide.
                case (1 << 12):
                    ret = SK.Text("CARDFILTER_FOOD", "FOOD"); break;
                case (1 << 12) + 1:
                    ret = SK.Text("CARDFILTER_APPLES", "APPLES"); break;
                case (1 << 12) + 2:
                    ret = SK.Text("CARDFILTER_CHEESE", "CHEESE"); break;
                case (1 << 12) + 3:
                    ret = SK.Text("CARDFILTER_MEAT", "MEAT"); break;
                case (1 << 12) + 4:
                    ret = SK.Text("CARDFILTER_BREAD", "BREAD"); break;
                case (1 << 12) + 5:
                    ret = SK.Text("CARDFILTER_VEG", "VEGETABLES"); break;
                case (1 << 12) + 6:
                    ret = SK.Text("CARDFILTER_FISH", "FISH"); break;
                case (1 << 12) + 7:
                    ret = SK.Text("CARDFILTER_ALE", "ALE"); break;

                // Resources use bit 13 (8192), so WOOD is 8193 and PITCH is 8196.
                case (1 << 13):
                    ret = SK.Text("CARDFILTER_RESOURCES", "RESOURCES"); break;
                case (1 << 13) + 1:
                    ret = SK.Text("CARDFILTER_WOOD", "WOOD"); break;
                case (1 << 13) + 2:
                    ret = SK.Text("CARDFILTER_STONE", "STONE"); break;
                case (1 << 13) + 3:
                    ret = SK.Text("CARDFILTER_IRON", "IRON"); break;
                case (1 << 13) + 4:
                    ret = SK.Text("CARDFILTER_PITCH", "PITCH"); break;

                // Bit 15 (32768) is listed before bit 14, but case order in a switch does not
                // affect which case matches.
                case (1 << 15):
                    ret = SK.Text("CARDFILTER_WEAPONS", "WEAPONS"); break;
                case (1 << 15) + 1:
                    ret = SK.Text("CARDFILTER_BOWS", "BOWS"); break;
                case (1 << 15) + 2:
                    ret = SK.Text("CARDFILTER_PIKES", "PIKES"); break;
                case (1 << 15) + 3:
                    ret = SK.Text("CARDFILTER_ARMOUR", "ARMOUR"); break;
                case (1 << 15) + 4:
                    ret = SK.Text("CARDFILTER_SWORDS", "SWORDS"); break;
                case (1 << 15) + 5:
                    ret = SK.Text("CARDFILTER_CATAPULTS", "CATAPULTS"); break;

                // Bit 14 is 16384, and its offsets reach 8, so SILK is 16392.
                case (1 << 14):
                    ret = SK.Text("CARDFILTER_BANQUET", "BANQUETING GOODS"); break;
                case (1 << 14) + 1:
                    ret = SK.Text("CARDFILTER_VENISON", "VENISON"); break;
                case (1 << 14) + 2:
                    ret = SK.Text("CARDFILTER_FURNITURE", "FURNITURE"); break;
                case (1 << 14) + 3:
                    ret = SK.Text("CARDFILTER_METALWARE", "METALWARE"); break;
                case (1 << 14) + 4:
                    ret = SK.Text("CARDFILTER_CLOTHES", "CLOTHES"); break;
                case (1 << 14) + 5:
                    ret = SK.Text("CARDFILTER_WINE", "WINE"); break;
                case (1 << 14) + 6:
                    ret = SK.Text("CARDFILTER_SALT", "SALT"); break;
                case (1 << 14) + 7:
                    ret = SK.Text("CARDFILTER_SPICES", "SPICES"); break;
                case (1 << 14) + 8:
                    ret = SK.Text("CARDFILTER_SILK", "SILK"); break;

                // Castle entries use bit 16 (65536). CONSTRUCTION AND REPAIR here has a different
                // code and key from the CONSTRUCTION entry under bit 18.
                case (1 << 16):
                    ret = SK.Text("CARDFILTER_CASTLE", "CASTLE"); break;
                case (1 << 16) + 1:
                    ret = SK.Text("CARDFILTER_CASTLE_CONSTRUCTION", "CONSTRUCTION AND REPAIR"); break;
                case (1 << 16) + 2:
                    ret = SK.Text("CARDFILTER_DEFENCES", "DEFENCES"); break;
                case (1 << 16) + 3:
                    ret = SK.Text("CARDFILTER_WALLS", "WALLS AND TOWER STRENGTH"); break;
                case (1 << 16) + 4:
                    ret = SK.Text("CARDFILTER_KNIGHTS", "KNIGHTS"); break;

                // Bit 17 is 131072, so SCOUTING here is 131073, while getName uses Scouting = 10
                // for the same key.
                case (1 << 17):
                    ret = SK.Text("CARDFILTER_ARMY", "ARMY"); break;
                case (1 << 17) + 1:
                    ret = SK.Text("CARDFILTER_SCOUTING", "SCOUTING"); break;
                case (1 << 17) + 2:
                    ret = SK.Text("CARDFILTER_SPEED", "SPEED"); break;
                case (1 << 17) + 3:
                    ret = SK.Text("CARDFILTER_RECRUITING", "RECRUITING"); break;
                case (1 << 17) + 4:
                    ret = SK.Text("CARDFILTER_TROOPS", "TROOPS"); break;
                case (1 << 17) + 5:
                    ret = SK.Text("CARDFILTER_STRATEGY", "STRATEGY AND DIPLOMACY"); break;

                // Bit 18 (262144) groups the specialist subcategories, which run up to
                // CONSTRUCTION at 262152.
                case (1 << 18):
                    ret = SK.Text("CARDFILTER_SPECIALIST", "SPECIALIST"); break;
                case (1 << 18) + 1:
                    ret = SK.Text("CARDFILTER_TRADE", "TRADE"); break;
                case (1 << 18) + 2:
                    ret = SK.Text("CARDFILTER_RELIGION", "RELIGION"); break;
                case (1 << 18) + 3:
                    ret = SK.Text("CARDFILTER_HONOUR", "HONOUR"); break;
                case (1 << 18) + 4:
                    ret = SK.Text("CARDFILTER_GOLD", "GOLD"); break;
                case (1 << 18) + 5:
                    ret = SK.Text("CARDFILTER_POP", "POPULARITY AND POPULATION"); break;
                case (1 << 18) + 6:
                    ret = SK.Text("CARDFILTER_RESEARCH", "RESEARCH"); break;
                case (1 << 18) + 7:
                    ret = SK.Text("CARDFILTER_CAPACITY", "CAPACITY"); break;
                case (1 << 18) + 8:
                    ret = SK.Text("CARDFILTER_CONSTRUCTION", "CONSTRUCTION"); break;
            }
            // A combined value such as (1 << 12) | (1 << 13), which is 12288, matches no case and
            // returns an empty string.
            return ret;
        }
    }
}
