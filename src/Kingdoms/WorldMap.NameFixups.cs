/*
 * Overwrites place names in the loaded world map data with corrected spellings, choosing the set
 * of corrections by the current map's data file name. fixupNames reads the map type, runs the
 * block for the matching file, and changes the shared villageList, regionList, countyList,
 * provincesList and countryList entries in place, so it can only run once those lists hold the
 * current map's data. Most corrections go through fixupParishName, which renames a village and its
 * parish region together. A small helper builds a Triangle from three WorldPoints, and a read-only
 * property exposes the smallMapFont flag.
 */
using System;

using UnityEngine;


namespace Kingdoms
{
    public partial class WorldMap
    {
        /// <summary>
        /// Applies hard-coded name corrections for the active map. Each block is a separate if with
        /// no else, so the blocks run in source order, but a map name can match only one of them,
        /// because each compares against a different file name. Every index must exist in the
        /// loaded lists, or the indexing throws.
        /// </summary>
        private void fixupNames()
        {
            // Looks up the map type record for currentMapType; only its mapName is used below to
            // pick the correction block.
            var wt = GameEngine.Instance.WorldMapTypesData.getMapData(currentMapType);
            // Both sides are lower-cased, so the file name matches whatever its case: "DE.WMPDATA"
            // or "de.wmpdata" both select this block.
            if (wt.mapName.ToLower() == "de.wmpData".ToLower())
            {
                // Each call takes a parish (region) index, then a village index, then the name to
                // write into both. Here region 2288 and village 63395 both become "Milovice".
                fixupParishName(2288, 63395, "Milovice");
                fixupParishName(1251, 35200, "Český Krumlov");
                fixupParishName(2165, 60225, "Lazec");
                fixupParishName(886, 25428, "Samtens");
                fixupParishName(4145, 111386, "Bergen auf Rügen");
                fixupParishName(2162, 60189, "Groß Kordshagen");
                fixupParishName(1855, 51571, "Gransee");
                fixupParishName(4027, 108332, "Oßnig");
                fixupParishName(762, 21819, "Tietzow");
                fixupParishName(706, 20155, "Wustermark");
                fixupParishName(3065, 84108, "Spremberg");
                fixupParishName(2255, 62603, "Lieske");
                fixupParishName(1040, 29069, "Welzow");
                fixupParishName(2636, 72969, "Großräschen");
                // Another parish also gets the name "Spremberg". Names are not required to be
                // unique, so two regions and two villages end up with the same text.
                fixupParishName(792, 22556, "Spremberg");
                fixupParishName(3588, 98158, "Lugau");
                fixupParishName(35, 838, "Sayda");
                fixupParishName(3372, 92181, "Großenhain");
                fixupParishName(1364, 38191, "Starý Mateřov");
                fixupParishName(489, 13973, "Stavenhagen");
                fixupParishName(1117, 31347, "Lemberg");
                fixupParishName(3169, 86633, "Marienbaum");
                fixupParishName(2350, 65035, "Geeste");
                fixupParishName(1002, 28093, "Lastrup");
                fixupParishName(3394, 92600, "Markhausen");
                fixupParishName(1903, 53366, "Barßel");
                fixupParishName(134, 3889, "Leer");
                fixupParishName(700, 19945, "Dörverden");
                fixupParishName(3549, 97013, "Hoya");
                fixupParishName(81, 2493, "Strüth");
                fixupParishName(3310, 90139, "Nackenheim");
                fixupParishName(3003, 82636, "Hammersbach");
                fixupParishName(760, 21778, "Grenderich");
                fixupParishName(1164, 32535, "Blankenrath");
                fixupParishName(1064, 29645, "Beltheim");
                fixupParishName(372, 10174, "Stocksee");
                fixupParishName(1774, 49198, "Scharbeutz");
                fixupParishName(1803, 50090, "Potsdam");
                fixupParishName(3058, 83939, "Golßen");
                fixupParishName(1799, 49961, "Dahme-Spreewald");
                fixupParishName(1078, 30061, "Treuenbrietzen");
                fixupParishName(1824, 50711, "Hohenseefeld");
                fixupParishName(648, 18509, "Jessen");
                fixupParishName(624, 17930, "Sonnewalde");
                fixupParishName(3854, 104394, "Droyßig");
                fixupParishName(2251, 62489, "Rohr");
                fixupParishName(2051, 57386, "Martigny");
                fixupParishName(958, 26999, "Amberg-Sulzbach");
                fixupParishName(3900, 105547, "Amberg");
                fixupParishName(4183, 112373, "Ebersdorf");
                fixupParishName(1810, 50324, "Bad Bederkesa");
                fixupParishName(271, 7487, "Osnabrück");
                fixupParishName(4042, 108662, "Fürstenau");
                fixupParishName(4053, 108895, "Vörden");
                fixupParishName(1312, 36972, "Bad Holzhausen");
                fixupParishName(3201, 87470, "Spenge");
                fixupParishName(1784, 49433, "Löhne");
                fixupParishName(3990, 107532, "Steinegge");
                fixupParishName(757, 21657, "Porta Westfalica");
                fixupParishName(2229, 61985, "Auetal");
                fixupParishName(2200, 61308, "Merxhausen");
                fixupParishName(1880, 52315, "Schwarmstedt");
                fixupParishName(3066, 84109, "Bad Essen");
                fixupParishName(3160, 86407, "Hemke");
                fixupParishName(890, 25572, "Tábor");
                fixupParishName(4241, 113638, "Rok");
                fixupParishName(3093, 84820, "Bad Gandersheim");
                fixupParishName(253, 6915, "Dannenberg");
                fixupParishName(3353, 91736, "Lübbow");

                // County and province names are set directly on the area entries; no village or
                // parish is touched by these lines.
                countyList[6].areaName = "Braunschweig-Lüneburg";

                // Indexes 9 and 10 are used as they stand, with no "- 1" adjustment.
                provincesList[9].areaName = "Böhmen";
                provincesList[10].areaName = "Mähren";

            }
            if (wt.mapName.ToLower() == "fr.wmpData".ToLower())
            {
                fixupParishName(3633, 105754, "Aubépine");

                // This parish and village pair is renamed again further down this block to
                // "Lévignac". That later call runs after this one, so "Lévignac" is the name that
                // remains.
                fixupParishName(952, 28077, "Uza");
                fixupParishName(1778, 53102, "Fontvieille");
                fixupParishName(1892, 56377, "Fourques");
                fixupParishName(3603, 104868, "Camargue");
                fixupParishName(994, 29154, "La Dynamite");
                fixupParishName(1007, 29559, "Pioch Badet");
                fixupParishName(1552, 46259, "Marignane");
                fixupParishName(1567, 46488, "Saint-Laurent d'Aigouze");

                fixupParishName(3158, 92105, "Desvres");

                fixupParishName(928, 27252, "Diksmuide");
                fixupParishName(2331, 68423, "Arendonk");
                fixupParishName(3707, 107765, "Dessel");
                fixupParishName(339, 10307, "Simmerath");
                fixupParishName(3888, 113266, "Hachiville");
                fixupParishName(281, 8155, "Germingen");
                fixupParishName(3491, 101446, "Montreux");
                fixupParishName(2357, 69163, "Mouthe");
                fixupParishName(3621, 105473, "Moissey");
                fixupParishName(1156, 34122, "La Giettaz");
                fixupParishName(3331, 96846, "Lanslevillard");
                fixupParishName(2871, 84197, "Le Lautaret");
                fixupParishName(2412, 70382, "Le Freney-d'Oisans");
                fixupParishName(211, 5780, "Mont Thabor");
                fixupParishName(3160, 92152, "Saint-Laurent-en-Beaumont");
                fixupParishName(17, 404, "Orcières");
                fixupParishName(2378, 69628, "La Martre");
                fixupParishName(3715, 108295, "Cuers");
                fixupParishName(2739, 80545, "Vauvenargues");
                fixupParishName(719, 21432, "Riez");
                fixupParishName(1003, 29435, "Le Liouquet");
                fixupParishName(3219, 93590, "Murat-sur-Vèbre");
                fixupParishName(248, 6896, "Le Marguès");
                fixupParishName(1865, 55509, "Sainte-Foi");
                fixupParishName(1259, 37483, "Saint Etienne de Baïgorry");
                fixupParishName(952, 28077, "Lévignac");
                fixupParishName(1934, 57380, "Contis Plage");
                fixupParishName(539, 16126, "Garein");
                fixupParishName(3169, 92380, "Sanguinet");
                fixupParishName(1924, 56991, "Lugos");
                fixupParishName(290, 8316, "Cazaux");
                fixupParishName(2970, 87091, "Le Pilat");
                fixupParishName(1436, 43119, "Lugos");
                fixupParishName(696, 20792, "Audenge");
                fixupParishName(790, 23367, "Saumos");
                fixupParishName(1181, 34850, "Lesparre-Médoc");
                fixupParishName(1455, 43735, "Trébivan");
                fixupParishName(3520, 102414, "Guiscriff");
                fixupParishName(2163, 63489, "Rosporden");
                fixupParishName(2255, 65775, "Plouasne");
                fixupParishName(575, 17435, "Villenauxe-la-Grande");
                fixupParishName(1515, 45219, "Nemours");
                // The same pair is written again later in this block as "Fontenouilles", which
                // overwrites "Charny" because the calls run in order.
                fixupParishName(2754, 81141, "Charny");
                fixupParishName(2936, 85807, "Saint Gondon");
                fixupParishName(3012, 88362, "Ménestreau-en-Villette");
                fixupParishName(3653, 106284, "La Brosse");
                fixupParishName(1712, 51032, "Ménétréol-sur-Sauldre");
                fixupParishName(2084, 61426, "Saulieu");
                fixupParishName(2522, 73279, "Evron");
                fixupParishName(295, 8335, "Oudenaarde");
                fixupParishName(2964, 86839, "Bièvre");
                fixupParishName(193, 5277, "Eprave");
                fixupParishName(2171, 63715, "Etalle");
                fixupParishName(405, 11986, "Paulhenc");
                fixupParishName(1599, 47396, "Froidchapelle");
                fixupParishName(1017, 29861, "Momignies");
                fixupParishName(3566, 103690, "Sivry-Rance");
                fixupParishName(843, 24899, "Bièvre");
                fixupParishName(2048, 60392, "Jodoigne");
                fixupParishName(1258, 37476, "Fontenois-la-Ville");
                fixupParishName(614, 18330, "Ninove");
                fixupParishName(1535, 45754, "Landos");
                fixupParishName(3017, 88448, "Mallemort");
                fixupParishName(3897, 113669, "La Trimouille");
                fixupParishName(3778, 110225, "Saint-Germain-de-la-Coudre");
                fixupParishName(1141, 33761, "Hastière-par-dela");
                fixupParishName(105, 2957, "Aragnouet");
                fixupParishName(2143, 62832, "Thermes Maguoac");
                fixupParishName(1098, 32229, "Gavarnie");
                fixupParishName(71, 1735, "Castelnau-Rivière-Basse");
                fixupParishName(2679, 78363, "Barèges");
                fixupParishName(2010, 59464, "Cauterets");
                fixupParishName(332, 9563, "Launemezan");
                fixupParishName(1871, 55651, "Gèdre");
                fixupParishName(911, 26678, "Bagnères-de-Bigorre");
                fixupParishName(590, 17737, "Tournoy");
                fixupParishName(1413, 42443, "Arreau");
                fixupParishName(130, 3571, "Bordères-Louron");
                fixupParishName(1377, 41325, "Sost");
                fixupParishName(1198, 35405, "Sarrancolin");
                fixupParishName(425, 12567, "La Soula");
                fixupParishName(3534, 102847, "Siradan");
                fixupParishName(2942, 85973, "La Barthe-de-Neste");
                fixupParishName(2165, 63566, "Argelès-Gazost");
                fixupParishName(819, 24224, "Cauterets");
                fixupParishName(1065, 31248, "Arrens-Marsous");
                fixupParishName(1669, 49520, "Pouyastruc");
                fixupParishName(2914, 85342, "Labatut-Rivière");
                fixupParishName(3395, 98929, "Lafitole");
                fixupParishName(3227, 93882, "Trie-sur-Baise");
                fixupParishName(3879, 113082, "Issoudun");
                fixupParishName(96, 2427, "Trèves");
                fixupParishName(2905, 85039, "Vissec");
                fixupParishName(2694, 79033, "Centuri");
                fixupParishName(1, 95, "Sainte-Lucie-de-Tallano");
                fixupParishName(2639, 77006, "Falzet");
                fixupParishName(3861, 112648, "Chezal-Benoit");
                fixupParishName(2655, 77607, "Le Massegros");
                fixupParishName(3040, 89092, "Ocquier");
                fixupParishName(3273, 95292, "Lourdes");
                fixupParishName(2754, 81141, "Fontenouilles");
                fixupParishName(939, 27264, "San-Gavino-di-Carbini");

                // Only the village name changes here. Unlike fixupParishName, no region entry is
                // renamed alongside it.
                villageList[28533].m_villageName = "Poitiers";
            }
            // Matching the UK map file applies no corrections.
            if (wt.mapName.ToLower() == "uk.wmpData".ToLower())
            {
            }
            if (wt.mapName.ToLower() == "ru.wmpData".ToLower())
            {
                countyList[55].areaName = "Минск";
                // Writes through villageName rather than the m_villageName field that
                // fixupParishName uses. Only the village is changed; no region is touched.
                villageList[53871].villageName = "Кишинёв";
                countyList[54].areaName = "Витебская область";
            }
            // Region and village names stay as they are for this map; only province names change.
            if (wt.mapName.ToLower() == "pl.wmpData".ToLower())
            {
                provincesList[0].areaName = "Zachodniopomorskie";
                // The "7 - 1" form turns a 1-based number into a 0-based list index, so this
                // writes provincesList[6]. The "N - 1" expressions elsewhere in this method work
                // the same way.
                provincesList[7 - 1].areaName = "Łódzkie";
            }
            if (wt.mapName.ToLower() == "us.wmpData".ToLower())
            {
                fixupParishName(2166, 52241, "Niagara");
                fixupParishName(2698, 64654, "Juniata");
                fixupParishName(4336, 105829, "Barnstable");
                fixupParishName(2882, 69593, "Cuba");
                fixupParishName(1486, 35877, "Jacksonville");

                // Writes county indexes 32, 35 and 51, which are the 33rd, 36th and 52nd counties
                // counted from one.
                countyList[33 - 1].areaName = "East Kentucky";
                countyList[36 - 1].areaName = "South Indiana";
                countyList[52 - 1].areaName = "San Antonio";
            }
            if (wt.mapName.ToLower() == "it.wmpData".ToLower())
            {
                countyList[113 - 1].areaName = "Osijek-Baranja";
                provincesList[38 - 1].areaName = "Sardegna";
                provincesList[8 - 1].areaName = "Toscana";
                // County, province and parish corrections are interleaved in this block. Each line
                // writes a different entry, so their order does not change the result.
                fixupParishName(1505, 33173, "Krusevo");
                provincesList[28 - 1].areaName = "Južna Crna Gora";
                provincesList[29 - 1].areaName = "Sjeverna Crna Gora";
                countyList[117 - 1].areaName = "Bjelovar-Bilogora";
                // Renames only village index 28991. No region or county entry changes with it.
                villageList[28991].villageName = "Bjelovar";
                fixupParishName(3157, 69460, "Fagagna");
                fixupParishName(1400, 30548, "Cimolais");
            }
            // The same corrections apply to both the "eu" and the "euai" map files.
            if (wt.mapName.ToLower() == "eu.wmpData".ToLower() || wt.mapName.ToLower() == "euai.wmpData".ToLower())
            {
                countyList[192 - 1].areaName = "Götaland";
                countyList[190 - 1].areaName = "Svealand";
                countyList[189 - 1].areaName = "Norrland";
                countyList[193 - 1].areaName = "Dalarna";
                countyList[71 - 1].areaName = "Jylland";
                provincesList[31 - 1].areaName = "Region Jylland";
                countyList[61 - 1].areaName = "Gelre";
                countyList[59 - 1].areaName = "Holland";
                countyList[58 - 1].areaName = "Brabant";

                // Several counties are given names in their local languages and scripts, including
                // Cyrillic and Greek. The strings are stored exactly as written.
                countyList[102 - 1].areaName = "Dunantùl Megye";
                countyList[103 - 1].areaName = "Duna-Tisza Köze Megye";
                countyList[104 - 1].areaName = "Tiszàntùl Megye";
                countyList[188 - 1].areaName = "Lapin Lääni";
                countyList[187 - 1].areaName = "Oulun Lääni";
                countyList[186 - 1].areaName = "Länsi-Suomen Lääni";
                countyList[185 - 1].areaName = "Itä-Suomen Lääni";
                countyList[126 - 1].areaName = "Област Враца";
                countyList[127 - 1].areaName = "Област Велико Търново";
                countyList[128 - 1].areaName = "Област Варна";
                countyList[130 - 1].areaName = "Област Пловдив";
                countyList[177 - 1].areaName = "Harjumaa";
                // County index 53 is assigned again a few lines below, so "Douro" overwrites
                // "Distrito de Vila Real" and is the name that remains.
                countyList[54 - 1].areaName = "Distrito de Vila Real";
                provincesList[82 - 1].areaName = "Pohjois-Suomi";
                provincesList[81 - 1].areaName = "Etelä-Suomi";
                countyList[125 - 1].areaName = "Κρήτη";
                countyList[124 - 1].areaName = "Πελοπόννησος";
                countyList[123 - 1].areaName = "Στερεά Ελλάδα";
                countyList[121 - 1].areaName = "Θεσσαλία";
                countyList[120 - 1].areaName = "Κεντρική Μακεδονία";
                countyList[122 - 1].areaName = "Ανατολική Μακεδονία και Θράκη";
                countyList[55 - 1].areaName = "Estremadura";
                countyList[54 - 1].areaName = "Douro";
                countyList[53 - 1].areaName = "Beiras";
                countyList[52 - 1].areaName = "Alentejo";
                countyList[66 - 1].areaName = "Sachsen";
                countyList[96 - 1].areaName = "Jihomoravský kraj";
                countyList[3 - 1].areaName = "Trøndelag";
                // Unlike the surrounding lines, this index has no "- 1" adjustment, so it writes
                // provincesList[10], the 11th province.
                provincesList[10].areaName = "Eastern Ireland";

                fixupParishName(2932, 64799, "Builth Wells");
                fixupParishName(2187, 48426, "Skegness");
                // A county rename placed between parish renames; it does not affect the calls
                // around it.
                countyList[5 - 1].areaName = "Inverness-shire";


                fixupParishName(4124, 93874, "Karlovy Vary");
                // Parish 26 and village 511 both receive a Cyrillic name. fixupParishName stores
                // any string unchanged.
                fixupParishName(26, 511, "Сергиев Посад");

                // Swaps the names of village indexes 55123 and 31844. The temporary copy is needed
                // because the next line overwrites the first village's name; without tmp, both
                // villages would end up with the second village's name.
                string tmp = villageList[55124-1].m_villageName;
                villageList[55124-1].m_villageName = villageList[31845-1].m_villageName;
                villageList[31845-1].m_villageName = tmp;
            }
            // On this map the country list and the province list each have an entry at index 66,
            // and both are renamed to the same text.
            if (wt.mapName.ToLower() == "wrld.wmpData".ToLower())
            {
                countryList[67 - 1].areaName = "Philippines";
                provincesList[67 - 1].areaName = "Philippines";
            }
        }

        /// <summary>
        /// Gives one parish and one of its villages the same name by writing the village's
        /// m_villageName and the region's areaName. The first argument indexes regionList and the
        /// second indexes villageList. The two indexes are independent, and nothing checks that
        /// they belong together.
        /// </summary>
        void fixupParishName(int parishID, int villageID, string newName)
        {
            // The village is renamed first, so if the region index is out of range the village has
            // already changed when the exception is thrown.
            villageList[villageID].m_villageName = newName;
            regionList[parishID].areaName = newName;
        }

        /// <summary>
        /// Copies the x and y of three WorldPoints into the x1..y3 fields of a new Triangle. The
        /// argument order gives the vertex order, which is what distinguishes (x1,y1) from (x3,y3).
        /// </summary>
        Triangle makeTriangle(WorldPoint p1, WorldPoint p2, WorldPoint p3)
        {
            Triangle t = new Triangle();

            t.x1 = p1.x;
            t.y1 = p1.y;
            t.x2 = p2.x;
            t.y2 = p2.y;
            t.x3 = p3.x;
            t.y3 = p3.y;
            return t;
        }

        /// <summary>
        /// A read-only view of the smallMapFont field. Nothing in this code sets it.
        /// </summary>
        public bool SmallMapFont { get { return smallMapFont; } }
    }
}
