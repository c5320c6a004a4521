/*
 * Handles the per-tick movement, facing and target-selection steps of a castle battle, all working
 * on the shared castleLayout grid, troop lists and worldData tuning values. The move methods
 * update the layout and a troop's position together, start its moveTime countdown and call
 * setFacing, which sets a target facing that rotateTroop later reaches one 45-degree step at a
 * time. The attacker and defender pathing methods pick one of the eight neighbouring tiles and
 * return a code saying whether to attack, walk, climb or stay. The archer, turret, ballista and
 * bombard methods first reject cheaply by bounding box, then scan the opposing list for the
 * nearest suitable troop and add a BattleArrow to arrowList. When soundTracking is set, each
 * action queues the current TickValue on a sound queue picked by element type.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing;

namespace CommonTypes
{
	public partial class CastleCombat
    {
        /// <summary>
        /// Moves an attacker one tile: aims targetFacing at the destination, keeps the tile being
        /// left in otherX/otherY, moves the troop in the layout, stores the destination, and starts
        /// moveTime and moveMaxTime at the element type's walk speed. Unlike moveDefender and
        /// moveKnight, it leaves the moved flag untouched.
        /// </summary>
        public void moveTroop(BattleTroop troop, int newX, int newY)
		{
			// Set Facing
			setFacing(troop, newX, newY);

			// New
			troop.otherX = troop.xPos;
			troop.otherY = troop.yPos;
			// The layout call must come before xPos/yPos are overwritten, because it is given the
			// old position as the source tile.
			castleLayout.moveAttacker(troop.xPos, troop.yPos, newX, newY);
			// Positions are held as bytes, so the casts keep only the low eight bits of the new
			// coordinates.
			troop.xPos = (byte)newX;
			troop.yPos = (byte)newY;
			troop.moving = true;
			troop.moveTime = troop.moveMaxTime = getMoveSpeed(troop.elementType);
		}
		/// <summary>
		/// Same steps as moveTroop, but it moves the troop in the layout's defender layer and marks
		/// the troop as having moved this turn.
		/// </summary>
		public void moveDefender(BattleTroop troop, int newX, int newY)
		{
			// Set Facing
			setFacing(troop, newX, newY);
			troop.otherX = troop.xPos;
			troop.otherY = troop.yPos;
			castleLayout.moveDefender(troop.xPos, troop.yPos, newX, newY);
			troop.xPos = (byte)newX;
			troop.yPos = (byte)newY;
			troop.moving = true;
			troop.moveTime = troop.moveMaxTime = getMoveSpeed(troop.elementType);
			troop.moved = true;
		}
		/// <summary>
		/// Knight version of the move. It uses the layout's knight layer and can shorten the step
		/// time when the knight's charge card is active.
		/// </summary>
		public void moveKnight(BattleTroop troop, int newX, int newY)
		{
			// Set Facing
			setFacing(troop, newX, newY);

			// New
			troop.otherX = troop.xPos;
			troop.otherY = troop.yPos;
			castleLayout.moveKnight(troop.xPos, troop.yPos, newX, newY);
			troop.xPos = (byte)newX;
			troop.yPos = (byte)newY;
			troop.moving = true;
			int moveTime = getMoveSpeed(troop.elementType);
            if (CARDTYPE_KNIGHTS_CHARGE)
			{
				// Halves the step time, rounding up: 7 gives 4, 6 gives 3, 1 stays 1 and 0 stays
				// 0.
				moveTime = (moveTime + 1) / 2;
			}
			troop.moveTime = troop.moveMaxTime = moveTime;
			troop.moved = true;
		}

        /// <summary>
        /// Starts hitting a structure tile. Here otherX/otherY hold the target tile rather than the
        /// tile being left, and moveTime is reused as the strike interval from
        /// getInfrastructureDamageRate.
        /// </summary>
        private void attackIntrastructure(BattleTroop troop, int newX, int newY, bool attackingMoat)
		{
			setFacing(troop, newX, newY);
			troop.otherX = newX;
			troop.otherY = newY;
			troop.attackingIntrastructure = true;
			troop.attackingMoat = attackingMoat;
			troop.moveTime = troop.moveMaxTime = getInfrastructureDamageRate(troop.elementType);
            // The tick is queued by the element type of the struck tile. A portcullis queues
            // nothing, and every type that is not listed falls to the stone queue.
            if (soundTracking)
            {
                switch (castleLayout.getElementType(newX, newY))
                {
                    case (int)EnumLayout.CASTLE_GATEHOUSE:
                    case (int)EnumLayout.CASTLE_TOWER:
                    case (int)EnumLayout.CASTLE_WALL_CORNER_NW:
                    case (int)EnumLayout.CASTLE_WALL_CORNER_NE:
                    case (int)EnumLayout.CASTLE_WALL_CORNER_SW:
                    case (int)EnumLayout.CASTLE_WALL_CORNER_SE:
                    case (int)EnumLayout.CASTLE_STEPS_N:
                    case (int)EnumLayout.CASTLE_STEPS_S:
                    case (int)EnumLayout.CASTLE_STEPS_E:
                    case (int)EnumLayout.CASTLE_STEPS_W:
                    case (int)EnumLayout.CASTLE_DRAWBRIDGE:
                    case (int)EnumLayout.CASTLE_DRAWBRIDGE_2:
                    case (int)EnumLayout.CASTLE_LADDER:
                    case (int)EnumLayout.CASTLE_WOODEN_WALL:
                    case (int)EnumLayout.CASTLE_WOODEN_GATE:
                        infraWoodSounds.Enqueue(TickValue);
                        break;

                    case (int)EnumLayout.CASTLE_PORTCULLIS:
                        break;
                    default:
                        infraStoneSounds.Enqueue(TickValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Starts a melee attack on the troop at the given tile. Facing, the otherX/otherY target
        /// tile, the attacking flag and a strike interval from getMeleeDamageRate are set whether
        /// or not a troop is still there.
        /// </summary>
        private void attackTroop(BattleTroop troop, int newX, int newY)
		{
			setFacing(troop, newX, newY);
			troop.otherX = newX;
			troop.otherY = newY;
			troop.attackingEnemy = true;
			troop.moveTime = troop.moveMaxTime = getMeleeDamageRate(troop.elementType);

            if (soundTracking)
            {
                // The victim is read from the layout's troop layer only to choose a sound; if the
                // tile is empty by now, nothing is queued.
                BattleTroop targetTroop = (BattleTroop)castleLayout.getTroopElement(newX, newY);
                if (targetTroop != null)
                {
                    switch (targetTroop.elementType)
                    {
                        case (byte)EnumLayout.CASTLE_PEASANT:	// defender peasant
                        case (byte)EnumLayout.CASTLE_ARCHER:	// defender archer
                        case (byte)EnumLayout.ATTACKER_PEASANT:	// attacker peasant
                        case (byte)EnumLayout.ATTACKER_ARCHER:	// attacker archer
                            meleeLightSounds.Enqueue(TickValue);
                            break;

                        case (byte)EnumLayout.CAMP_PAVILION:
                            infraWoodSounds.Enqueue(TickValue);
                            break;

                        case (byte)EnumLayout.CASTLE_SKIRMISHER: // wolf
                            meleeLightSounds.Enqueue(TickValue);
                            break;

                        // Every victim type not listed above, such as pikemen, swordsmen, captains
                        // and knights, gets the metal sound.
                        default:
                            meleeMetalSounds.Enqueue(TickValue);
                            break;
                    }
                }
            }
		}

		/// <summary>
		/// Holds the troop on the given tile by adding the pikeman block duration to its
		/// blockedClock. Repeated blocks stack because the value is added, not assigned, and an
		/// empty tile is ignored.
		/// </summary>
		private void blockTroop(int newX, int newY)
		{
			BattleTroop element = (BattleTroop)castleLayout.getTroopElement(newX, newY);
			if (element != null)
			{
				element.blockedClock += worldData.Castle_Pikeman_BlockDuration;
			}
		}
		/// <summary>
		/// Counts facingClock down and, when it reaches zero, turns the troop one step toward
		/// targetFacing by the shorter way round the eight facings. It returns true only on a call
		/// that turned. Once the troop is aligned the clock stays at zero, so later calls take it
		/// negative and do nothing until setFacing sets it to 1 again.
		/// </summary>
		private bool rotateTroop(BattleTroop troop)
		{
			troop.facingClock--;
			if (troop.facingClock == 0)
			{
				int f = troop.facing;
				int tf = troop.targetFacing;

				// When the two facings are more than four steps apart, the smaller one is lifted
				// by 8 so the comparison goes the short way. For example, facing 7 and target 1
				// become 7 and 9, so facing increases to 8, wraps to 0 and then reaches 1.
				if (Math.Abs(f - tf) > 4)
				{
					if (f < tf)
					{
						f += 8;
					}
					else
					{
						tf += 8;
					}
				}
				if (f < tf)
				{
					troop.facing++;
					if (troop.facing >= 8)
					{
						troop.facing -= 8;
					}
				}
				else
				{
					troop.facing--;
					if (troop.facing < 0)
					{
						troop.facing += 8;
					}
				}
				// The clock is reloaded with the type's rotate speed only while the troop is still
				// turning.
				if (troop.facing != troop.targetFacing)
				{
					troop.facingClock = getRotateSpeed(troop.elementType);
				}
				return true;
			}
			return false;
		}
		/// <summary>
		/// Sets targetFacing to the 45-degree sector holding the vector from the troop to the given
		/// tile. It does not change facing itself; it sets facingClock to 1 so rotateTroop starts
		/// turning on its next call.
		/// </summary>
		private void setFacing(BattleTroop troop, int newX, int newY)
		{
			PointF p1 = new PointF(troop.xPos, troop.yPos);
			PointF p2 = new PointF(newX, newY);

			if (!p1.Equals(p2))
			{
				// Set Target Facing
				const int TARGET_FACING_MOD = 8;

				// The y difference is negated so that a smaller y counts as upward, the same way
				// as the angle's positive direction.
				double m = 0 - (p2.Y - p1.Y);
				double n = (p2.X - p1.X);
				double dir;

				// When n is zero the division gives plus or minus infinity and Atan returns plus
				// or minus 90 degrees, so targets straight up or down need no special case.
				dir = Math.Atan(m / n) * 57.2957795; // to degrees
				if (n < 0)
				{
					dir = dir + 180;
				}
				// This turns the angle into a bearing measured clockwise from upward. Upward gives
				// 0, rightward gives 90, downward gives 180 and leftward gives 270.
				dir = 90 - dir;

				// Correct for 8 facings
				dir += ((360 / TARGET_FACING_MOD) / 2);

				// Never allow negative facings
				while (dir < 0)
				{
					dir += 360;
				}

				// Never allow more than max facings
				while (dir >= 360)
				{
					dir -= 360;
				}

				// Constrain the direction to one of the 8 directions
				troop.targetFacing = (int)(dir / (360 / TARGET_FACING_MOD));
			}
			else
			{
				// A target on the troop's own tile has no direction, so it resets the target
				// facing to 0.
				troop.targetFacing = 0;
			}

			if (troop.facing != troop.targetFacing)
			{
				// A clock of 1 makes the very next rotateTroop call take the first step.
				troop.facingClock = 1;
			}
		}

		/// <summary>
		/// Returns the step time for an element type. The attacker and castle forms of a troop
		/// class share one worldData value, and any unlisted type gets DEFAULT_TROOP_MOVE_SPEED.
		/// </summary>
		private int getMoveSpeed(int elementType)
		{
			switch (elementType)
			{
				case (int)EnumLayout.ATTACKER_PEASANT:
				case (int)EnumLayout.CASTLE_PEASANT:
					return worldData.castle_Peasant_Walkspeed;

				case (int)EnumLayout.ATTACKER_ARCHER:
				case (int)EnumLayout.CASTLE_ARCHER:
					return worldData.castle_Archer_Walkspeed;

				case (int)EnumLayout.ATTACKER_PIKEMAN:
				case (int)EnumLayout.CASTLE_PIKEMAN:
					return worldData.castle_Pikeman_Walkspeed;

				case (int)EnumLayout.ATTACKER_SWORDSMAN:
				case (int)EnumLayout.CASTLE_SWORDSMAN:
					return worldData.castle_Swordsman_Walkspeed;

				case (int)EnumLayout.CASTLE_SKIRMISHER:
					return worldData.castle_Wolf_Walkspeed;

				case (int)EnumLayout.ATTACKER_CAPTAIN_1:
				case (int)EnumLayout.ATTACKER_CAPTAIN_2:
				case (int)EnumLayout.ATTACKER_CAPTAIN_3:
				case (int)EnumLayout.ATTACKER_CAPTAIN_4:
				case (int)EnumLayout.ATTACKER_CAPTAIN_5:
				case (int)EnumLayout.ATTACKER_CAPTAIN_6:
				case (int)EnumLayout.ATTACKER_CAPTAIN_7:
				case (int)EnumLayout.ATTACKER_CAPTAIN_8:
				case (int)EnumLayout.CASTLE_CAPTAIN:
					return worldData.castle_Captain_Walkspeed;

				case (int)EnumLayout.CASTLE_KNIGHT:
					return worldData.castle_Knight_Walkspeed;
			}
			return DEFAULT_TROOP_MOVE_SPEED;
		}
		/// <summary>
		/// Returns the interval between strikes on structures. Skirmishers, knights and every other
		/// unlisted type get DEFAULT_DAMAGE_RATE.
		/// </summary>
		private int getInfrastructureDamageRate(int elementType)
		{
			switch (elementType)
			{
				case (int)EnumLayout.ATTACKER_PEASANT:
				case (int)EnumLayout.CASTLE_PEASANT:
					return worldData.castle_Peasant_WallDamageRate;

				case (int)EnumLayout.ATTACKER_ARCHER:
				case (int)EnumLayout.CASTLE_ARCHER:
					return worldData.castle_Archer_WallDamageRate;

				case (int)EnumLayout.ATTACKER_PIKEMAN:
				case (int)EnumLayout.CASTLE_PIKEMAN:
					return worldData.castle_Pikeman_WallDamageRate;

				case (int)EnumLayout.ATTACKER_SWORDSMAN:
				case (int)EnumLayout.CASTLE_SWORDSMAN:
					return worldData.castle_Swordsman_WallDamageRate;

				case (int)EnumLayout.ATTACKER_CAPTAIN_1:
				case (int)EnumLayout.ATTACKER_CAPTAIN_2:
				case (int)EnumLayout.ATTACKER_CAPTAIN_3:
				case (int)EnumLayout.ATTACKER_CAPTAIN_4:
				case (int)EnumLayout.ATTACKER_CAPTAIN_5:
				case (int)EnumLayout.ATTACKER_CAPTAIN_6:
				case (int)EnumLayout.ATTACKER_CAPTAIN_7:
				case (int)EnumLayout.ATTACKER_CAPTAIN_8:
				case (int)EnumLayout.CASTLE_CAPTAIN:
					return worldData.castle_Captain_WallDamageRate;
			}
			return DEFAULT_DAMAGE_RATE;
		}
		/// <summary>
		/// Returns the interval between melee strikes, with one worldData value per troop class and
		/// DEFAULT_DAMAGE_RATE for anything unlisted.
		/// </summary>
		private int getMeleeDamageRate(int elementType)
		{
			switch (elementType)
			{
				case (int)EnumLayout.ATTACKER_PEASANT:
				case (int)EnumLayout.CASTLE_PEASANT:
					return worldData.castle_Peasant_AttackDamageRate;

				case (int)EnumLayout.ATTACKER_ARCHER:
				case (int)EnumLayout.CASTLE_ARCHER:
					return worldData.castle_Archer_AttackDamageRate;

				case (int)EnumLayout.ATTACKER_PIKEMAN:
				case (int)EnumLayout.CASTLE_PIKEMAN:
					return worldData.castle_Pikeman_AttackDamageRate;

				case (int)EnumLayout.ATTACKER_SWORDSMAN:
				case (int)EnumLayout.CASTLE_SWORDSMAN:
					return worldData.castle_Swordsman_AttackDamageRate;

				case (int)EnumLayout.CASTLE_SKIRMISHER:
					return worldData.castle_Wolf_AttackDamageRate;

				case (int)EnumLayout.CASTLE_KNIGHT:
					return worldData.castle_Knight_AttackDamageRate;

				case (int)EnumLayout.ATTACKER_CAPTAIN_1:
				case (int)EnumLayout.ATTACKER_CAPTAIN_2:
				case (int)EnumLayout.ATTACKER_CAPTAIN_3:
				case (int)EnumLayout.ATTACKER_CAPTAIN_4:
				case (int)EnumLayout.ATTACKER_CAPTAIN_5:
				case (int)EnumLayout.ATTACKER_CAPTAIN_6:
				case (int)EnumLayout.ATTACKER_CAPTAIN_7:
				case (int)EnumLayout.ATTACKER_CAPTAIN_8:
				case (int)EnumLayout.CASTLE_CAPTAIN:
					return worldData.castle_Captain_AttackDamageRate;
			}
			return DEFAULT_DAMAGE_RATE;
		}
		/// <summary>
		/// Returns the damage of one melee strike, read from worldData and converted to float.
		/// Unlisted types deal 1.
		/// </summary>
		private float getMeleeDamageAmount(int elementType)
		{
			switch (elementType)
			{
				case (int)EnumLayout.ATTACKER_PEASANT:
				case (int)EnumLayout.CASTLE_PEASANT:
					return (float)worldData.castle_Peasant_AttackDamageAmount;

				case (int)EnumLayout.ATTACKER_ARCHER:
				case (int)EnumLayout.CASTLE_ARCHER:
                    return (float)worldData.castle_Archer_AttackDamageAmount;

				case (int)EnumLayout.ATTACKER_PIKEMAN:
				case (int)EnumLayout.CASTLE_PIKEMAN:
                    return (float)worldData.castle_Pikeman_AttackDamageAmount;

				case (int)EnumLayout.ATTACKER_SWORDSMAN:
				case (int)EnumLayout.CASTLE_SWORDSMAN:
                    return (float)worldData.castle_Swordsman_AttackDamageAmount;

				case (int)EnumLayout.CASTLE_SKIRMISHER:
                    return (float)worldData.castle_Wolf_AttackDamageAmount;

				case (int)EnumLayout.CASTLE_KNIGHT:
                    return (float)worldData.castle_Knight_AttackDamageAmount;

				case (int)EnumLayout.ATTACKER_CAPTAIN_1:
				case (int)EnumLayout.ATTACKER_CAPTAIN_2:
				case (int)EnumLayout.ATTACKER_CAPTAIN_3:
				case (int)EnumLayout.ATTACKER_CAPTAIN_4:
				case (int)EnumLayout.ATTACKER_CAPTAIN_5:
				case (int)EnumLayout.ATTACKER_CAPTAIN_6:
				case (int)EnumLayout.ATTACKER_CAPTAIN_7:
				case (int)EnumLayout.ATTACKER_CAPTAIN_8:
				case (int)EnumLayout.CASTLE_CAPTAIN:
                    return (float)worldData.castle_Captain_AttackDamageAmount;
			}
			return 1;
		}
		/// <summary>
		/// Returns the number of ticks rotateTroop waits between facing steps. Unlisted types wait
		/// 5.
		/// </summary>
		private int getRotateSpeed(int elementType)
		{
			switch (elementType)
			{
				case (int)EnumLayout.ATTACKER_PEASANT:
				case (int)EnumLayout.CASTLE_PEASANT:
					return worldData.castle_Pikeman_RotateSpeed;

				case (int)EnumLayout.ATTACKER_ARCHER:
				case (int)EnumLayout.CASTLE_ARCHER:
					return worldData.castle_Archer_RotateSpeed;

				case (int)EnumLayout.ATTACKER_PIKEMAN:
				case (int)EnumLayout.CASTLE_PIKEMAN:
					return worldData.castle_Pikeman_RotateSpeed;

				case (int)EnumLayout.ATTACKER_SWORDSMAN:
				case (int)EnumLayout.CASTLE_SWORDSMAN:
					return worldData.castle_Swordsman_RotateSpeed;

				case (int)EnumLayout.CASTLE_SKIRMISHER:
					return worldData.castle_Wolf_RotateSpeed;

				case (int)EnumLayout.CASTLE_KNIGHT:
					return worldData.castle_Knight_RotateSpeed;

				case (int)EnumLayout.ATTACKER_CAPTAIN_1:
				case (int)EnumLayout.ATTACKER_CAPTAIN_2:
				case (int)EnumLayout.ATTACKER_CAPTAIN_3:
				case (int)EnumLayout.ATTACKER_CAPTAIN_4:
				case (int)EnumLayout.ATTACKER_CAPTAIN_5:
				case (int)EnumLayout.ATTACKER_CAPTAIN_6:
				case (int)EnumLayout.ATTACKER_CAPTAIN_7:
				case (int)EnumLayout.ATTACKER_CAPTAIN_8:
				case (int)EnumLayout.CASTLE_CAPTAIN:
					return worldData.castle_Captain_RotateSpeed;
			}
			return 5;
		}

        /// <summary>
        /// An attacker is about tho head to the specified location (newX, newY).
        /// He needs to know where to go next and if he is going to attack anyone
        /// as he heads there.
        /// 
        /// He needs to do some pathfinding, obviously where he is going depends
        /// on where you are located (curX,xurY).  The result will be another
        /// location (potentially) which is one of the eight neighbors; stored results in
        /// newX, newY.
        /// 
        /// If he is to attack someone, the result will be a location of a defender,
        /// in which case one of the eight neighbor locations will be the other my pick.
        /// However, he may instead potentially decide that it's better to walk to newX,netY
        /// than it is to attack someone.  This one is considered a "walker".
        /// 
        /// It is also possible that he can do a "multi-attack", specifically, if he
        /// can attack a defender right now and is facing that defender, he
        /// may choose to do so.
        /// 
        /// Note also that it's possible that before the attacker arrives at newX, newY,
        /// that someone will move in to that spot, there are manny string checks
        /// throuout to make sure that he doesn't walk into a location where 
        /// there is already another attacker,
        /// </summary>
        /// <param name="curX"></param>
        /// <param name="curY"></param>
        /// <param name="newX"></param>
        /// <param name="newY"></param>
        /// <param name="curFacing"></param>
        /// <param name="allowAttack"></param>
        /// <returns></returns>
        public int attackerFindNextLocation(int curX, int curY, ref int newX, ref int newY, int curFacing, bool allowAttack)
		{
			// These arrays are indexed by neighbour direction 0 to 7. canArray holds the move code
			// toward a closer tile: 1 for unusable, 2 for walk, 3 for attack, and 4 or 5 for the
			// two climb cases. nocArray holds climb codes toward tiles that are not closer.
			// distArray holds each neighbour's route distance, or -1 if the neighbour was skipped.
			int[] canArray = new int[8];
			int[] nocArray = new int[8];
			int[] distArray = new int[8];

            short[][] pathMap = obstacleMap;
			// A negative route distance under the troop is replaced by 100000. Then every in-range
			// neighbour counts as closer, and the diagonal corner-cutting check below is turned
			// off.
			int curDist = attackerRouteMap[curX][curY];
			if (curDist < 0)
			{
				curDist = 100000;
			}

			bool canWalk = false;
			bool alternateWalk = false;
			bool attackAC = false;
			for (int j = 0; j < 8; j++)
			{
				distArray[j] = -1;
				canArray[j] = 1;
				nocArray[j] = 1;
				int newDirX = curX + dirc8X[j];
				int newDirY = curY + dirc8Y[j];
				// Neighbours off the 118 by 118 grid keep code 1 and distance -1, so they are
				// never chosen.
				if (newDirX >= 0 && newDirX < 118 && newDirY >= 0 && newDirY < 118)
				{
					int dist = attackerRouteMap[newDirX][newDirY];

					// Odd directions are treated as diagonals. Their two flanking orthogonal
					// neighbours are j-1 and j+1, wrapped with & 7, so direction 7 checks 6 and 0.
					if ((j & 0x0001) == 1)
					{
						int j1 = (j - 1) & 0x0007;
						int j2 = (j + 1) & 0x0007;
						int testX = curX + dirc8X[j1];
						int testY = curY + dirc8Y[j1];
						int elemType = pathMap[testX][testY];
						testX = curX + dirc8X[j2];
						testY = curY + dirc8Y[j2];
						int elemType2 = pathMap[testX][testY];
						// A diagonal step is refused when both flanking tiles are non-zero in the
						// obstacle map, so a troop cannot squeeze between two corners, unless the
						// troop is off the route map.
						if (elemType != 0 && elemType2 != 0 && curDist != 100000)
						{
							continue;
						}

						// In pillage battles a diagonal costs one more than its route value, so on
						// equal route values the orthogonal step wins.
						if (pillageBattle)
						{
							dist++;
						}
					}

					// Road tiles are forced to distance 0, so they beat any other candidate in the
					// minimum search below.
					if (castleLayout.map[newDirX, newDirY] == (int)EnumLayout.TERRAIN_ROAD)
					{
						dist = 0;
					}

					distArray[j] = dist;

					// An attackable defender takes priority over walking on that tile, whatever
					// its distance.
					if (allowAttack && isAttackableDefenderHere(newDirX, newDirY))
					{
						canArray[j] = 3;
						attackAC = true;
					}
					else if (dist < curDist)
					{
						int height = pathMap[newDirX][newDirY];
						if (allowAttack == false)
						{
							// Because && binds tighter than ||, this test is (no troop and no
							// knight on the tile) or stopAllFighting. Then the attacker layer must
							// be empty, hold a pavilion on a staircase top, or be marked in
							// pillageLeaveTargetMap. Only flat tiles (height 0) can be walked in
							// this mode.
							if (castleLayout.troopMap[newDirX, newDirY] == 0 && castleLayout.knightMap[newDirX, newDirY] == 0 || stopAllFighting)
							{
								if (castleLayout.attackerMap[newDirX, newDirY] == 0
									|| (castleLayout.attackerMap[newDirX, newDirY] == (int)EnumLayout.CAMP_PAVILION
									 && castleLayout.elemTroopMap[newDirX, newDirY] == EnumLayout.STAIRCASE_TOP)
									 || pillageLeaveTargetMap[newDirX][newDirY])
								{
									if (height == 0)
									{
										canWalk = true;
										canArray[j] = 2;
									}
								}
							}
						}
						else if (height != 1)
						{
							// In attack mode any height except 1 can be entered if no attacker is
							// there, or if it holds a pavilion on a staircase top. Height 4 gives
							// code 5, other non-zero heights give code 4, and flat tiles give code
							// 2.
							if (castleLayout.attackerMap[newDirX, newDirY] == 0 ||
								(castleLayout.attackerMap[newDirX, newDirY] == (int)EnumLayout.CAMP_PAVILION
								&& castleLayout.elemTroopMap[newDirX, newDirY] == EnumLayout.STAIRCASE_TOP))
							{
								canWalk = true;
								if (height == 4)
								{
									canArray[j] = 5;
								}
								else if (height != 0)
								{
									canArray[j] = 4;
								}
								else
								{
									canArray[j] = 2;
								}
							}
						}
					}
					else if (allowAttack)
					{
						// Tiles that are not closer still give a fallback climb, but only for
						// non-zero heights other than 1 on an empty attacker tile. Flat tiles that
						// are not closer are never fallbacks.
						int height = pathMap[newDirX][newDirY];
						if (height != 1 && castleLayout.attackerMap[newDirX, newDirY] == 0)
						{
								if (height == 4)
								{
									alternateWalk = true;
									nocArray[j] = 5;
								}
								else if (height != 0)
								{
									alternateWalk = true;
									nocArray[j] = 4;
								}
						}
					}
				}
			}
			int k;
			int dir;

			// Among adjacent defenders, the one needing the fewest facing steps from curFacing is
			// picked, using the same wrap trick as rotateTroop. Ties go to the lowest direction
			// index because the comparison is strict.
			if (attackAC)
			{
				dir = -1;
				int dirdif = 100;
				for (k = 0; k < 8; k++)
				{
					if (canArray[k] == 3)
					{
						int d1 = curFacing;
						int d2 = k;
						if (Math.Abs(d1 - d2) > 4)
						{
							if (d1 < d2)
							{
								d1 += 8;
							}
							else
							{
								d2 += 8;
							}
						}
						if (Math.Abs(d1 - d2) < dirdif)
						{
							dirdif = Math.Abs(d1 - d2);
							dir = k;
						}
					}
				}
				if (dir != -1)
				{
					newX = curX + dirc8X[dir];
					newY = curY + dirc8Y[dir];
					return 3;
				}
			}


			// If nothing closer can be entered, the climb fallbacks in nocArray are used. If there
			// are none either, the troop stays put with code 1.
			int[] thisArray = canArray;

			if (!canWalk)
			{
				if (alternateWalk)
				{
					thisArray = nocArray;
				}
				else
				{
					return 1;
				}
			}

			int turnDiff = 100000;
			dir = -1;
			// Picks the usable direction with the smallest distance, preferring the lowest index
			// on ties. Because closer candidates are always below the starting curDist, at least
			// one is found whenever canWalk is set.
			for (int j = 0; j < 8; j++)
			{
				if (distArray[j] < turnDiff)
				{
					if (thisArray[j] == 2 || thisArray[j] == 4 || thisArray[j] == 5)
					{
						turnDiff = distArray[j];
						dir = j;
					}
				}
			}

			// A diagonal climb is replaced by the best orthogonal climb when one exists. For
			// example, if direction 3 won but directions 2 and 4 are both climbs at distances 9
			// and 7, direction 4 is used.
			if (thisArray[dir] == 4 || thisArray[dir] == 5)
			{
				if ((dir & 0x0001) == 1)
				{
					int uglyDif = 10000;
					int uglyDir = -1;

					for (int j = 0; j < 8; j += 2)
					{
						if (distArray[j] < uglyDif)
						{
							if (thisArray[j] == 4 || thisArray[j] == 5)
							{
								uglyDif = distArray[j];
								uglyDir = j;
							}
						}
					}
					if (uglyDir != -1)
					{
						dir = uglyDir;
					}
				}
			}
			// The returned code tells the caller how to move. It is 2 for a walk, or 4 or 5 for a
			// climb, and newX/newY are set to that neighbour.
			if (dir != -1)
			{
				newX = curX + dirc8X[dir];
				newY = curY + dirc8Y[dir];
				return thisArray[dir];
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Defenders never walk here. The method only reports an adjacent attacker to strike,
		/// returning 3 with newX/newY set to it, or 1 when there is nothing to do.
		/// </summary>
		public int defenderFindNextLocation(int curX, int curY, ref int newX, ref int newY, int curFacing)
		{
			// A defender on a tile whose layout value is non-zero but not one of the listed
			// terrain types gets no attack search at all and returns 1.
			if (castleLayout.map[curX, curY] != 0)
			{
				switch (castleLayout.map[curX, curY])
				{
					case (int)EnumLayout.TERRAIN_GRASS:
					case (int)EnumLayout.TERRAIN_HILL:
					case (int)EnumLayout.TERRAIN_CROSSROAD:
					case (int)EnumLayout.TERRAIN_WASTELAND:
					case (int)EnumLayout.TERRAIN_POOL:
					case (int)EnumLayout.TERRAIN_MAP_EDGE:
					case (int)EnumLayout.TERRAIN_MOUNTAIN:
					case (int)EnumLayout.TERRAIN_FOREST:
					case (int)EnumLayout.TERRAIN_FARM_PLOT:
					case (int)EnumLayout.TERRAIN_MARSH:
					case (int)EnumLayout.TERRAIN_DIRT:
					case (int)EnumLayout.TERRAIN_MUD:
					case (int)EnumLayout.TERRAIN_RUBBLE:
					case (int)EnumLayout.TERRAIN_BRIDGE:
					case (int)EnumLayout.TERRAIN_ROAD:
					case (int)EnumLayout.TERRAIN_PATH:
						break;
					default:
						return 1;
				}
			}

			int[] canArray = new int[8];

			bool attackAC = false;

			for (int j = 0; j < 8; j++)
			{
				canArray[j] = 1;
				int newDirX = curX + dirc8X[j];
				int newDirY = curY + dirc8Y[j];
				if (newDirX >= 0 && newDirX < 118 && newDirY >= 0 && newDirY < 118)
				{
					if ((j & 0x0001) == 1)
					{
						int j1 = (j - 1) & 0x0007;
						int j2 = (j + 1) & 0x0007;
						int testX = curX + dirc8X[j1];
						int testY = curY + dirc8Y[j1];
						int elemType = obstacleMap_Defender[testX][testY];
						testX = curX + dirc8X[j2];
						testY = curY + dirc8Y[j2];
						int elemType2 = obstacleMap_Defender[testX][testY];
						// Diagonal attacks are blocked when both flanking tiles are set in the
						// defender obstacle map, with no exception like the attacker's.
						if (elemType != 0 && elemType2 != 0)
						{
							continue;
						}
					}

					// While stopAllFighting is set, no neighbour is marked for attack, so the
					// method always returns 1.
					if (!stopAllFighting && isAttackableAttackerHere(newDirX, newDirY))
					{
						canArray[j] = 3;
						attackAC = true;
					}
				}
			}
			int dir;
			// Picks the adjacent attacker that needs the least turning, the same way as
			// attackerFindNextLocation.
			if (attackAC)
			{
				dir = -1;
				int dirdif = 100;
				for (int k = 0; k < 8; k++)
				{
					if (canArray[k] == 3)
					{
						int d1 = curFacing;
						int d2 = k;
						if (Math.Abs(d1 - d2) > 4)
						{
							if (d1 < d2)
							{
								d1 += 8;
							}
							else
							{
								d2 += 8;
							}
						}
						if (Math.Abs(d1 - d2) < dirdif)
						{
							dirdif = Math.Abs(d1 - d2);
							dir = k;
						}
					}
				}
				if (dir != -1)
				{
					newX = curX + dirc8X[dir];
					newY = curY + dirc8Y[dir];
					return 3;
				}
			}
			return 1;
		}

		/// <summary>
		/// Chooses a target for a defending archer and fires an arrow. It returns true on a shot;
		/// otherwise it only sets a short moveTime before the next try.
		/// </summary>
		private bool findDefendingArcherMissileTarget(BattleTroop troop)
		{
			int maxRange = worldData.Castle_ArcherArrow_RadiusDefault;
			int cx = troop.xPos;
			int cy = troop.yPos;
			byte elem = castleLayout.map[cx, cy];
			switch (elem)
			{
				case (int)EnumLayout.CASTLE_DAY_KEEP:
				case (int)EnumLayout.CASTLE_NIGHT_KEEP:
					// On a keep tile the range is halfway between the default and maximum radii,
					// rounded down. For example, 10 and 16 give (16 - 10) / 2 + 10 = 13. Wall
					// tiles get the full maximum.
					maxRange = ((worldData.Castle_ArcherArrow_RadiusMax - worldData.Castle_ArcherArrow_RadiusDefault) / 2) + worldData.Castle_ArcherArrow_RadiusDefault;
					break;
				case (int)EnumLayout.CASTLE_WALL_N:
				case (int)EnumLayout.CASTLE_WALL_S:
				case (int)EnumLayout.CASTLE_WALL_E:
				case (int)EnumLayout.CASTLE_WALL_W:
					maxRange = worldData.Castle_ArcherArrow_RadiusMax;
					break;
			}

			// Hill, forest and river battlefields add three tiles to whatever range the archer's
			// tile gives.
			switch (landType)
			{
				case (int)EnumLand.Hill:
				case (int)EnumLand.Forest:
				case (int)EnumLand.River:
					maxRange += 3;
					break;
			}

			int allowance = 2;

			// The reach box adds two tiles of allowance to the range on every side before it is
			// compared with the attacker bounds.
			int leftbound = troop.xPos - (maxRange + allowance);
			int rightbound = troop.xPos + (maxRange + allowance);
			int topbound = troop.yPos - (maxRange + allowance);
			int bottombound = troop.yPos + (maxRange + allowance);

			bool possible = true;
			// If the reach box misses the attackers' bounding box on any side, the attacker list
			// is not scanned.
			if (rightbound < attackerMinX)
			{
				possible = false;
			}
			else if (leftbound > attackerMaxX)
			{
				possible = false;
			}
			else if (bottombound < attackerMinY)
			{
				possible = false;
			}
			else if (topbound > attackerMaxY)
			{
				possible = false;
			}

			if (possible == false)
			{
				return false;
			}

			// A reach box lying entirely inside the attackers' inner box also gives up without a
			// scan.
			if (rightbound < attackerInnerBoxMaxX
				&& leftbound > attackerInnerBoxMinX
				&& bottombound < attackerInnerBoxMaxY
				&& topbound > attackerInnerBoxMinY)
			{
				return false;
			}

			int maxRangeSquared = maxRange * maxRange;
			int closestSoFar = 1000000;
			int closestSpearSoFar = 1000000;
			int closestArcherSoFar = 1000000;
			int closestRangeSoFar = 1000000;
			BattleTroop targetTroop = null;
			BattleTroop targetTroopSpear = null;
			BattleTroop targetTroopArcher = null;
			// All attackers are scanned, and the method tracks three nearest ones within range
			// (strictly less than range squared): any type, archers and pavilions.
			foreach (BattleTroop attacker in attackerList)
			{
				int distSquared = ((attacker.xPos - cx) * (attacker.xPos - cx)) + ((attacker.yPos - cy) * (attacker.yPos - cy));

				if (distSquared < maxRangeSquared)
				{
					if (distSquared < closestSoFar)
					{
						closestSoFar = distSquared;
						targetTroop = attacker;
					}
					if (attacker.elementType == (int)EnumLayout.ATTACKER_ARCHER)
					{
						if (distSquared < closestArcherSoFar)
						{
							closestArcherSoFar = distSquared;
							targetTroopArcher = attacker;
						}
					}
					else if (attacker.elementType == (int)EnumLayout.CAMP_PAVILION)
					{
						if (distSquared < closestSpearSoFar)
						{
							closestSpearSoFar = distSquared;
							targetTroopSpear = attacker;
						}
					}
				}
				// The nearest attacker at any distance is tracked separately, to decide how long
				// to wait when no one is in range.
				if (distSquared < closestRangeSoFar)
				{
					closestRangeSoFar = distSquared;
				}
			}
			// Beyond a squared distance of 6 (about 2.4 tiles), a pavilion in range is preferred
			// to the nearest troop, and failing that an archer is. Closer than that, the nearest
			// troop is always shot.
			if (targetTroop != null)
			{
				if (targetTroop.elementType != (int)EnumLayout.CAMP_PAVILION
					 && targetTroopSpear != null
					 && closestSoFar > 6)
				{
					targetTroop = targetTroopSpear;
				}
				else if (targetTroop.elementType != (int)EnumLayout.ATTACKER_ARCHER
					 && targetTroopArcher != null
					 && closestSoFar > 6)
				{
					targetTroop = targetTroopArcher;
				}
			}
			if (targetTroop != null)
			{
				BattleArrow arrow = new BattleArrow();
				arrow.ID = arrowID++;
				arrow.arrowTargetTroop = targetTroop;
				arrow.startX = troop.xPos;
				arrow.startY = troop.yPos;
				arrow.defender = true;
				arrow.initArrow(this);
				// Defender arrows wait 44 ticks before release, and the archer's moveTime becomes
				// the arrow frequency. Unlike the attacking archer, this path does not increase
				// the target's numArrowsTargettedAt.
				arrow.firingDelay = 44;
				arrowList.Add(arrow);
				if (soundTracking)
				{
					arrowSounds.Enqueue(TickValue);
				}
				setFacing(troop, (int)targetTroop.xPos, (int)targetTroop.yPos);
				troop.arrow = arrow;
				troop.arrowTilt = -1;
				troop.shootingArrow = true;
				troop.moveTime = worldData.Castle_ArcherArrow_Frequency;
				troop.animFrame = 0;
				troop.animClock = 2;
				return true;
			}
			else
			{
				// The shortfall is the truncated distance to the nearest attacker minus the range.
				// Beyond the ARROW_FACE16_NW constant the archer waits 9 to 11 ticks, otherwise 5
				// or 6. With an empty attacker list the shortfall is large, so the longer wait
				// applies.
				int rangeNeeded = ((int)Math.Sqrt(closestRangeSoFar)) - maxRange;

				if (rangeNeeded > ARROW_FACE16_NW)
				{
					troop.moveTime = 9 + combatRand.Next(3);
				}
				else
				{
					troop.moveTime = 5 + combatRand.Next(2);
				}
				return false;
			}
		}

		/// <summary>
		/// Chooses a target for an attacking archer among defenders within the default arrow
		/// radius, and fires. It returns false without firing when pillageBattleMode is 1.
		/// </summary>
		private bool findAttackingArcherMissileTarget(BattleTroop troop)
		{
			if (pillageBattleMode == 1)
			{
				return false;
			}

			int maxRange = worldData.Castle_ArcherArrow_RadiusDefault;

			int allowance = 2;

			int leftbound = troop.xPos - (maxRange + allowance);
			int rightbound = troop.xPos + (maxRange + allowance);
			int topbound = troop.yPos - (maxRange + allowance);
			int bottombound = troop.yPos + (maxRange + allowance);

			bool possible = true;
			// This cheap rejection uses the defender bounds from lastDefenderMinX and the related
			// fields, with the same two-tile allowance as the defending archer.
			if (rightbound < lastDefenderMinX)
			{
				possible = false;
			}
			else if (leftbound > lastDefenderMaxX)
			{
				possible = false;
			}
			else if (bottombound < lastDefenderMinY)
			{
				possible = false;
			}
			else if (topbound > lastDefenderMaxY)
			{
				possible = false;
			}

			if (possible == false)
			{
				return false;
			}

			int cx = troop.xPos;
			int cy = troop.yPos;
			int maxRangeSquared = maxRange * maxRange;
			int closestSoFar = 1000000;
			BattleTroop targetTroop = null;

			foreach (BattleTroop defender in defenderList)
			{
				// Bombards and dying defenders are never aimed at.
				if (defender.elementType == (int)EnumLayout.CASTLE_BOMBARD)
				{
					continue;
				}
                
                if (defender.dying)
                {
                    continue;  
                }

				int distSquared = ((defender.xPos - cx) * (defender.xPos - cx)) + ((defender.yPos - cy) * (defender.yPos - cy));

				if (distSquared < maxRangeSquared && (distSquared < closestSoFar))
				{
					// A closer defender in range is taken outright if it is the first candidate or
					// has fewer arrows already aimed at it than the ARROW_FACE16_NW constant.
					// Busier defenders need the tests below.
					if (targetTroop == null || defender.numArrowsTargettedAt < ARROW_FACE16_NW)
					{
						closestSoFar = distSquared;
						targetTroop = defender;
					}
					else
					{
						// A busy defender standing on a wall or keep tile is still accepted.
						bool isMajor = true;
						switch (castleLayout.map[(int)defender.xPos, (int)defender.yPos])
						{
							case (int)EnumLayout.CASTLE_WALL_N:
							case (int)EnumLayout.CASTLE_WALL_S:
							case (int)EnumLayout.CASTLE_WALL_E:
							case (int)EnumLayout.CASTLE_WALL_W:
							case (int)EnumLayout.CASTLE_DAY_KEEP:
							case (int)EnumLayout.CASTLE_NIGHT_KEEP:
								isMajor = false;
								break;
						}
						if (isMajor == false)
						{
							closestSoFar = distSquared;
							targetTroop = defender;
						}
						else
						{
							// A busy defender elsewhere is accepted only when a roll from 0 to 99
							// beats DEFAULT_DAMAGE_RATE plus its arrow count, with the count
							// capped at that same constant. More arrows already aimed raise the
							// threshold up to twice the constant, which spreads fire among
							// targets.
							int r = combatRand.Next(100);

							if (r > (DEFAULT_DAMAGE_RATE + Math.Min(defender.numArrowsTargettedAt, DEFAULT_DAMAGE_RATE)))
							{
								closestSoFar = distSquared;
								targetTroop = defender;
							}
						}
					}
				}
			}

			if (targetTroop != null)
			{
				BattleArrow arrow = new BattleArrow();
				arrow.ID = arrowID++;
				arrow.arrowTargetTroop = targetTroop;
				arrow.startX = troop.xPos;
				arrow.startY = troop.yPos;
				arrow.defender = false;
				arrow.initArrow(this);
				arrow.firingDelay = 44;
				arrowList.Add(arrow);
				if (soundTracking)
				{
					arrowSounds.Enqueue(TickValue);
				}
				setFacing(troop, (int)targetTroop.xPos, (int)targetTroop.yPos);
				// Each shot raises the target's count, which the busy-target test above reads on
				// later searches.
				targetTroop.numArrowsTargettedAt++;
				troop.arrow = arrow;
				troop.arrowTilt = -1;
				troop.shootingArrow = true;
				troop.moveTime = worldData.Castle_ArcherArrow_Frequency;
				troop.animFrame = 0;
				troop.animClock = 2;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fires from one of the four fixed turrets (IDs 0 to 3) at the nearest live attacker
		/// inside that turret's square box. Distance is measured from the turret's fixed origin,
		/// and no range circle is applied.
		/// </summary>
		private bool findTurretMissileTarget(int turretID)
		{
			int x = 0;
			int y = 0;

			int leftbound = 0;
			int rightbound = 0;
			int topbound = 0;
			int bottombound = 0;

			// Each turret has a fixed origin and a 50-tile square box; turret 1, for example,
			// covers x 35 to 84 and y 33 to 82. Any other ID leaves the origin and box at zero.
			switch (turretID)
			{
				case 0:
					x = 57;
					y = 57;

					leftbound = 33;
					rightbound = 82;
					topbound = 33;
					bottombound = 82;
					break;
				case 1:
					x = 61;
					y = 56;

					leftbound = 35;
					rightbound = 84;
					topbound = 33;
					bottombound = 82;
					break;
				case 2:
					x = 56;
					y = 61;

					leftbound = 33;
					rightbound = 82;
					topbound = 35;
					bottombound = 84;
					break;
				case 3:
					x = 61;
					y = 61;

					leftbound = 35;
					rightbound = 84;
					topbound = 35;
					bottombound = 84;
					break;
			}

			// Add in 2 to cover the length of a troop
			int allowance = 2;


			bool possible = true;
			// The quick rejections widen the box by two tiles of allowance, but the scan below
			// uses the unwidened box.
			if (rightbound + allowance < attackerMinX)
			{
				possible = false;
			}
			else if (leftbound - allowance > attackerMaxX)
			{
				possible = false;
			}
			else if (bottombound + allowance < attackerMinY)
			{
				possible = false;
			}
			else if (topbound - allowance > attackerMaxY)
			{
				possible = false;
			}

			if (possible == false)
			{
				return false;
			}
			if (rightbound + allowance < attackerInnerBoxMaxX
				&& leftbound - allowance > attackerInnerBoxMinX
				&& bottombound + allowance < attackerInnerBoxMaxY
				&& topbound - allowance > attackerInnerBoxMinY)
			{
				return false;
			}

			int closestSoFar = 1000000;
			BattleTroop targetTroop = null;
			foreach (BattleTroop attacker in attackerList)
			{
				if (attacker.dying)
				{
					continue;
				}
				if (attacker.xPos < leftbound)
				{
					continue;
				}
				if (attacker.yPos < topbound)
				{
					continue;
				}
				if (attacker.xPos > rightbound)
				{
					continue;
				}
				if (attacker.yPos > bottombound)
				{
					continue;
				}
				// Attackers inside the rectangle x 55 to 59, y 58 to 59 are never targeted.
				if (attacker.xPos >= 55 && attacker.xPos <= 59
					&& attacker.yPos >= 58 && attacker.yPos <= 59)
				{
					continue;
				}
				int distSquared = ((attacker.xPos - x) * (attacker.xPos - x)) + ((attacker.yPos - y) * (attacker.yPos - y));

				if (distSquared < closestSoFar)
				{
					closestSoFar = distSquared;
					targetTroop = attacker;
				}
			}

			if (targetTroop != null)
			{
				BattleArrow arrow = new BattleArrow();
				arrow.ID = arrowID++;
				arrow.arrowTargetTroop = targetTroop;
				arrow.startX = x;
				arrow.startY = y;
				arrow.defender = true;
				arrow.initArrow(this);
				arrow.firingDelay = 0;
				arrow.turretArrow = true;
				// Both heights come from the keep layout indexed by keepType - 1, with the full
				// and collapsed turret heights offset by 27.
				arrow.turretFullHeight = getRealTurretHeight(turretID, keepType - 1) - 27;	// Z - 27
				arrow.turrentCollapsedHeight = getTurretHeight(turretID, keepType - 1, true) - 27;	// Z - 27
				arrowList.Add(arrow);
				if (soundTracking)
				{
					arrowSounds.Enqueue(TickValue);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Fires from a turret building at the nearest live attacker within the maximum arrow
		/// radius of the building's own tile. The same excluded rectangle and bounding-box
		/// rejections apply, and the arrow heights are fixed.
		/// </summary>
		private bool findTurretBuildingTarget(BattleBuilding turret)
		{
			int maxRange = worldData.Castle_ArcherArrow_RadiusMax;
			int x = turret.xPos;
			int y = turret.yPos;

			// Add in 2 to cover the length of a troop
			int allowance = 2;

			int leftbound = x - (maxRange + allowance);
			int rightbound = x + (maxRange + allowance);
			int topbound = y - (maxRange + allowance);
			int bottombound = y + (maxRange + allowance);

			bool possible = true;
			if (rightbound < attackerMinX)
			{
				possible = false;
			}
			else if (leftbound > attackerMaxX)
			{
				possible = false;
			}
			else if (bottombound < attackerMinY)
			{
				possible = false;
			}
			else if (topbound > attackerMaxY)
			{
				possible = false;
			}

			if (possible == false)
			{
				return false;
			}

			if (rightbound < attackerInnerBoxMaxX
				&& leftbound > attackerInnerBoxMinX
				&& bottombound < attackerInnerBoxMaxY
				&& topbound > attackerInnerBoxMinY)
			{
				return false;
			}

			int maxRangeSquared = maxRange * maxRange;
			int closestSoFar = 1000000;
			BattleTroop targetTroop = null;
			foreach (BattleTroop attacker in attackerList)
			{
				if (attacker.dying)
				{
					continue;
				}
				if (attacker.xPos >= 55 && attacker.xPos <= 59
					&& attacker.yPos >= 58 && attacker.yPos <= 59)
				{
					continue;
				}
				int distSquared = ((attacker.xPos - x) * (attacker.xPos - x)) + ((attacker.yPos - y) * (attacker.yPos - y));

				if (distSquared < maxRangeSquared && distSquared < closestSoFar)
				{
					closestSoFar = distSquared;
					targetTroop = attacker;
				}
			}

			if (targetTroop != null)
			{
				BattleArrow arrow = new BattleArrow();
				arrow.ID = arrowID++;
				arrow.arrowTargetTroop = targetTroop;
				arrow.startX = x;
				arrow.startY = y;
				arrow.defender = true;
				arrow.initArrow(this);
				arrow.firingDelay = 0;
				arrow.turretArrow = true;
				arrow.turretFullHeight = 23;	// Z - 27
                arrow.turrentCollapsedHeight = -17;	// Z - 27
				arrowList.Add(arrow);
				if (soundTracking)
				{
					arrowSounds.Enqueue(TickValue);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs once per tick for a ballista, which is either animating a shot or counting toward
		/// its next one. The animation advances a frame every third call. After frame 21 it stops,
		/// after 63 calls, and resets turretClock to zero.
		/// </summary>
		private void runBallista(BattleBuilding ballista)
		{
			if (ballista.animating)
			{
				ballista.animClock++;
				if (ballista.animClock >= 3)
				{
					ballista.animClock = 0;
                    ballista.animFrame++;
				    if (ballista.animFrame >= 21)
					{
						ballista.animating = false;
						ballista.turretClock = 0;
                        ballista.animFrame = 0;
					}
				}
			}
			else
			{
                int fireRate = BALLISTA_FIRE_RATE;
                // The expert ballistae card halves the reload with integer division, so an odd
                // rate rounds down.
                if (CARDTYPE_EXPERT_BALLISTAE)
				{
                    fireRate /= 2;
				}

				ballista.turretClock++;
				if (ballista.turretClock == fireRate)
				{
					if (findBallistaBuildingTarget(ballista))
					{
						ballista.animating = true;
                        ballista.animFrame = 0;
						ballista.animClock = 0;
					}
					else
					{
                        // When there is no target, the clock is set back by 8, so the search
                        // repeats eight ticks later instead of after a full reload.
                        ballista.turretClock = fireRate - 8;
					}
				}
			}
		}

        /// <summary>
        /// Picks a bolt target for a ballista. The radius is the AD_REBUILD_TIME constant, and
        /// attackers whose squared distance is 16 or less (within four tiles) are skipped.
        /// Pavilions are preferred over any other troop, and the nearest wins within each group.
        /// </summary>
        private bool findBallistaBuildingTarget(BattleBuilding ballista)
		{
			int maxRange = AD_REBUILD_TIME;
			int x = ballista.xPos;
			int y = ballista.yPos;

			// Add in 2 to cover the length of a troop
			int allowance = 2;

			int leftbound = x - (maxRange + allowance);
			int rightbound = x + (maxRange + allowance);
			int topbound = y - (maxRange + allowance);
			int bottombound = y + (maxRange + allowance);

			bool possible = true;
			if (rightbound < attackerMinX)
			{
				possible = false;
			}
			else if (leftbound > attackerMaxX)
			{
				possible = false;
			}
			else if (bottombound < attackerMinY)
			{
				possible = false;
			}
			else if (topbound > attackerMaxY)
			{
				possible = false;
			}

			if (possible == false)
			{
				return false;
			}

			if (rightbound < attackerInnerBoxMaxX
				&& leftbound > attackerInnerBoxMinX
				&& bottombound < attackerInnerBoxMaxY
				&& topbound > attackerInnerBoxMinY)
			{
				return false;
			}

			int maxRangeSquared = maxRange * maxRange;
			int closestSoFar = 1000000;
			BattleTroop targetTroop = null;
			foreach (BattleTroop attacker in attackerList)
			{
				if (attacker.dying)
				{
					continue;
				}
				if (attacker.xPos >= 55 && attacker.xPos <= 59
					&& attacker.yPos >= 58 && attacker.yPos <= 59)
				{
					continue;
				}
				int distSquared = ((attacker.xPos - x) * (attacker.xPos - x)) + ((attacker.yPos - y) * (attacker.yPos - y));

				if (distSquared < maxRangeSquared	 && distSquared > 16)
				{
					// A pavilion may replace a non-pavilion target even if it is farther away. A
					// non-pavilion never replaces a pavilion, even if it is closer.
					if (distSquared < closestSoFar || (targetTroop.elementType != (int)EnumLayout.CAMP_PAVILION
						&& attacker.elementType == (int)EnumLayout.CAMP_PAVILION))
					{
						if (attacker.elementType == (int)EnumLayout.CAMP_PAVILION
							|| targetTroop == null
							|| targetTroop.elementType != (int)EnumLayout.CAMP_PAVILION)
						{
							closestSoFar = distSquared;
							targetTroop = attacker;
						}
					}
				}
			}

			if (targetTroop != null)
			{
				setFacing(ballista, (int)targetTroop.xPos, (int)targetTroop.yPos);
				// After setFacing, facing is advanced by four of the eight steps and wrapped back
				// below 8.
				ballista.facing += 4;
				if (ballista.facing >= 8)
				{
					ballista.facing -= 8;
				}
				BattleArrow arrow = new BattleArrow();
				arrow.ID = arrowID++;
				arrow.arrowTargetTroop = targetTroop;
				arrow.startX = x;
				arrow.startY = y;
				arrow.defender = true;
				arrow.bolt = true;
				arrow.initArrow(this);
				arrow.firingDelay = 24;
				arrow.turretArrow = true;
				arrow.turretFullHeight = 87;	// Z - 27
				arrow.turrentCollapsedHeight = 3;	// Z - 27
				arrowList.Add(arrow);
				totalBallistaBoltsFired += 1;
				if (soundTracking)
				{
					ballistaBoltSounds.Enqueue(TickValue);
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Counts up each tick and tries to fire when the clock reaches BOMBARD_FIRE_RATE. The
		/// clock returns to zero after every attempt, hit or miss, so the next try comes a full
		/// period later.
		/// </summary>
		private void runBombard(BattleBuilding bombard)
		{
			int maxTime = BOMBARD_FIRE_RATE;

			bombard.turretClock++;
			if (bombard.turretClock == maxTime)
			{
				if (findBombardBuildingTarget(bombard))
				{
					bombard.turretClock = 0;
				}
				else
				{
					bombard.turretClock = 0;
				}
			}
		}

    }
}
