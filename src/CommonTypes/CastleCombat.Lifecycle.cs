/*
 * Sets up and runs one castle battle on a 118-by-118 tile grid. startBattle resets per-battle
 * state and builds buildings, defenders and attackers from an element list and from compressed
 * tile maps. It then derives the combat layout, weapon timers, pillage clocks and route maps, and
 * returns the layout. tick then advances the simulation by calling updateFire and then moveTroops,
 * at most once per call, while the battle is not paused. The remaining accessors build views over
 * the shared buildingsList, defenderList, attackerList and attackersOffMapList, or report end
 * state, counts and statistics.
 */
using System;
using System.Collections.Generic;


using UnityEngine;


namespace CommonTypes  {
public partial class CastleCombat {

	/// <summary>
	/// The order of steps matters. Buildings and defenders from the element list and the castle map
	/// go in first, and the layout is built from them. Defender-map troops are placed next, because
	/// their aggressive flag reads that layout. Attackers follow, then sorting, reseeding and
	/// timers. The layout is built a second time with every troop present. Last come the pillage
	/// clocks, route maps and the obstacle map, and attackers standing on obstacles are dropped.
	/// IDs start above the highest element ID seen and are handed out sequentially.
	/// </summary>
	public CastleLayout startBattle(WorldData wData, byte[] compressedCastleMap, byte[] compressedCastleDamageMap, byte[] compressedDefenderMap, byte[] compressedAttackerMap, int numDefendingArchers, int numDefendingPeasants, int numDefendingPikemen, int numDefendingSwordsmen, int keepLevel, List<CastleElement> castleElements, DateTime nowTime, CastleResearchData defenderResearch, CastleResearchData attackerResearch, int pillageInfo, int ransackCount, int raidCount, int newLandType, bool ignoreForestSetup) {
		worldData = wData;
		
		landType = newLandType;
		
		// The ten card slots below are rewritten on these Clone results, not on the parameters.
		// The tunnel setup further down still reads defenderResearch directly.
		defenderResearchData = defenderResearch.Clone();
		attackerResearchData = attackerResearch.Clone();

        defenderResearchData.cardInPlay1 = CardTypes.getCardType(defenderResearchData.cardInPlay1);
        defenderResearchData.cardInPlay2 = CardTypes.getCardType(defenderResearchData.cardInPlay2);
        defenderResearchData.cardInPlay3 = CardTypes.getCardType(defenderResearchData.cardInPlay3);
        defenderResearchData.cardInPlay4 = CardTypes.getCardType(defenderResearchData.cardInPlay4);
        defenderResearchData.cardInPlay5 = CardTypes.getCardType(defenderResearchData.cardInPlay5);
        defenderResearchData.cardInPlay6 = CardTypes.getCardType(defenderResearchData.cardInPlay6);
        defenderResearchData.cardInPlay7 = CardTypes.getCardType(defenderResearchData.cardInPlay7);
        defenderResearchData.cardInPlay8 = CardTypes.getCardType(defenderResearchData.cardInPlay8);
        defenderResearchData.cardInPlay9 = CardTypes.getCardType(defenderResearchData.cardInPlay9);
        defenderResearchData.cardInPlay10 = CardTypes.getCardType(defenderResearchData.cardInPlay10);
		
        attackerResearchData.cardInPlay1 = CardTypes.getCardType(attackerResearchData.cardInPlay1);
        attackerResearchData.cardInPlay2 = CardTypes.getCardType(attackerResearchData.cardInPlay2);
        attackerResearchData.cardInPlay3 = CardTypes.getCardType(attackerResearchData.cardInPlay3);
        attackerResearchData.cardInPlay4 = CardTypes.getCardType(attackerResearchData.cardInPlay4);
        attackerResearchData.cardInPlay5 = CardTypes.getCardType(attackerResearchData.cardInPlay5);
        attackerResearchData.cardInPlay6 = CardTypes.getCardType(attackerResearchData.cardInPlay6);
        attackerResearchData.cardInPlay7 = CardTypes.getCardType(attackerResearchData.cardInPlay7);
        attackerResearchData.cardInPlay8 = CardTypes.getCardType(attackerResearchData.cardInPlay8);
        attackerResearchData.cardInPlay9 = CardTypes.getCardType(attackerResearchData.cardInPlay9);
        attackerResearchData.cardInPlay10 = CardTypes.getCardType(attackerResearchData.cardInPlay10);
		
		
		
        // Each battle gets a fresh layout. The lists are emptied so that calling startBattle again
        // on the same instance does not carry elements over from an earlier battle.
        castleLayout = new CastleLayout();

        buildingsList.Clear();
        defenderList.Clear();
        attackerList.Clear();
        pitList.Clear();
        treasureList.Clear();
        attackersOffMapList.Clear();

		numReinforcementPeasantsKilled = 0;
		numReinforcementArchersKilled = 0;
		numReinforcementPikemenKilled = 0;
		numReinforcementSwordsmenKilled = 0;

        numCastleInfrastructureDestroyed = 0;
        
		lastTickRebuild = -1000;
		lastTickKnightRebuild = -1000;
		knightMapType = 0;
		
		lastNumCatapults = -1000;

		// keepLevel is clamped into 1..ARROW_FACE16_NW, so 0 or a negative value becomes 1. The
		// turret loop later indexes with keepType - 1, so level 1 maps to index 0.
		if (keepLevel < 1)
			keepLevel = 1;
		if (keepLevel >= ARROW_FACE16_NW)
			keepLevel = ARROW_FACE16_NW;
		keepType = keepLevel;
        // The keep is always the first building, placed at tile (58,59) with ID -1. Its completion
        // time is 100 days before nowTime, and every other element created here copies that value.
        BattleBuilding keep = new BattleBuilding();
        keep.completionTime = nowTime.AddDays(-100);
        keep.elementType = (byte)(keepType);
        keep.elementID = -1;
        keep.xPos = 58;
        keep.yPos = 59;
        buildingsList.Add(keep);

        // id tracks the highest element ID seen, so that elements created from the maps get IDs
        // above every ID in castleElements.
        long id = 1;
        BattleBuilding newBuilding;

		
		if (castleElements != null) {
            foreach (CastleElement castleElement in castleElements) {
                // Types up to 68 become buildings, and only once their completionTime is before
                // nowTime. Types 69 to 89 become defenders. Types 90 and above are ignored in this
                // list.
                if (castleElement.elementType <= 68) {
					
                    if (castleElement.completionTime < nowTime) {
						
						if (castleElement.elementType >= 1 && castleElement.elementType <= ARROW_FACE16_NW)		//paths / gates - treat them differently
							continue;
						if (castleElement.elementType == 36 && castleElement.damage > 0)
							continue;  //don't bother adding destroyed pit tiles since there are too many tracks
						

                        newBuilding = new BattleBuilding();
                        // Each building takes the keep's completion time, not the element's own.
                        newBuilding.completionTime = keep.completionTime;
						
						newBuilding.elementID = castleElement.elementID;
						newBuilding.elementType = castleElement.elementType;
						newBuilding.damage = castleElement.damage;
						
						newBuilding.xPos = castleElement.xPos;
						newBuilding.yPos = castleElement.yPos;
						
						buildingsList.Add(newBuilding);
						
						if (castleElement.elementType == 36)
							pitList.Add(newBuilding);

                        if (newBuilding.elementID > id) {
                            id = newBuilding.elementID;
                        }
                        if (newBuilding.elementType == 41) {
                            turretList.Add(newBuilding);
                        }
                        else if (newBuilding.elementType == 43) {
                            // From this list, only the first type-43 element becomes
                            // tunnelBuilding. The castle-map loop below overwrites it for every
                            // type-43 tile, so the last tile found there wins.
                            if (tunnelBuilding == null) {
                                tunnelBuilding = newBuilding;
                            }
                        }
						else if (newBuilding.elementType == 42) {
                            ballistaList.Add(newBuilding);
                        }
                        else if (newBuilding.elementType == 45 || 
									newBuilding.elementType == 46) {
                            treasureList.Add(newBuilding);
                        }
						else if (newBuilding.elementType == 44) {
							bombardList.Add(newBuilding);
						}
							
                    }
                }
                else if (castleElement.elementType < 90) {
                    BattleTroop defender = new BattleTroop();
                    defender.defender = true;
                    defender.completionTime = keep.completionTime;
					defender.elementID = castleElement.elementID;
					defender.damage = castleElement.damage;
					
					byte tempByteX;
					byte tempByteY;

                    defender.xPos = tempByteX = castleElement.xPos;
					defender.homeX = tempByteX;
					
                    defender.yPos = tempByteY = castleElement.yPos;
					defender.homeY = tempByteY;
					
                    defender.elementType = castleElement.elementType;
					defender.reinforcement = castleElement.reinforcement;
					defender.vassalReinforcements = castleElement.vassalReinforcements;
					
					// Types 70/80, 71/81 and 73/82 are marked aggressive only when their tile
					// reads 0 or lies in 1..ARROW_FACE16_NW. Type 77 is always aggressive. At this
					// point castleLayout is the object created above, and buildCastleLayoutCombat
					// has not yet filled it. Any other type leaves the flag at its default.
					if (castleElement.aggressiveDefender) {
						switch (defender.elementType) {
						case 70:
						case 80:
							if (castleLayout.map[defender.xPos, defender.yPos] == 0 ||
								(castleLayout.map[defender.xPos, defender.yPos] >= 1 && 
								castleLayout.map[defender.xPos, defender.yPos] <= ARROW_FACE16_NW)
								)
								defender.aggressiveDefender = true;
							else
								defender.aggressiveDefender = false;
							break;
						case 71:
						case 81:
							if (castleLayout.map[defender.xPos, defender.yPos] == 0 ||
								(castleLayout.map[defender.xPos, defender.yPos] >= 1 && 
								castleLayout.map[defender.xPos, defender.yPos] <= ARROW_FACE16_NW)
								)
								defender.aggressiveDefender = true;
							else
								defender.aggressiveDefender = false;
							break;
						case 73:
						case 82:
							if (castleLayout.map[defender.xPos, defender.yPos] == 0 ||
								(castleLayout.map[defender.xPos, defender.yPos] >= 1 && 
								castleLayout.map[defender.xPos, defender.yPos] <= ARROW_FACE16_NW)
								)
								defender.aggressiveDefender = true;
							else
								defender.aggressiveDefender = false;
							break;
						case 77:
							defender.aggressiveDefender = true;
							break;
						}
					}
					
					
					// Facing is chosen by which triangle between the grid diagonals holds the
					// tile. x<y with x+y>117 gives 4, x<y otherwise gives 6, x>=y with x+y>117
					// gives 2, and the rest give 0. For example, (10,100) gives 6 and (100,10)
					// gives 0.
					if (defender.xPos < defender.yPos) {
						if ((117 - defender.xPos) < defender.yPos) {
							defender.targetFacing = 4;
							defender.facing = 4;
						}
						else {
							defender.targetFacing = 6;
							defender.facing = 6;
						}
					}
					else {
						if ((117 - defender.xPos) < defender.yPos) {
							defender.targetFacing = 2;
							defender.facing = 2;
						}
						else {
							defender.targetFacing = 0;
							defender.facing = 0;
						}
					}

					
                    defenderList.Add(defender);

                    if (defender.elementID > id) {
                        id = defender.elementID;
                    }
                }
            }
            // Runs only when castleElements is non-null, so the next ID is one past the highest
            // seen. With a null list, map elements start at ID 1.
            id++;
		}
		
		// The map is a flat byte array indexed row by row: x = idx % 118 and y = idx / 118, so idx
		// 7080 is tile (0,60). The damage map, when present, uses the same indexing; otherwise
		// damage is 0. Values 1..ARROW_FACE16_NW are skipped here as well.
		if (compressedCastleMap != null) {
			byte[] castleMap = CastlesCommon.decompressCastleData(compressedCastleMap);
			
			byte[] castleDamageMap = null;
			
			if (compressedCastleDamageMap != null) {
				castleDamageMap = CastlesCommon.decompressCastleData(compressedCastleDamageMap);
			}
			
			
			for (int idx = 0; idx < castleMap.Length; idx++) {
				if (castleMap[idx] > 0) {

					if (!(castleMap[idx] >= 1 && castleMap[idx] <= ARROW_FACE16_NW )) {
						
						newBuilding = new BattleBuilding();
		                newBuilding.completionTime = keep.completionTime;
						
						// The ID is taken before the damaged-pit check below, so a skipped pit
						// tile still uses up an ID.
						newBuilding.elementID = id++;
						newBuilding.elementType = castleMap[idx];
						if (castleDamageMap != null) {
							newBuilding.damage = castleDamageMap[idx];
						}
						else
							newBuilding.damage = 0;
						
						if (newBuilding.elementType == 36 && newBuilding.damage > 0)
							continue;  //don't bother adding destroyed pit tiles since there are too many tracks
						
						newBuilding.xPos = (byte)(idx % 118);
						newBuilding.yPos = (byte)(idx / 118);
						
						buildingsList.Add(newBuilding);
						
						if (newBuilding.elementType == 36)
							pitList.Add(newBuilding);

		                if (newBuilding.elementType == 41) {
		                    turretList.Add(newBuilding);
		                }
		                else if (newBuilding.elementType == 43) {
		                    tunnelBuilding = newBuilding;
		                }
						else if (newBuilding.elementType == 42) {
		                    ballistaList.Add(newBuilding);
		                }
						else if (newBuilding.elementType == 45 || 
									newBuilding.elementType == 46) {
		                    treasureList.Add(newBuilding);
		                }
						else if (newBuilding.elementType == 44) {
							bombardList.Add(newBuilding);
						}
					}
				}
			}
		}

        // This first build covers the buildings plus the element-list defenders, since
        // attackerList is still empty. The defender-map step below needs it to test tile contents.
        CastlesCommon.buildCastleLayoutCombat(getElementListCached(true), ref castleLayout);
		
		
		if (compressedDefenderMap != null) {
			byte[] defenderMap = CastlesCommon.decompressCastleData(compressedDefenderMap);
			for (int idx = 0; idx < defenderMap.Length; idx++) {
				if (defenderMap[idx] > 0) {
	                BattleTroop defender = new BattleTroop();
	                defender.defender = true;
	                defender.completionTime = keep.completionTime;
					
					defender.elementID = id++;
					defender.damage = 0;
					
					byte tempByteX;
					byte tempByteY;
					
					defender.xPos = tempByteX = (byte)(idx % 118);
					defender.homeX = tempByteX;
					defender.yPos = tempByteY = (byte)(idx / 118);
					defender.homeY = tempByteY;
					
					defender.elementType = defenderMap[idx];
					
					// Defender-map values 80, 81 and 82 become types 70, 71 and 73. They are
					// aggressive when their tile is 0, in 1..ARROW_FACE16_NW, or 36, 45 or 46, a
					// wider set than the element-list check uses. Any other value of 80 or more
					// keeps its type and gets no flag.
					if (defender.elementType >= 80) {
						switch (defender.elementType) {
						case 80:
							defender.elementType = 70;
							if (castleLayout.map[defender.xPos, defender.yPos] == 0 ||
								(castleLayout.map[defender.xPos, defender.yPos] >= 1 && 
								castleLayout.map[defender.xPos, defender.yPos] <= ARROW_FACE16_NW ||
								castleLayout.map[defender.xPos, defender.yPos] == 36 ||
								castleLayout.map[defender.xPos, defender.yPos] == 45 ||
								castleLayout.map[defender.xPos, defender.yPos] == 46)
							)
								defender.aggressiveDefender = true;
							else
								defender.aggressiveDefender = false;
							break;
						case 81:
							defender.elementType = 71;
							if (castleLayout.map[defender.xPos, defender.yPos] == 0 ||
								(castleLayout.map[defender.xPos, defender.yPos] >= 1 && 
								castleLayout.map[defender.xPos, defender.yPos] <= ARROW_FACE16_NW ||
								castleLayout.map[defender.xPos, defender.yPos] == 36 ||
								castleLayout.map[defender.xPos, defender.yPos] == 45 ||
								castleLayout.map[defender.xPos, defender.yPos] == 46)
							)
								defender.aggressiveDefender = true;
							else
								defender.aggressiveDefender = false;
							break;
						case 82:
							defender.elementType = 73;
							if (castleLayout.map[defender.xPos, defender.yPos] == 0 ||
								(castleLayout.map[defender.xPos, defender.yPos] >= 1 && 
								castleLayout.map[defender.xPos, defender.yPos] <= ARROW_FACE16_NW ||
								castleLayout.map[defender.xPos, defender.yPos] == 36 ||
								castleLayout.map[defender.xPos, defender.yPos] == 45 ||
								castleLayout.map[defender.xPos, defender.yPos] == 46)
							)
								defender.aggressiveDefender = true;
							else
								defender.aggressiveDefender = false;
							break;
						}
					}
					else if (defender.elementType == 77) {
						defender.aggressiveDefender = true;
					}
					
					
					if (defender.xPos < defender.yPos) {
						if ((117 - defender.xPos) < defender.yPos) {
							defender.targetFacing = 4;
							defender.facing = 4;
						}
						else {
							defender.targetFacing = 6;
							defender.facing = 6;
						}
					}
					else {
						if ((117 - defender.xPos) < defender.yPos) {
							defender.targetFacing = 2;
							defender.facing = 2;
						}
						else {
							defender.targetFacing = 0;
							defender.facing = 0;
						}
					}

					
	                defenderList.Add(defender);	
				}
			}
		}
	
		// The first 13924 bytes (118 times 118) are the troop grid. Any bytes after that form a
		// trailer: 4 bytes (x, y, target x, target y) for each tile of type 94, 102 or 103, then 3
		// bytes (x, y, seconds) for each tile of type 100 to 107, in grid order. For example, one
		// 94 and one 100 put the catapult record at bytes 13924 to 13927 and the captain record at
		// 13928 to 13930.
		if (compressedAttackerMap != null) {
			byte[] attackerMap = CastlesCommon.decompressCastleData(compressedAttackerMap);
			
			List<tempCaptainDetails> captainsInfo = new List<tempCaptainDetails>();
			
			int dataIdx = 13924;
			if (attackerMap.Length > dataIdx) {
				int numCatapultTargs = 0;
				int numCaptains = 0;
				
				for (int i = 0; i < 13924; i++) {
					if (attackerMap[i] > 0) {
						switch(attackerMap[i]) {
						case 94:
							numCatapultTargs++;
							break;
						case 100:
						case 101:
						case 104:
						case 105:
						case 106:
						case 107:
							numCaptains++;
							break;
						case 102:
						case 103:
							numCaptains++;
							numCatapultTargs++;
							break;
						}
					}
				}

				for (int i = 0; i < numCatapultTargs; i++) {
					tempCatapultData catTarg = new tempCatapultData();
					catTarg.xPos = attackerMap[dataIdx++];
					catTarg.yPos = attackerMap[dataIdx++];
					catTarg.xTarg = attackerMap[dataIdx++];
					catTarg.yTarg = attackerMap[dataIdx++];
					cataTargData.Add(catTarg);
				}

				for (int i = 0; i < numCaptains; i++) {
					tempCaptainDetails cap = new tempCaptainDetails();
					
					cap.xPos = attackerMap[dataIdx++];
					cap.yPos = attackerMap[dataIdx++];
					cap.seconds = attackerMap[dataIdx++];

					captainsInfo.Add(cap);
					
				}
			}		
			
			
			// This loop expects attackerMap to hold at least the full 13924-byte grid, whether or
			// not a trailer follows.
			for (int idx = 0; idx < 13924; idx++) {
				if (attackerMap[idx] > 0) {
	                BattleTroop attacker = new BattleTroop();
	                attacker.defender = false;
	                attacker.completionTime = keep.completionTime;
					
					attacker.elementID = id++;
					
					attacker.elementType = attackerMap[idx];
					attacker.damage = 0;
					
					attacker.xPos = (byte)(idx % 118);
					attacker.yPos = (byte)(idx / 118);
					
					// A captain takes the seconds of the first trailer record at its own tile,
					// times 30 ticks. For example, 4 seconds gives 120 ticks, which matches the
					// 0.033-second tick interval. With no matching record, the timer keeps its
					// default.
					if (attacker.elementType >= 100 && attacker.elementType <= 109) {
						
						if (soundTracking) captainDelaySounds.Enqueue(TickValue);
						
						foreach (tempCaptainDetails capDetails in captainsInfo) {
							if (capDetails.xPos == attacker.xPos && capDetails.yPos == attacker.yPos) {
								attacker.captainsTimerTicks = (int)capDetails.seconds * 30;
								break;
							}
						}
					}
					
					// A catapult aims at the first cataTargData entry for its tile, or at (-1,-1)
					// if there is none. Its facing is snapped to the target at once. Its first
					// moveTime is a random draw below Castle_Catapult_Frequency times the
					// fire-rate factor for the attacker's catapult level.
					if (attacker.elementType == 94) {
						attacker.otherX = -1;
						attacker.otherY = -1;
						foreach (tempCatapultData catData in cataTargData) {
							if (catData.xPos == attacker.xPos && catData.yPos == attacker.yPos) {
								attacker.otherX = catData.xTarg;
								attacker.otherY = catData.yTarg;
								break;
							}
						}
						
						setFacing(attacker, attacker.otherX, attacker.otherY);
						attacker.facing = attacker.targetFacing;
						attacker.facingClock = 0;
						
						int tempMin;
						
						tempMin = (int)(worldData.Castle_Catapult_Frequency * ResearchData.catapultFireRate[attackerResearchData.catapult]);

                        attacker.moveTime = combatRand.Next(tempMin);
					}
					else {
						// Attackers use the same triangles as defenders with each facing turned by
						// 4. For example, (10,100) gives 2 and (100,10) gives 4.
						if (attacker.xPos < attacker.yPos) {
							if ((117 - attacker.xPos) < attacker.yPos) {
								attacker.targetFacing = 0;
								attacker.facing = 0;
							}
							else {
								attacker.targetFacing = 2;
								attacker.facing = 2;
							}
						}
						else {
							if ((117 - attacker.xPos) < attacker.yPos) {
								attacker.targetFacing = 6;
								attacker.facing = 6;
							}
							else {
								attacker.targetFacing = 4;
								attacker.facing = 4;
							}
						}
					}

					
	                attackerList.Add(attacker);
				}
			}
		}

		
		// setAsBanditCamp must be called before startBattle for this to apply. It sets
		// aggressiveDefending, a separate field from aggressiveDefender, on every defender except
		// type 72. A single defender is neither flagged nor sorted.
		if (defenderList.Count > 1) {
			if (banditCamp) {
				foreach (BattleTroop defender in defenderList) {
					if (defender.elementType != 72) {
						defender.aggressiveDefending = true;
					}
				}
			}
            defenderList.Sort(defenderComparerComparer);
        }


		// Types 91 and 100 to 107 walk with offset 0. Type 90 gets 0 to 15 and all other types get
		// 0 to 2. These draws, and the catapult timers, happen before combatRand is reseeded
		// below.
		if (attackerList.Count > 1) {		//set animation offset
			foreach (BattleTroop attacker in attackerList) {
				switch (attacker.elementType) {
				case 91:
				case 100:
				case 101:
				case 102:
				case 103:
				case 104:
				case 105:
				case 106:
				case 107:
					attacker.walkAnimOffset = 0;
					break;
				case 90:
					attacker.walkAnimOffset = combatRand.Next(16);
					break;
				default:
					attacker.walkAnimOffset = combatRand.Next(3);
					break;
				}
			}
		}
		
		// Each of the four corners gets an arrow clock, or -1 when getRealTurretHeight reports no
		// tower for the keep level.
		for (int i = 0; i < 4; i++) {
			int height = getRealTurretHeight(i, keepType - 1);
			
			
			if (height <= 0) {		//no tower on this corner of the castle
				turretClocks[i] = -1;
			}
			else {
				turretClocks[i] = getTurretArrowFrequency();
			}
		}
				
		// A research level of 3 gives tunnelLeft 15, or 30 when CARDTYPE_EXPERT_TUNNELLING is set.
		if (tunnelBuilding != null) {
			tunnelLeft = 5 * Math.Max(defenderResearch.tunnel, 1);		//make sure in case someone has a research of zero we can't go below 5
			
			if (CARDTYPE_EXPERT_TUNNELLING) {
				tunnelLeft *= 2;
			}
			
			tunnelMode = 1;
			
			tunnelCount = 30;
			
			tunnelBuilding.visible = false;
		}
		
		// From here on, the random draws depend only on the two troop counts. For example, 12
		// defenders and 30 attackers give seed 360, and the seed is 0 when either side is empty.
		// One draw is thrown away before the timers are set.
		combatRand.Seed(defenderList.Count * attackerList.Count);
		combatRand.Next(100);
		
		
		// Each list is sorted before drawing, so the timers follow comparer order rather than
		// insertion order. Ballistas get 0 to 99, bombards 135 to 269, and turrets 0 to
		// DEFAULT_TROOP_MOVE_SPEED minus 1.
		if (ballistaList.Count > 0) {		//give the ballistas a timer
			ballistaList.Sort(buildingComparerComparer);
			foreach (BattleBuilding ballista in ballistaList) {
				ballista.turretClock = combatRand.Next(100);
			}
		}
		if (bombardList.Count > 0) {		//give the bombards a timer
			bombardList.Sort(buildingComparerComparer);
			foreach (BattleBuilding bom in bombardList) {
				bom.turretClock = combatRand.Next(135) + 135;
			}
		}
		if (turretList.Count > 0) {			//give corner turrets a timer
			turretList.Sort(buildingComparerComparer);
			foreach (BattleBuilding turr in turretList) {
				turr.turretClock = combatRand.Next(DEFAULT_TROOP_MOVE_SPEED);
			}
		}
		
		
		
		battlePaused = false;
        battleEnded = false;
        battleAttackerVictory = false;
		
		battleTreasureCastlePieceHit = -1;

        // The layout is rebuilt now that the defender-map troops and all attackers are in the
        // lists.
        CastlesCommon.buildCastleLayoutCombat(getElementListCached(true), ref castleLayout);
		
		// Captain types except 100 join captainsList. A type-100 captain holds back every
		// non-catapult attacker, itself included, whose squared distance from it is under 25. For
		// example, an offset of (3,3) gives 18 and is held, while (4,3) gives 25 and is not. Types
		// 102 and 103 add 90 and 150 ticks to their own timer.
		foreach (BattleTroop attacker in attackerList) {
			if (attacker.elementType >= 100 && attacker.elementType <= 109) {
				
				if (attacker.elementType != 100) {
					captainsList.Add(attacker);
				}
				
				switch (attacker.elementType) {
				case 100:
					
					if (soundTracking) captainDelaySounds.Enqueue(TickValue);
					
					int rad = 25;
					
					foreach (BattleTroop chk in attackerList) {
						
						if (chk.elementType == 94) continue;
						
						if ((chk.xPos - attacker.xPos) * (chk.xPos - attacker.xPos) + (chk.yPos - attacker.yPos) * (chk.yPos - attacker.yPos) < rad) {
							chk.moveTimeDelay = attacker.captainsTimerTicks;
						}
					}

					break;
				case 101:
					break;
				case 102:
					attacker.moveTimeDelay = attacker.captainsTimerTicks + 90;
					break;
				case 103:
					attacker.moveTimeDelay = attacker.captainsTimerTicks + 150;
					break;
				case 104:
					break;
				case 105:
					break;
				case 106:
					break;
				case 107:
					break;
				}

				
			}
		}



		// The scout report clock counts down from ARROW_FACE16_NW times ScoutReportClockBase, and
		// reportClockMax keeps that starting value.
		reportClock = ARROW_FACE16_NW * worldData.ScoutReportClockBase;
		reportClockMax = reportClock;
		
		// The first positive value among pillageInfo, ransackCount and raidCount sets the mode.
		// The clock is that count times its base. Only pillage is scaled by vault research: for
		// example, 10 times a base of 30 gives 300, and a factor of 1.5 makes it 450. With none
		// positive, pillageClockMax is -1.
		if (pillageInfo > 0) {
			pillageBattle = true;
			pillagePercent = pillageInfo;
			
			pillageClock = pillagePercent * worldData.PillageClockBase;
			if (defenderResearchData.vaults > 0) {
				double extra = ResearchData.vaultResearch[defenderResearchData.vaults];
				pillageClock = (int)(pillageClock * extra);
			}	
			pillageClockMax = pillageClock;
			
			pillageBattleMode = 0;
		}
		else if (ransackCount > 0) {
			pillageBattle = true;
			pillagePercent = ransackCount;
			
			pillageClock = pillagePercent * worldData.RansackClockBase;
			pillageClockMax = pillageClock;
			
			pillageBattleMode = 0;
			ransackMode = true;
		}
		else if (raidCount > 0) {
			pillageBattle = true;
			pillagePercent = raidCount;
			
			pillageClock = pillagePercent * worldData.RaidClockBase;
			pillageClockMax = pillageClock;
			
			pillageBattleMode = 0;
			raidMode = true;
		}
		else {
			pillageBattle = false;
			pillagePercent = 0;
			pillageClockMax = -1;
		}
		
		
		stopAllFighting = false;
		
		// Sally-forth IDs begin 10000 above the next free ID, which keeps them apart from the IDs
		// handed out above.
		sallyForthElemID = id + (10000);
		baseSallyForthElemID = sallyForthElemID;
		
		
		initSallyForth();
		
		initSurpriseAttack();
		
		initLastStand();
		
		// Land type 9 asks for the extra route-map setup unless ignoreForestSetup is set.
		if (landType == 9 && !ignoreForestSetup)
			initRouteMaps(true);
		else
			initRouteMaps(false);

		buildObstacleMap();

		
		// Attackers are collected first and removed afterwards, because removing from attackerList
		// inside a foreach over it would make the List enumerator throw. Each one is also taken
		// out of captainsList and off its layout tile.
		List<BattleTroop> remAttackers = new List<BattleTroop>();
		foreach (BattleTroop attack in attackerList) {
			if (obstacleMap_Defender[attack.xPos][attack.yPos] == 1) {
				remAttackers.Add(attack);
			}
		}
		
		foreach (BattleTroop remAttack in remAttackers) {
			attackerListRemove(remAttack);
			captainsList.Remove(remAttack);
			
			castleLayout.removeTroop(remAttack.xPos, remAttack.yPos, remAttack.elementID);
		}
		// The attacker route map is built only after the blocked attackers have been removed.
		buildAttackerRouteMap(true);
		
		
		newElementsCreated = false;
		
		return castleLayout;
	}
	
	
	
	/// <summary>
	/// These flags are read during setup and play, so they need to be set before startBattle.
	/// banditCamp is read inside startBattle itself.
	/// </summary>
	public void setAsWolfCamp() {
		wolfCamp = true;
	}
	
	public void setAsBanditCamp() {
		banditCamp = true;
	}
	
	public void setAsAICastle() {
		aiCastle = true;
	}
	
	
	
	/// <summary>
	/// Only the world data reference is dropped. The element lists and results stay in place, so
	/// the accessors below keep returning the final battle state until the next startBattle.
	/// </summary>
	public void endBattle() {
		
		worldData = null;
	}
	

	
    public bool hasBattleFinished() {
        return battleEnded;
    }
	
	 public bool hasAttackerWon() {
        return battleAttackerVictory;
    }
	
	
	
	/// <summary>
	/// The shared combinedElementList is refilled with buildings, then defenders, then attackers,
	/// and an array copy is returned. Off-map attackers are not included.
	/// </summary>
	public CastleElement[] getElementArray() {

		combinedElementList.Clear();
		
        foreach (BattleBuilding building in buildingsList) {
            combinedElementList.Add(building);
        }

        foreach (BattleTroop defender in defenderList) {
            combinedElementList.Add(defender);
        }
		
        foreach (BattleTroop attacker in attackerList) {
            combinedElementList.Add(attacker);
        }
		
		return combinedElementList.ToArray();
    }
	
	/// <summary>
	/// Returns the shared list itself, which the next call to this method or to getElementArray
	/// clears and refills.
	/// </summary>
	public List<CastleElement> getElementList() {
		
		combinedElementList.Clear();
		
        foreach (BattleBuilding building in buildingsList) {
            combinedElementList.Add(building);
        }

        foreach (BattleTroop defender in defenderList) {
            combinedElementList.Add(defender);
        }
		
        foreach (BattleTroop attacker in attackerList) {
            combinedElementList.Add(attacker);
        }
		return combinedElementList;
    }
	
	/// <summary>
	/// Uses its own list, separate from combinedElementList. Without force, it rebuilds only when
	/// combinedElementList's count differs from the sum of the three list counts; otherwise it
	/// returns the previous contents unchanged. startBattle always passes true.
	/// </summary>
	public List<CastleElement> getElementListCached(bool force) {
		
		if (!force && combinedElementList.Count != (buildingsList.Count + defenderList.Count + attackerList.Count))
			force = true;
		
		if (force) {
			combinedElementListCached.Clear();
			
			foreach (BattleBuilding building in buildingsList) {
				combinedElementListCached.Add(building);
			}

			foreach (BattleTroop defender in defenderList) {
				combinedElementListCached.Add(defender);
			}
			
			foreach (BattleTroop attacker in attackerList) {
				combinedElementListCached.Add(attacker);
			}
		}
		return combinedElementListCached;
    }
	
	/// <summary>
	/// Every ID listed in castleElementsDestroyedNOT is removed from castleElementsDestroyed, so
	/// elementsDestroyed leaves those out once this has run.
	/// </summary>
	public void filterDestroyedElements() {
		
		foreach (long elemID in castleElementsDestroyedNOT) {
			castleElementsDestroyed.Remove(elemID);
		}
	}
	
	public long[] elementsDestroyed() {
		return castleElementsDestroyed.ToArray();
	}
	
	public int numOfCastleInfrastructureTilesDestroyed() {
		return numCastleInfrastructureDestroyed;
	}
	
	/// <summary>
	/// The three map getters index [x][y] directly, without a bounds check.
	/// </summary>
	public int getAttackerRouteMap(int x, int y) {
		return attackerRouteMap[x][y];
	}
	
	public bool getPillageLeaveTargetMap(int x, int y) {
		return pillageLeaveTargetMap[x][y];
	}
	
	public int getObstacleMap(int x, int y) {
		return obstacleMap_Defender[x][y];
	}	
	
	/// <summary>
	/// The four counts are always written out. The return value is false when their total is zero
	/// or less.
	/// </summary>
	public bool getKilledReinforcements(ref int killedPeasants, ref int killedArchers, ref int killedPikemen, ref int killedSwordsmen) {
		killedPeasants = numReinforcementPeasantsKilled;
		killedArchers = numReinforcementArchersKilled;
		killedPikemen = numReinforcementPikemenKilled;
		killedSwordsmen = numReinforcementSwordsmenKilled;
		
		if ((killedPikemen + killedArchers + killedPeasants + killedSwordsmen) <= 0)
			return false;
		
		return true;
	}
	
	public void getAchievementStats(ref int numBallistaFired, ref int numOilPoured, ref int numTrapsOpened) {
		numBallistaFired = totalBallistaBoltsFired;
		numOilPoured = totalOilPoured;
		numTrapsOpened = totalTrapsOpened;
	}
	
	/// <summary>
	/// A new list of on-map attackers followed by off-map attackers, so changing it does not alter
	/// the battle's lists.
	/// </summary>
	public List<CastleElement> getAttackerList() {

		List<CastleElement> combinedList = new List<CastleElement>();
		
		foreach (BattleTroop attacker in attackerList) {
			combinedList.Add(attacker);
		}
		
		foreach (BattleTroop attacker2 in attackersOffMapList) {
			combinedList.Add(attacker2);
		}
		return combinedList;
	}
		
	public List<CastleElement> getDamagedBuildingList() {
		
		List<CastleElement> combinedList = new List<CastleElement>();
		
		foreach (BattleBuilding building in buildingsList) {
			if (building.damage > 0)
				combinedList.Add(building);
		}
		return combinedList;
	}
	
	/// <summary>
	/// These return the live lists, not copies.
	/// </summary>
	public List<BattleArrow> getArrows() {
		return arrowList;
	}
	
	public List<RockMissile> getRocks() {
		return rocksList;
	}
	
	/// <summary>
	/// Counts both on-map and off-map attackers. Types not listed, including captain-range types
	/// 108 and 109, are not counted. Defenders flagged tunnellor are skipped, and types 71 and 77
	/// are both counted as swordsmen.
	/// </summary>
	public BattleTroopNumbers getBattleTroopNumbers() {
		BattleTroopNumbers result = new BattleTroopNumbers();
		
		foreach (BattleTroop attacker in attackerList) {
			switch (attacker.elementType) {
			case 90:
				result.numAttackingPeasants++;
				break;
			case 92:
				result.numAttackingArchers++;
				break;
			case 93:
				result.numAttackingPikemen++;
				break;
			case 91:
				result.numAttackingSwordsmen++;
				break;
			case 94:
				result.numAttackingCatapults++;
				break;
			case 100:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
				result.numAttackingCaptains++;
				break;
			}
		}
		
		foreach (BattleTroop attacker in attackersOffMapList) {
			switch (attacker.elementType) {
			case 90:
				result.numAttackingPeasants++;
				break;
			case 92:
				result.numAttackingArchers++;
				break;
			case 93:
				result.numAttackingPikemen++;
				break;
			case 91:
				result.numAttackingSwordsmen++;
				break;
			case 94:
				result.numAttackingCatapults++;
				break;
			case 100:
			case 101:
			case 102:
			case 103:
			case 104:
			case 105:
			case 106:
			case 107:
				result.numAttackingCaptains++;
				break;
			}
		}
		
		foreach (BattleTroop defender in defenderList) {
			if (!defender.tunnellor) {
				switch (defender.elementType) {
				case 70:
					result.numDefendingPeasants++;
					break;
				case 72:
					result.numDefendingArchers++;
					break;
				case 73:
					result.numDefendingPikemen++;
					break;
				case 71:
				case 77:
					result.numDefendingSwordsmen++;
					break;
				case 85:
					result.numDefendingCaptains++;
					break;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Counts carrying troops on and off the map, capped at pillagePercent. For example, 14
	/// carriers against pillagePercent 10 return 10.
	/// </summary>
	public int pillagePercentSuccessfullyTaken() {
		int num = 0;
		
		foreach (BattleTroop attacker in attackerList) {
			if (attacker.pillageCarry)
				num++;
		}
		
		foreach (BattleTroop attacker in attackersOffMapList) {
			if (attacker.pillageCarry)
				num++;
		}

		if (num > pillagePercent)
			num = pillagePercent;
		
		return num;
	}
	
	public bool Paused {
		get {
			return battlePaused;
		}
	}
	
    /// <summary>
    /// The timer is decremented by the frame time on every call, even while paused. A step runs
    /// only when the timer reaches zero or below and the battle is not paused. The timer is then
    /// reset to 0.033 without carrying the overshoot, so at most one step runs per call. The result
    /// is whatever moveTroops returns, or false when no step ran.
    /// </summary>
    public bool tick() {
		bool changed = false;
		
        updateTimer -= Time.deltaTime;
        if (!battlePaused && updateTimer <= 0) {
            updateTimer = 0.033f;
            TickValue++;
            updateFire();
            changed = moveTroops();
			
			pillageTimeSinceLastMove++;
        }
		return changed;
    }

	public void pause(bool paused) {
		this.battlePaused = paused;
	}

	public bool isBattlePaused() {
		return battlePaused;
	}


}
}
