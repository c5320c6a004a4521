/*
 * Holds one projectile's flight and damage state in a castle battle. The caller sets the start
 * point and a target troop or target coordinates, then calls initArrow. initArrow clamps the
 * target to 0..117, resets the travel counters, and gets a distance and facing through
 * CastleCombat. It then picks the damage from the map tile at the target.
 */
using System;

namespace CommonTypes
{
    public class BattleArrow
    {
        public int ID;
        /// <summary>
        /// Start coordinates default to -1 and must be set before initArrow, since fullDist and the
        /// facing are computed from them.
        /// </summary>
        public int startX = -1;
        public int startY = -1;
        public int targetX = -1;
        public int targetY = -1;
        public BattleTroop arrowTargetTroop;
        public int travelledDist = 0;
        public int fullDist = 0;
        public float damageToDo = 0;
        public int gfxDirc;
        public int tilt;
        public int tiltHigh;
        public ArrowTrailItem[] trail = new ArrowTrailItem[7];
        public int firingDelay = 0; // so that there is a delay between when the archers start aiming and firing
        public bool turretArrow = false;
        public bool defender;
        public bool bolt;
        public bool bombard;
        public int turretFullHeight;
        public int turrentCollapsedHeight;

        public BattleArrow()
        {
        }
        /// <summary>
        /// Two arrows are equal when their IDs match, whatever their other fields; null or any
        /// other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            BattleArrow arrow = obj as BattleArrow;
            if (arrow == null)
                return false;
            if (arrow.ID == ID)
                return true;

            return false;
        }
        public void initArrow(CastleCombat castleCombat)
        {
            // With no target troop nothing is set, so a troopless arrow has to use the coordinate
            // overload.
            if (arrowTargetTroop != null)
            {
                initArrow(castleCombat, (int)arrowTargetTroop.xPos, (int)arrowTargetTroop.yPos);
            }
        }
        public void initArrow(CastleCombat castleCombat, int xPos, int yPos)
        {
            // make sure not off map
            if (xPos < 0)
            {
                xPos = 0;
            }
            else if (xPos >= 118)
            {
                xPos = 117;
            }
            if (yPos < 0)
            {
                yPos = 0;
            }
            else if (yPos >= 118)
            {
                yPos = 117;
            }

            targetX = xPos;
            targetY = yPos;
            travelledDist = 0;
            firingDelay = 0;

            // The square root is truncated before scaling by 8: (0,0) to (3,4) gives 5 * 8 = 40,
            // but (0,0) to (1,1) gives 1 * 8 = 8.
            fullDist = (int)Math.Sqrt((startX - targetX) * (startX - targetX) + (startY - targetY) * (startY - targetY)) * 8;

            gfxDirc = castleCombat.get_16_facing(startX, startY, targetX, targetY);

            tilt = -1;
            tiltHigh = -1;

            // New trail entries are made only when sound tracking is off and a troop is targeted;
            // otherwise the array is left as it was.
            if ((!castleCombat.soundTracking) && (arrowTargetTroop != null))
            {
                for (int index = 0; index < trail.Length; index++)
                {
                    trail[index] = new ArrowTrailItem();
                }
            }

            // Tile codes 34 and 21 take wall damage, 11 to 14 tower damage, and any other tile the
            // default damage.
            switch (castleCombat.castleLayout.map[targetX, targetY])
            {
                case 34:
                case 21:
                    damageToDo = castleCombat.worldData.Castle_ArcherArrow_DamageAgainstWall;
                    if (defender == true)
                    {
                        // Only defender arrows hitting walls or towers are scaled, by the
                        // defencesResearch entry at the defender's defences level.
                        damageToDo = damageToDo * ResearchData.defencesResearch[castleCombat.defenderResearchData.defences];
                    }
                    break;
                case 11:
                case 12:
                case 13:
                case 14:
                    damageToDo = castleCombat.worldData.Castle_ArcherArrow_DamageAgainstTower;
                    if (defender == true)
                    {
                        damageToDo = damageToDo * ResearchData.defencesResearch[castleCombat.defenderResearchData.defences];
                    }
                    break;
                default:
                    damageToDo = castleCombat.worldData.Castle_ArcherArrow_DamageDefault;
                    break;
            }

            // A bolt always gets 10000 damage, replacing whatever the tile switch chose.
            if (bolt)
            {
                damageToDo = 10000f;
            }
        }
    }
}
