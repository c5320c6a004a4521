/*
 * Resolves integer sprite IDs for characters, buildings, effects and UI on first request, and
 * caches each one in its own field, where -1 marks a value not yet resolved. Each getter does one
 * of three things: it loads a .uv asset file through gfx.loadSprites, it derives an ID from a
 * parent as parent * 10000 + n, or it copies the parent ID unchanged. A derived or copied getter
 * reads its parent property, so the parent file gets loaded first if needed. loadGFX must run
 * before any loading getter, because it stores the GraphicsMgr those getters call; it can also
 * resolve the whole set up front and stop as soon as the engine reports cancellation.
 * getVillageBuildingTexture maps an asset file name to one of these IDs by substring match.
 */
using System;
using UnityEngine;
using DXGraphics;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
    public sealed partial class GFXLibrary
    {
        /// <summary>
        /// Derived from Bld_4x4_1TexID as parent * 10000 + 1, so a parent of 12 gives 120001.
        /// Reading this property resolves the 4x4 parent first, which loads its file if that has
        /// not happened yet.
        /// </summary>
        public int Bld_5x5_1TexID
        {
            get
            {
                // While the field holds anything other than -1, the getter returns it without
                // recomputing. The same check-then-store pattern guards every property here.
                if (bld_5x5_1TexID == -1)
                {
                    // The product stays inside int range only while the parent ID is at most
                    // 214748: 214748 * 10000 + 5 is 2147480005, while 214749 * 10000 already
                    // exceeds int.MaxValue.
                    bld_5x5_1TexID = Bld_4x4_1TexID * 10000 + 1;
                }

                return bld_5x5_1TexID;
            }
        }

        /// <summary>
        /// Loads MRG_carp_dock.uv. DockworkerAnimTexID is derived from this value, so whichever of
        /// the two is read first triggers the file load.
        /// </summary>
        public int Body_carpenterTexID
        {
            get
            {
                if (body_carpenterTexID == -1)
                {
                    // The loadSprites result is stored as returned. If that result is -1, the next
                    // read calls loadSprites again instead of using a cached value.
                    body_carpenterTexID = gfx.loadSprites("assets\\MRG_carp_dock.uv");
                }

                return body_carpenterTexID;
            }
        }

        /// <summary>
        /// Carpenter ID * 10000 + 1; with a carpenter ID of 3 this is 30001.
        /// </summary>
        public int DockworkerAnimTexID
        {
            get
            {
                if (dockworkerAnimTexID == -1)
                {
                    dockworkerAnimTexID = Body_carpenterTexID * 10000 + 1;
                }

                return dockworkerAnimTexID;
            }
        }

        /// <summary>
        /// Loads MRG_iron2.uv. Both Body_iron_mine_workTexID (+1) and Bld_6x6_1TexID (+3) are
        /// derived from this ID; no +2 value is derived from it in this class.
        /// </summary>
        public int IronMinerAnimTexID
        {
            get
            {
                if (ironMinerAnimTexID == -1)
                {
                    ironMinerAnimTexID = gfx.loadSprites("assets\\MRG_iron2.uv");
                }

                return ironMinerAnimTexID;
            }
        }

        /// <summary>
        /// Iron miner ID * 10000 + 1; an iron miner ID of 5 yields 50001.
        /// </summary>
        public int Body_iron_mine_workTexID
        {
            get
            {
                if (body_iron_mine_workTexID == -1)
                {
                    body_iron_mine_workTexID = IronMinerAnimTexID * 10000 + 1;
                }

                return body_iron_mine_workTexID;
            }
        }

        /// <summary>
        /// Iron miner ID * 10000 + 3; an iron miner ID of 5 yields 50003, even though the name
        /// suggests a building rather than a miner.
        /// </summary>
        public int Bld_6x6_1TexID
        {
            get
            {
                if (bld_6x6_1TexID == -1)
                {
                    bld_6x6_1TexID = IronMinerAnimTexID * 10000 + 3;
                }

                return bld_6x6_1TexID;
            }
        }

        /// <summary>
        /// Loads MRG_hunt_brew.uv. Body_brewerTexID is derived from it with offset 1.
        /// </summary>
        public int Body_hunterTexID
        {
            get
            {
                if (body_hunterTexID == -1)
                {
                    body_hunterTexID = gfx.loadSprites("assets\\MRG_hunt_brew.uv");
                }

                return body_hunterTexID;
            }
        }

        /// <summary>
        /// Hunter ID * 10000 + 1. Reading this property is enough to load the hunter file.
        /// </summary>
        public int Body_brewerTexID
        {
            get
            {
                if (body_brewerTexID == -1)
                {
                    body_brewerTexID = Body_hunterTexID * 10000 + 1;
                }

                return body_brewerTexID;
            }
        }

        /// <summary>
        /// Loads MRG_tailor_siege.uv. Body_siegeworkerTexID derives from it with offset 1.
        /// </summary>
        public int Body_tailorTexID
        {
            get
            {
                if (body_tailorTexID == -1)
                {
                    body_tailorTexID = gfx.loadSprites("assets\\MRG_tailor_siege.uv");
                }

                return body_tailorTexID;
            }
        }

        /// <summary>
        /// Tailor ID * 10000 + 1; a tailor ID of 8 gives 80001.
        /// </summary>
        public int Body_siegeworkerTexID
        {
            get
            {
                if (body_siegeworkerTexID == -1)
                {
                    body_siegeworkerTexID = Body_tailorTexID * 10000 + 1;
                }

                return body_siegeworkerTexID;
            }
        }

        /// <summary>
        /// Loads MRG_pitch_horse.uv. TraderHorseAnimTexID derives from it with offset 1.
        /// </summary>
        public int Body_pitchworkerTexID
        {
            get
            {
                if (body_pitchworkerTexID == -1)
                {
                    body_pitchworkerTexID = gfx.loadSprites("assets\\MRG_pitch_horse.uv");
                }

                return body_pitchworkerTexID;
            }
        }

        /// <summary>
        /// Pitchworker ID * 10000 + 1. Reading this property loads MRG_pitch_horse.uv if the
        /// pitchworker ID is unresolved.
        /// </summary>
        public int TraderHorseAnimTexID
        {
            get
            {
                if (traderHorseAnimTexID == -1)
                {
                    traderHorseAnimTexID = Body_pitchworkerTexID * 10000 + 1;
                }

                return traderHorseAnimTexID;
            }
        }

        /// <summary>
        /// Loads woodcutter_anims.uv directly; no other ID in this class derives from it.
        /// </summary>
        public int Woodcutter_animsTexID
        {
            get
            {
                if (woodcutter_animsTexID == -1)
                {
                    woodcutter_animsTexID = gfx.loadSprites("assets\\woodcutter_anims.uv");
                }

                return woodcutter_animsTexID;
            }
        }

        /// <summary>
        /// Loads body_poleturner.uv directly, with no derived variants.
        /// </summary>
        public int Body_poleturnerTexID
        {
            get
            {
                if (body_poleturnerTexID == -1)
                {
                    body_poleturnerTexID = gfx.loadSprites("assets\\body_poleturner.uv");
                }

                return body_poleturnerTexID;
            }
        }
                
        /// <summary>
        /// Loads bld_Various_01.uv directly, with no derived variants.
        /// </summary>
        public int Bld_Various_01TexID
        {
            get
            {
                if (bld_Various_01TexID == -1)
                {
                    bld_Various_01TexID = gfx.loadSprites("assets\\bld_Various_01.uv");
                }

                return bld_Various_01TexID;
            }
        }

        /// <summary>
        /// Loads MRG_fun_tort.uv. It is the parent of five derived IDs: maypole +1, rack +2, stake
        /// +3, gibbet +4 and stocks +5.
        /// </summary>
        public int Anim_dancing_bearTexID
        {
            get
            {
                if (anim_dancing_bearTexID == -1)
                {
                    anim_dancing_bearTexID = gfx.loadSprites("assets\\MRG_fun_tort.uv");
                }

                return anim_dancing_bearTexID;
            }
        }

        /// <summary>
        /// Parent * 10000 + 1; with a parent of 4 this is 40001.
        /// </summary>
        public int Anim_maypoleTexID
        {
            get
            {
                if (anim_maypoleTexID == -1)
                {
                    anim_maypoleTexID = Anim_dancing_bearTexID * 10000 + 1;
                }

                return anim_maypoleTexID;
            }
        }

        /// <summary>
        /// Parent * 10000 + 2; with a parent of 4 this is 40002.
        /// </summary>
        public int Anim_rackTexID
        {
            get
            {
                if (anim_rackTexID == -1)
                {
                    anim_rackTexID = Anim_dancing_bearTexID * 10000 + 2;
                }

                return anim_rackTexID;
            }
        }

        /// <summary>
        /// Parent * 10000 + 3; with a parent of 4 this is 40003.
        /// </summary>
        public int Anim_stakeTexID
        {
            get
            {
                if (anim_stakeTexID == -1)
                {
                    anim_stakeTexID = Anim_dancing_bearTexID * 10000 + 3;
                }

                return anim_stakeTexID;
            }
        }

        /// <summary>
        /// Parent * 10000 + 4; with a parent of 4 this is 40004.
        /// </summary>
        public int Anim_gibbetTexID
        {
            get
            {
                if (anim_gibbetTexID == -1)
                {
                    anim_gibbetTexID = Anim_dancing_bearTexID * 10000 + 4;
                }

                return anim_gibbetTexID;
            }
        }

        /// <summary>
        /// Parent * 10000 + 5; with a parent of 4 this is 40005.
        /// </summary>
        public int Anim_stocksTexID
        {
            get
            {
                if (anim_stocksTexID == -1)
                {
                    anim_stocksTexID = Anim_dancing_bearTexID * 10000 + 5;
                }

                return anim_stocksTexID;
            }
        }

        /// <summary>
        /// Loads MRG_archer1_sub.uv. Its red and green variants copy this ID unchanged rather than
        /// deriving a new one.
        /// </summary>
        public int ArcherAnimTexID
        {
            get
            {
                if (archerAnimTexID == -1)
                {
                    archerAnimTexID = gfx.loadSprites("assets\\MRG_archer1_sub.uv");
                }

                return archerAnimTexID;
            }
        }

        /// <summary>
        /// Equal to ArcherAnimTexID, so an archer ID of 9 gives 9 here. Compare the peasant red
        /// variant, which would become 90001.
        /// </summary>
        public int ArcherRedAnimTexID
        {
            get
            {
                if (archerRedAnimTexID == -1)
                {
                    archerRedAnimTexID = ArcherAnimTexID;
                }

                return archerRedAnimTexID;
            }
        }

        /// <summary>
        /// Equal to ArcherAnimTexID, the same value as the red variant.
        /// </summary>
        public int ArcherGreenAnimTexID
        {
            get
            {
                if (archerGreenAnimTexID == -1)
                {
                    archerGreenAnimTexID = ArcherAnimTexID;
                }

                return archerGreenAnimTexID;
            }
        }

        /// <summary>
        /// Loads MRG_peasant2.uv. Unlike the soldier types, its colour variants get distinct
        /// derived IDs; this ID is the parent of offsets +1 through +5.
        /// </summary>
        public int PeasantAnimTexID
        {
            get
            {
                if (peasantAnimTexID == -1)
                {
                    peasantAnimTexID = gfx.loadSprites("assets\\MRG_peasant2.uv");
                }

                return peasantAnimTexID;
            }
        }

        /// <summary>
        /// Peasant ID * 10000 + 1, so a peasant ID of 6 gives 60001.
        /// </summary>
        public int PeasantRedAnimTexID
        {
            get
            {
                if (peasantRedAnimTexID == -1)
                {
                    peasantRedAnimTexID = PeasantAnimTexID * 10000 + 1;
                }

                return peasantRedAnimTexID;
            }
        }

        /// <summary>
        /// Peasant ID * 10000 + 2, so a peasant ID of 6 gives 60002.
        /// </summary>
        public int PeasantGreenAnimTexID
        {
            get
            {
                if (peasantGreenAnimTexID == -1)
                {
                    peasantGreenAnimTexID = PeasantAnimTexID * 10000 + 2;
                }

                return peasantGreenAnimTexID;
            }
        }

        /// <summary>
        /// Peasant ID * 10000 + 3, derived from the peasant file despite the unrelated name.
        /// </summary>
        public int AnimKillingPitsTexID
        {
            get
            {
                if (animKillingPitsTexID == -1)
                {
                    animKillingPitsTexID = PeasantAnimTexID * 10000 + 3;
                }

                return animKillingPitsTexID;
            }
        }

        /// <summary>
        /// Peasant ID * 10000 + 4.
        /// </summary>
        public int Smoke1TexID
        {
            get
            {
                if (smoke1TexID == -1)
                {
                    smoke1TexID = PeasantAnimTexID * 10000 + 4;
                }

                return smoke1TexID;
            }
        }

        /// <summary>
        /// Peasant ID * 10000 + 5. Missile2TexID uses the knight ID instead.
        /// </summary>
        public int MissileTexID
        {
            get
            {
                if (missileTexID == -1)
                {
                    missileTexID = PeasantAnimTexID * 10000 + 5;
                }

                return missileTexID;
            }
        }


        /// <summary>
        /// Loads MRG_pikeman1_sub.uv. The red and green variants copy this ID unchanged.
        /// </summary>
        public int PikemanAnimTexID
        {
            get
            {
                if (pikemanAnimTexID == -1)
                {
                    pikemanAnimTexID = gfx.loadSprites("assets\\MRG_pikeman1_sub.uv");
                }

                return pikemanAnimTexID;
            }
        }

        /// <summary>
        /// Same value as PikemanAnimTexID.
        /// </summary>
        public int PikemanRedAnimTexID
        {
            get
            {
                if (pikemanRedAnimTexID == -1)
                {
                    pikemanRedAnimTexID = PikemanAnimTexID;
                }

                return pikemanRedAnimTexID;
            }
        }

        /// <summary>
        /// Same value as PikemanAnimTexID.
        /// </summary>
        public int PikemanGreenAnimTexID
        {
            get
            {
                if (pikemanGreenAnimTexID == -1)
                {
                    pikemanGreenAnimTexID = PikemanAnimTexID;
                }

                return pikemanGreenAnimTexID;
            }
        }

        /// <summary>
        /// Loads archer_dig.uv. Both colour variants copy this ID unchanged.
        /// </summary>
        public int Archer2AnimTexID
        {
            get
            {
                if (archer2AnimTexID == -1)
                {
                    archer2AnimTexID = gfx.loadSprites("assets\\archer_dig.uv");
                }

                return archer2AnimTexID;
            }
        }

        /// <summary>
        /// Same value as Archer2AnimTexID.
        /// </summary>
        public int Archer2GreenAnimTexID
        {
            get
            {
                if (archer2GreenAnimTexID == -1)
                {
                    archer2GreenAnimTexID = Archer2AnimTexID;
                }

                return archer2GreenAnimTexID;
            }
        }

        /// <summary>
        /// Same value as Archer2AnimTexID.
        /// </summary>
        public int Archer2RedAnimTexID
        {
            get
            {
                if (archer2RedAnimTexID == -1)
                {
                    archer2RedAnimTexID = Archer2AnimTexID;
                }

                return archer2RedAnimTexID;
            }
        }

        /// <summary>
        /// Loads MRG_swordsman1_sub.uv. Both colour variants copy this ID unchanged.
        /// </summary>
        public int SwordsmanAnimTexID
        {
            get
            {
                if (swordsmanAnimTexID == -1)
                {
                    swordsmanAnimTexID = gfx.loadSprites("assets\\MRG_swordsman1_sub.uv");
                }

                return swordsmanAnimTexID;
            }
        }

        /// <summary>
        /// Same value as SwordsmanAnimTexID.
        /// </summary>
        public int SwordsmanRedAnimTexID
        {
            get
            {
                if (swordsmanRedAnimTexID == -1)
                {
                    swordsmanRedAnimTexID = SwordsmanAnimTexID;
                }

                return swordsmanRedAnimTexID;
            }
        }

        /// <summary>
        /// Same value as SwordsmanAnimTexID.
        /// </summary>
        public int SwordsmanGreenAnimTexID
        {
            get
            {
                if (swordsmanGreenAnimTexID == -1)
                {
                    swordsmanGreenAnimTexID = SwordsmanAnimTexID;
                }

                return swordsmanGreenAnimTexID;
            }
        }

        /// <summary>
        /// Loads MRG_knight2.uv. It is the parent of five derived IDs: knight top +1, ballista +2,
        /// fire +3, wolf +4 and missile2 +5.
        /// </summary>
        public int KnightAnimTexID
        {
            get
            {
                if (knightAnimTexID == -1)
                {
                    knightAnimTexID = gfx.loadSprites("assets\\MRG_knight2.uv");
                }

                return knightAnimTexID;
            }
        }

        /// <summary>
        /// Knight ID * 10000 + 1; a knight ID of 11 gives 110001.
        /// </summary>
        public int KnightTopAnimTexID
        {
            get
            {
                if (knightTopAnimTexID == -1)
                {
                    knightTopAnimTexID = KnightAnimTexID * 10000 + 1;
                }

                return knightTopAnimTexID;
            }
        }

        /// <summary>
        /// Knight ID * 10000 + 2; a knight ID of 11 gives 110002.
        /// </summary>
        public int BallistaTexID
        {
            get
            {
                if (ballistaTexID == -1)
                {
                    ballistaTexID = KnightAnimTexID * 10000 + 2;
                }

                return ballistaTexID;
            }
        }

        /// <summary>
        /// Knight ID * 10000 + 3.
        /// </summary>
        public int FireTexID
        {
            get
            {
                if (fireTexID == -1)
                {
                    fireTexID = KnightAnimTexID * 10000 + 3;
                }

                return fireTexID;
            }
        }

        /// <summary>
        /// Knight ID * 10000 + 4. Reading it loads the knight file if that has not happened yet.
        /// </summary>
        public int WolfAnimTexID
        {
            get
            {
                if (wolfAnimTexID == -1)
                {
                    wolfAnimTexID = KnightAnimTexID * 10000 + 4;
                }

                return wolfAnimTexID;
            }
        }

        /// <summary>
        /// Knight ID * 10000 + 5.
        /// </summary>
        public int Missile2TexID
        {
            get
            {
                if (missile2TexID == -1)
                {
                    missile2TexID = KnightAnimTexID * 10000 + 5;
                }

                return missile2TexID;
            }
        }


        /// <summary>
        /// Loads MRG_troops_carrying.uv. It is the parent of the peasant (+1), pikeman (+2) and
        /// swordsman (+3) carry IDs.
        /// </summary>
        public int ArcherCarryAnimTexID
        {
            get
            {
                if (archerCarryAnimTexID == -1)
                {
                    archerCarryAnimTexID = gfx.loadSprites("assets\\MRG_troops_carrying.uv");
                }

                return archerCarryAnimTexID;
            }
        }

        /// <summary>
        /// Carry ID * 10000 + 1.
        /// </summary>
        public int PeasantCarryAnimTexID
        {
            get
            {
                if (peasantCarryAnimTexID == -1)
                {
                    peasantCarryAnimTexID = ArcherCarryAnimTexID * 10000 + 1;
                }

                return peasantCarryAnimTexID;
            }
        }

        /// <summary>
        /// Carry ID * 10000 + 2.
        /// </summary>
        public int PikemanCarryAnimTexID
        {
            get
            {
                if (pikemanCarryAnimTexID == -1)
                {
                    pikemanCarryAnimTexID = ArcherCarryAnimTexID * 10000 + 2;
                }

                return pikemanCarryAnimTexID;
            }
        }

        /// <summary>
        /// Carry ID * 10000 + 3.
        /// </summary>
        public int SwordsmanCarryAnimTexID
        {
            get
            {
                if (swordsmanCarryAnimTexID == -1)
                {
                    swordsmanCarryAnimTexID = ArcherCarryAnimTexID * 10000 + 3;
                }

                return swordsmanCarryAnimTexID;
            }
        }

        /// <summary>
        /// Loads MRG_lord_sub.uv. CaptainAnimRedTexID copies this ID unchanged.
        /// </summary>
        public int CaptainAnimTexID
        {
            get
            {
                if (captainAnimTexID == -1)
                {
                    captainAnimTexID = gfx.loadSprites("assets\\MRG_lord_sub.uv");
                }

                return captainAnimTexID;
            }
        }

        /// <summary>
        /// Same value as CaptainAnimTexID. loadGFX does not preload it; its first read does the
        /// work.
        /// </summary>
        public int CaptainAnimRedTexID
        {
            get
            {
                if (captainAnimRedTexID == -1)
                {
                    captainAnimRedTexID = CaptainAnimTexID;
                }

                return captainAnimRedTexID;
            }
        }

        /// <summary>
        /// Loads MRG_castle_misc.uv. It is the parent of man-on-fire (+1) and the three Peasant2
        /// IDs (+2, +3, +4).
        /// </summary>
        public int CatapultAnimTexID
        {
            get
            {
                if (catapultAnimTexID == -1)
                {
                    catapultAnimTexID = gfx.loadSprites("assets\\MRG_castle_misc.uv");
                }

                return catapultAnimTexID;
            }
        }

        /// <summary>
        /// Catapult ID * 10000 + 1.
        /// </summary>
        public int ManOnFireTexID
        {
            get
            {
                if (manOnFireTexID == -1)
                {
                    manOnFireTexID = CatapultAnimTexID * 10000 + 1;
                }

                return manOnFireTexID;
            }
        }

        /// <summary>
        /// Catapult ID * 10000 + 2. The Peasant2 base is a derived ID, not a file of its own.
        /// </summary>
        public int Peasant2AnimTexID
        {
            get
            {
                if (peasant2AnimTexID == -1)
                {
                    peasant2AnimTexID = CatapultAnimTexID * 10000 + 2;
                }

                return peasant2AnimTexID;
            }
        }

        /// <summary>
        /// Catapult ID * 10000 + 3; a catapult ID of 7 gives 70003.
        /// </summary>
        public int Peasant2RedAnimTexID
        {
            get
            {
                if (peasant2RedAnimTexID == -1)
                {
                    peasant2RedAnimTexID = CatapultAnimTexID * 10000 + 3;
                }

                return peasant2RedAnimTexID;
            }
        }

        /// <summary>
        /// Catapult ID * 10000 + 4; a catapult ID of 7 gives 70004.
        /// </summary>
        public int Peasant2GreenAnimTexID
        {
            get
            {
                if (peasant2GreenAnimTexID == -1)
                {
                    peasant2GreenAnimTexID = CatapultAnimTexID * 10000 + 4;
                }

                return peasant2GreenAnimTexID;
            }
        }

        /// <summary>
        /// Loads body_oil_pot.uv directly.
        /// </summary>
        public int OilPotAnimTexID
        {
            get
            {
                if (oilPotAnimTexID == -1)
                {
                    oilPotAnimTexID = gfx.loadSprites("assets\\body_oil_pot.uv");
                }

                return oilPotAnimTexID;
            }
        }

        /// <summary>
        /// Loads misc_bars.uv directly.
        /// </summary>
        public int HpsBarsTexID
        {
            get
            {
                if (hpsBarsTexID == -1)
                {
                    hpsBarsTexID = gfx.loadSprites("assets\\misc_bars.uv");
                }

                return hpsBarsTexID;
            }
        }

        /// <summary>
        /// Loads MRG_castle.uv. CastleSpritesTexID derives from it with offset 1.
        /// </summary>
        public int CastleBackgroundTexID
        {
            get
            {
                if (castleBackgroundTexID == -1)
                {
                    castleBackgroundTexID = gfx.loadSprites("assets\\MRG_castle.uv");
                }

                return castleBackgroundTexID;
            }
        }

        /// <summary>
        /// Castle background ID * 10000 + 1.
        /// </summary>
        public int CastleSpritesTexID
        {
            get
            {
                if (castleSpritesTexID == -1)
                {
                    castleSpritesTexID = CastleBackgroundTexID * 10000 + 1;
                }

                return castleSpritesTexID;
            }
        }

        /// <summary>
        /// Loads army_anim_bits.uv directly.
        /// </summary>
        public int ArmyAnimsTexID
        {
            get
            {
                if (armyAnimsTexID == -1)
                {
                    armyAnimsTexID = gfx.loadSprites("assets\\army_anim_bits.uv");
                }

                return armyAnimsTexID;
            }
        }

        /// <summary>
        /// Loads tutorial_button_open_normal.uv directly.
        /// </summary>
        public int TutorialIconNormalID
        {
            get
            {

                if (tutorialIconNormalID == -1)
                {
                    tutorialIconNormalID = gfx.loadSprites("assets\\tutorial_button_open_normal.uv");
                }

                return tutorialIconNormalID;
            }
        }

        /// <summary>
        /// Loads tutorial_button_open_over.uv directly.
        /// </summary>
        public int TutorialIconOverID
        {
            get
            {

                if (tutorialIconOverID == -1)
                {
                    tutorialIconOverID = gfx.loadSprites("assets\\tutorial_button_open_over.uv");
                }

                return tutorialIconOverID;
            }
        }

        /// <summary>
        /// Loads free_card_bits.uv, unless the platform setting suppresses it.
        /// </summary>
        public int FreeCardIconsID
        {
            get
            {
                // The flag is checked on every read, before the cache. While it is set, the getter
                // returns -1 without loading or storing anything, even if an ID was cached
                // earlier.
                if(PlatformSettings.DisableForestCastleBgd)
                    return -1;

                if (freeCardIconsID == -1)
                {
                    freeCardIconsID = gfx.loadSprites("assets\\free_card_bits.uv");
                }

                return freeCardIconsID;
            }
        }

        /// <summary>
        /// Loads village_placement_tile.uv on first read. loadGFX does not preload this one, and
        /// getVillageBuildingTexture does not map to it.
        /// </summary>
        public int VillagePlacementTileID
        {
            get
            {
                if (villagePlacementTileID == -1)
                {
                    villagePlacementTileID = gfx.loadSprites("assets\\village_placement_tile.uv");
                }

                return villagePlacementTileID;
            }
        }

        /// <summary>
        /// Stores the graphics manager that every loading getter uses. When
        /// PlatformSettings.loadDXSpritesOnStartup is set, it also resolves a fixed list of IDs in
        /// order so that later reads only hit the cache.
        /// </summary>
        public void loadGFX(GraphicsMgr mgr)
        {
            // This assignment must happen before any loading getter runs, because those getters
            // call gfx.loadSprites. With the startup flag off, it is all the method does, and each
            // sprite loads on its first read instead.
            gfx = mgr;

            // Receives each property value in turn. The assignment is what makes each getter run
            // and resolve its ID.
            int loadingIDPlaceholder = -1;

            // The order is: village workers, animals and buildings; then troops with their colour
            // and carry variants; then knights, effects, castle and UI items.
            if (PlatformSettings.loadDXSpritesOnStartup)
            {
                // After each step, cancelLoading is polled. A true result returns at once, which
                // leaves the later IDs unresolved so they load lazily when first read, and also
                // skips any later GarbageCollector.Collect call.
                loadingIDPlaceholder = WoodcutterAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ArmourerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = BakerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = StonemasonAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = IronMinerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = FarmerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Farmer2AnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Farmer3AnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PitchworkerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Reading DockworkerAnimTexID loads MRG_carp_dock.uv through Body_carpenterTexID,
                // so the later Body_carpenterTexID step only returns the cached value.
                loadingIDPlaceholder = DockworkerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PigAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = SheepAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ChickenWhiteAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ChickenBrownAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = MetalWorkerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = FletcherAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PoleturnerAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = BlacksmithAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = CowAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Goods1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Goods2TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = TownBuildindsTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_9x9_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_4x4_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_8x8_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Woodcutter_animsTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Its parent, IronMinerAnimTexID, was already resolved earlier in this list, so
                // this step only computes parent * 10000 + 3.
                loadingIDPlaceholder = Bld_6x6_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_stonemasonTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Also derived from the iron miner ID resolved earlier, so this step loads no
                // file.
                loadingIDPlaceholder = Body_iron_mine_workTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_pitchworkerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_13x13_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_13x13_2TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Body_brewerTexID reads Body_hunterTexID, so MRG_hunt_brew.uv loads here and the
                // later hunter step is a cache hit.
                loadingIDPlaceholder = Body_brewerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_farmer_3TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_bakerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_11x11_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_7x7_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_17x17_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_tailorTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_carpenterTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_hunterTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_metalworkerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Bld_4x4_1TexID was resolved earlier in the village group, so this step only does
                // the arithmetic.
                loadingIDPlaceholder = Bld_5x5_1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_poleturnerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_fletcherTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_blacksmithTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_armourerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // The tailor file was loaded a few steps earlier, so this is arithmetic only.
                loadingIDPlaceholder = Body_siegeworkerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Bld_Various_01TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // This is the first read in this group to reach Anim_dancing_bearTexID, so
                // MRG_fun_tort.uv loads here. The next four steps and the dancing bear step itself
                // only return cached values.
                loadingIDPlaceholder = Anim_stocksTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Anim_stakeTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Anim_gibbetTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Anim_rackTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Anim_maypoleTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Anim_dancing_bearTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_theaterworkerTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_jesterTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Body_troubadourTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = VillageOverlaysAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;
                // The first of three GarbageCollector.Collect calls, run once the village group
                // completes. It is reached only if no cancel happened above.
                GarbageCollector.Collect(true);

                // Troop group. Archer, Archer2, pikeman and swordsman files load here, so their
                // later red and green steps only copy cached IDs.
                loadingIDPlaceholder = ArcherAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Archer2AnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PikemanAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = SwordsmanAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PeasantAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Peasant2AnimTexID reads CatapultAnimTexID, so MRG_castle_misc.uv loads here and
                // the catapult step just below is a cache hit.
                loadingIDPlaceholder = Peasant2AnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = CatapultAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Wolf derives from KnightAnimTexID, so MRG_knight2.uv loads here, ahead of the
                // knight step that follows the next collection.
                loadingIDPlaceholder = WolfAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ArcherRedAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Archer2RedAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PikemanRedAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = SwordsmanRedAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // The peasant colour steps produce distinct derived IDs (+1, +2) from the peasant
                // file loaded above.
                loadingIDPlaceholder = PeasantRedAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // These Peasant2 steps derive from the catapult ID loaded above, so they load no
                // file.
                loadingIDPlaceholder = Peasant2RedAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ArcherGreenAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Archer2GreenAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PikemanGreenAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = SwordsmanGreenAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PeasantGreenAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Peasant2GreenAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // MRG_troops_carrying.uv loads here. The three carry steps after it compute
                // offsets +1 to +3 from this ID.
                loadingIDPlaceholder = ArcherCarryAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PeasantCarryAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = PikemanCarryAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = SwordsmanCarryAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;
                // Second GarbageCollector.Collect call, reached only after every troop step
                // finishes uncancelled.
                GarbageCollector.Collect(true);

                loadingIDPlaceholder = KnightAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = KnightTopAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = CaptainAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Derived from the peasant ID loaded in the troop group, so this step is
                // arithmetic only.
                loadingIDPlaceholder = MissileTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Missile2TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = AnimKillingPitsTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Derived from the knight ID, which the wolf step already resolved.
                loadingIDPlaceholder = FireTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = OilPotAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ManOnFireTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = Smoke1TexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = HpsBarsTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = TraderAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Derived from the pitchworker ID that the village group already resolved.
                loadingIDPlaceholder = TraderHorseAnimTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = CastleBackgroundTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // Derived from the castle background ID loaded one step earlier.
                loadingIDPlaceholder = CastleSpritesTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = BallistaTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = ArmyAnimsTexID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = TutorialIconNormalID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                loadingIDPlaceholder = TutorialIconOverID;
                if (GameEngine.Instance.cancelLoading())
                    return;

                // This yields -1 without loading anything when
                // PlatformSettings.DisableForestCastleBgd is set.
                loadingIDPlaceholder = FreeCardIconsID;
                if (GameEngine.Instance.cancelLoading())
                    return;
                // Final GarbageCollector.Collect call. It runs only when every step in the list
                // completes without a cancel.
                GarbageCollector.Collect(true);
            }
        }

        /// <summary>
        /// Maps an asset file name to a sprite ID, resolving it on demand, by testing texName with
        /// string.Contains. The test is ordinal and case-sensitive, and the first pattern in the
        /// chain that matches wins. Any prefix or path is allowed, so "assets\\bld_7x7_1.uv"
        /// matches "bld_7x7_1.uv" and returns Bld_7x7_1TexID. When no pattern matches, the result
        /// is -1, the same value as the unresolved marker. A null texName throws
        /// NullReferenceException on the first Contains call.
        /// </summary>
        public int getVillageBuildingTexture(string texName)
        {
            // Patterns are file-name fragments, not the files that actually get loaded. For
            // example, "body_brewer.uv" returns Body_brewerTexID, which is the hunter ID * 10000 +
            // 1, and loads MRG_hunt_brew.uv if needed. Two patterns contain a space and one has a
            // capital V; all of them must match exactly.
            if (texName.Contains("bld_9x9_1.uv"))
                return Bld_9x9_1TexID;
            else if (texName.Contains("bld_4x4_1.uv"))
                return Bld_4x4_1TexID;
            else if (texName.Contains("bld_8x8_1.uv"))
                return Bld_8x8_1TexID;
            else if (texName.Contains("woodcutter_anims.uv"))
                return Woodcutter_animsTexID;
            else if (texName.Contains("bld_6x6_1.uv"))
                return Bld_6x6_1TexID;
            else if (texName.Contains("body_stonemason anims.uv"))
                return Body_stonemasonTexID;
            else if (texName.Contains("body_iron_mine_work.uv"))
                return Body_iron_mine_workTexID;
            else if (texName.Contains("body_pitchworker anims.uv"))
                return Body_pitchworkerTexID;
            else if (texName.Contains("bld_13x13_1.uv"))
                return Bld_13x13_1TexID;
            else if (texName.Contains("bld_13x13_2.uv"))
                return Bld_13x13_2TexID;
            else if (texName.Contains("body_brewer.uv"))
                return Body_brewerTexID;
            else if (texName.Contains("body_farmer_3.uv"))
                return Body_farmer_3TexID;
            else if (texName.Contains("body_baker.uv"))
                return Body_bakerTexID;
            else if (texName.Contains("bld_11x11_1.uv"))
                return Bld_11x11_1TexID;
            else if (texName.Contains("bld_7x7_1.uv"))
                return Bld_7x7_1TexID;
            else if (texName.Contains("bld_17x17_1.uv"))
                return Bld_17x17_1TexID;
            else if (texName.Contains("body_tailor.uv"))
                return Body_tailorTexID;
            else if (texName.Contains("body_carpenter.uv"))
                return Body_carpenterTexID;
            else if (texName.Contains("body_hunter.uv"))
                return Body_hunterTexID;
            else if (texName.Contains("body_metalworker.uv"))
                return Body_metalworkerTexID;
            else if (texName.Contains("bld_5x5_1.uv"))
                return Bld_5x5_1TexID;
            else if (texName.Contains("body_poleturner.uv"))
                return Body_poleturnerTexID;
            else if (texName.Contains("body_fletcher.uv"))
                return Body_fletcherTexID;
            else if (texName.Contains("body_blacksmith.uv"))
                return Body_blacksmithTexID;
            else if (texName.Contains("body_armourer.uv"))
                return Body_armourerTexID;
            else if (texName.Contains("body_siegeworker.uv"))
                return Body_siegeworkerTexID;
            else if (texName.Contains("bld_Various_01.uv"))
                return Bld_Various_01TexID;
            else if (texName.Contains("anim_stocks.uv"))
                return Anim_stocksTexID;
            else if (texName.Contains("anim_stake.uv"))
                return Anim_stakeTexID;
            else if (texName.Contains("anim_gibbet.uv"))
                return Anim_gibbetTexID;
            else if (texName.Contains("anim_rack.uv"))
                return Anim_rackTexID;
            else if (texName.Contains("anim_maypole.uv"))
                return Anim_maypoleTexID;
            else if (texName.Contains("anim_dancing_bear.uv"))
                return Anim_dancing_bearTexID;
            else if (texName.Contains("body_theaterworker.uv"))
                return Body_theaterworkerTexID;
            else if (texName.Contains("body_jester.uv"))
                return Body_jesterTexID;
            else if (texName.Contains("body_troubadour.uv"))
                return Body_troubadourTexID;
            else if (texName.Contains("town_buildings_01.uv"))
                return TownBuildindsTexID;
            else
                return -1;

        }

    }
}
