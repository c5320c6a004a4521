/*
 * Decides which texture sheets may be swapped for half-size versions and which may be loaded at
 * all. GetDownsizedName and IsDXAsset match a name exactly against AllDXAssets, ignoring case.
 * AssetAllowed instead searches the argument for each name in two smaller lists, guided by two
 * PlatformSettings flags. DownsizeTextures combines the constants below with
 * PlatformSettings.SuperLowMemoryMode. GetDownsizedName does not read it, so the caller chooses
 * whether renaming applies.
 */
using System;
using System.Xml.Serialization;

using Kingdoms;
using Kingdoms.Unity.Helper;

using AssetLoading;

namespace AssetLoading
{
    public class AssetMemoryHelper
    {
        public const DownsizeTypes DownsizeType = DownsizeTypes.ASSETS;
        public const bool DownsizeTexturesAlways = false;
        public const bool DownsizeTexturesWhenSuperLowMem = true;
        public const string DownsizePrefix = "half_";
        public const short DownsizeFactor = 2;

        /// <summary>
        /// Example: "mrg_town" becomes "half_mrg_town", since matching ignores case but the
        /// original spelling is kept after the prefix. "MRG_town.png" comes back unchanged because
        /// only whole names match.
        /// </summary>
        public static string GetDownsizedName(string nameOrURL)
        {
            if (IsDXAsset(nameOrURL))
                return DownsizePrefix + nameOrURL;

            return nameOrURL;
        }

        /// <summary>
        /// With DownsizeTexturesAlways false and DownsizeTexturesWhenSuperLowMem true, this reduces
        /// to PlatformSettings.SuperLowMemoryMode.
        /// </summary>
        public static bool DownsizeTextures
        {
            get
            {
                return DownsizeTexturesAlways || (DownsizeTexturesWhenSuperLowMem && PlatformSettings.SuperLowMemoryMode);
            }
        }


        /// <summary>
        /// Entries ending in .vmp must be matched with that suffix, so "vm_01_river1" on its own is
        /// not a listed asset.
        /// </summary>
        public static string[] AllDXAssets = new string[] {
   "MRG_large_buildings",
   "MRG_small_buildings",
   "MRG_animals1",
   "MRG_carp_dock",
   "MRG_hunt_brew",
   "MRG_stone_working",
   "MRG_tailor_siege",
   "body_farmer",
   "body_farmer_2",
   "body_metalworker",
   "body_pitchworker",
   "body_poleturner",
   "MRG_workers",
   "woodcutter_anims",
   "MRG_archer1",
   "MRG_castle_misc",
   "MRG_lord",
   "MRG_peasant2",
   "MRG_pikeman2",
   "MRG_swordsman",
   "MRG_troops_carrying",
   "army_anim_bits",
   "MRG_knight2",
   "bld_goods",
   "bld_Various_01",
   "body_oil_pot",
   "EffectLayer",
   "EffectLayer_snow",
   "free_card_bits",
   "misc_bars",
   "MRG_castle",
   "MRG_fun_tort",
   "MRG_iron2",
   "MRG_pitch_horse",
   "MRG_swordsman1",
   "MRG_town",
   "MRG_workers",
   "parish_capital.vmp",
   "ts_01_parish.vmp",
   "ts_02_county.vmp",
   "ts_03_province.vmp",
   "ts_04_country.vmp",
   "vm_01_river1.vmp",
   "vm_02_river2.vmp",
   "vm_03_saltflat1.vmp",
   "vm_04_marsh1.vmp",
   "vm_05_lowland1.vmp",
   "vm_06_lowland2.vmp",
   "vm_07_lowland3.vmp",
   "vm_08_plains1.vmp",
   "vm_09_forest1.vmp",
   "vm_10_valleyside1.vmp",
   "vm_11_highland1.vmp",
   "vm_12_mountainpeak1.vmp",
   "woodcutter_anims",
   "world_map_icons"
  };

        public static string[] VillageWorkerAssets = new string[] {
   "MRG_animals1",
   "MRG_carp_dock",
   "MRG_hunt_brew",
   "MRG_hunt_brew",
   "MRG_stone_working",
   "MRG_tailor_siege",
   "body_farmer",
   "body_farmer_2",
   "body_metalworker",
   "body_pitchworker",
   "body_poleturner",
   "MRG_workers",
   "woodcutter_anims"
  };

        public static string[] CastleArmyAssets = new string[] {
   "MRG_archer1",
   "MRG_castle_misc",
   "MRG_lord",
   "MRG_peasant2",
   "MRG_pikeman2",
   "MRG_swordsman",
   "MRG_troops_carrying",
   "army_anim_bits",
   "MRG_knight2"
  };


        /// <summary>
        /// Lower-cases both sides on every comparison and scans the array in order, returning true
        /// at the first equal entry. A null argument throws NullReferenceException, as it also does
        /// in AssetAllowed when either flag is off.
        /// </summary>
        public static bool IsDXAsset(string nameOrURL)
        {
            foreach (string allAssets in AllDXAssets)
            {
                // No wild cards supported here.
                if (allAssets.ToLowerInvariant().Equals(nameOrURL.ToLowerInvariant()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// These checks test whether the argument contains a listed name, so a file name or URL
        /// built on a listed sheet, such as "MRG_archer1_sub.uv", is blocked while its flag is off.
        /// </summary>
        public static bool AssetAllowed(string nameOrURL)
        {
            // Village worker names are checked first, then castle army names. When both flags are
            // on, the method returns true without examining the argument at all.
            if (!PlatformSettings.LoadVillageWorkerAssets)
            {
                // Just to make sure we're not loading the assets
                foreach (string allAssets in VillageWorkerAssets)
                {
                    if (nameOrURL.ToLowerInvariant().Contains(allAssets.ToLowerInvariant()))
                        return false;
                }
            }

            if (!PlatformSettings.LoadCastleArmyAssets)
            {
                // Just to make sure we're not loading the assets
                foreach (string allAssets in CastleArmyAssets)
                {
                    // Substring matching reaches beyond the list. "MRG_swordsman1", listed only in
                    // AllDXAssets, contains "MRG_swordsman" and so is refused while
                    // LoadCastleArmyAssets is off.
                    if (nameOrURL.ToLowerInvariant().Contains(allAssets.ToLowerInvariant()))
                        return false;
                }
            }

            // The default is to allow all other assets
            return true;
        }

       
    }
}
