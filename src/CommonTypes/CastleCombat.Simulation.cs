/*
 * Runs one tick of a castle battle at a time: moveTroops updates the bounds, feeds in defender
 * reinforcements, rebuilds the defender hunt maps on timers, fires towers, ballistae and bombards,
 * moves arrows and rocks, moves every defender and then every attacker, plays out deaths and
 * checks for the end. Movement rests on route maps, which are grids of distances that
 * spreadRouteMap spreads out from goal cells, and troops step down them one cell at a time. When a
 * building falls, the layout, the obstacle maps and the attacker route map are rebuilt in that
 * order, since each one reads the one before. initRouteMaps must run before any map is built,
 * because it allocates the rows. All randomness comes from combatRand, so the order and number of
 * its draws decide the outcome.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CommonTypes
{
	/// <summary>
	/// Route maps, the per-tick troop, missile and fire updates, and the nested helper types.
	/// </summary>
	public partial class CastleCombat
	{
		/// <summary>
		/// Receives the landing cell of each catapult rock (not bombard shots), after that rock's
		/// building damage has been applied.
		/// </summary>
		public delegate void RockChipCallback(int xPos, int yPos);

		/// <summary>
		/// A volley aim for a captain: runCaptainPower uses the entry whose xPos/yPos match the
		/// captain's cell and scatters its shots round xTarg/yTarg.
		/// </summary>
		public class tempCatapultData
		{
			public int xPos;
			public int yPos;
			public int xTarg;
			public int yTarg;
		}

		public class tempCaptainDetails
		{
			public int xPos;
			public int yPos;
			public int seconds;
		}

		/// <summary>
		/// A catapult or bombard shot: it flies from start to target in flightTime (seconds of
		/// MISSILE_TRAVEL_SPEED per tick), with xPos/yPos/height giving its place in flight.
		/// </summary>
		public class RockMissile
		{
			public int ID;
			public int startX;
			public int startY;
			public int targetX;
			public int targetY;
			public float xPos;
			public float yPos;
			public float height;
			/// <summary>
			/// Seconds in the air so far; updateRocks adds MISSILE_TRAVEL_SPEED each tick and lands
			/// the rock once this reaches flightTime.
			/// </summary>
			public double time;
			public double flightTime;
			/// <summary>
			/// Launch speed and angle in radians, set by fireRock so that the arc spans the
			/// straight distance from start to target.
			/// </summary>
			public double velocity;
			public double angle;
			/// <summary>
			/// Bombard shots hurt only the troop on the target cell, while catapult rocks also
			/// damage the buildings on and around it.
			/// </summary>
			public bool bombard;
		}

		/// <summary>
		/// A candidate for findBombardBuildingTarget, with its squared distance from the bombard
		/// kept for sorting.
		/// </summary>
		public class BombardTarget
		{
			public BattleTroop troop;
			public int distSquared;
		}

		/// <summary>
		/// Orders troops by grid position, so the order does not depend on how the maps were read.
		/// </summary>
		public class DefenderComparer : IComparer<BattleTroop>
		{
			public int Compare(BattleTroop a, BattleTroop b)
			{
				// Rows come first, then columns, then elementID, so no two distinct troops compare
				// equal and a sort always gives one order.
				int result = a.yPos.CompareTo(b.yPos);
				if (result == 0)
				{
					result = a.xPos.CompareTo(b.xPos);
				}
				return (result != 0) ? result : a.elementID.CompareTo(b.elementID);
			}
		}

		public class BuildingComparer : IComparer<BattleBuilding>
		{
			public int Compare(BattleBuilding a, BattleBuilding b)
			{
				// Same ordering as DefenderComparer: rows, then columns, then elementID.
				int result = a.yPos.CompareTo(b.yPos);
				if (result == 0)
				{
					result = a.xPos.CompareTo(b.xPos);
				}
				return (result != 0) ? result : a.elementID.CompareTo(b.elementID);
			}
		}

		/// <summary>
		/// A small linear congruential generator, so both ends of a battle draw the same numbers
		/// from the same seed.
		/// </summary>
		public class CombatRand
		{
			/// <summary>
			/// Arithmetic wraps modulo 2^32 in the default unchecked context, so seeding with the
			/// same int always gives the same sequence.
			/// </summary>
			private uint state;

			public CombatRand(int seed)
			{
				Seed(seed);
			}

			public void Seed(int seed)
			{
				state = (uint)seed;
			}

			public int Next(int max)
			{
				// The state advances before the max check, so a call with max of zero or less
				// still uses up a draw and shifts every draw after it.
				state = (state * 1103515245) + 12345;
				if (max <= 0)
				{
					return 0;
				}
				// Takes bits 16 to 30, a value from 0 to 32767, then reduces it modulo max; for
				// example, Next(5) gives 0 to 4.
				return (int)((state >> 16) & 0x7fff) % max;
			}
		}

		/// <summary>
		/// Eight directions clockwise from north, matching the troop facings.
		/// </summary>
		private static int[] dirc8X = { 0, 1, 1, 1, 0, -1, -1, -1 };
		/// <summary>
		/// Even indices are the four straight steps and odd ones the diagonals. For a diagonal d,
		/// (d-1)&amp;7 and (d+1)&amp;7 are the straight steps on either side; for example, d=1 lies
		/// between 0 (north) and 2 (east).
		/// </summary>
		private static int[] dirc8Y = { -1, -1, 0, 1, 1, 1, 0, -1 };

		/// <summary>
		/// Marks the cells from which pillaging attackers leave the field; its rows are allocated
		/// in initRouteMaps.
		/// </summary>
		bool[][] pillageLeaveTargetMap = new bool[CastlesCommon.GRIDSIZE][];

		/// <summary>
		/// The extra route cost of breaking through a wooden, stone or moat cell, added to the step
		/// cost in spreadRouteMap.
		/// </summary>
		private const int OBSTACLE_COST_WOODEN = 30;
		private const int OBSTACLE_COST_STONE = 80;
		private const int OBSTACLE_COST_MOAT = 20;
		/// <summary>
		/// The number of ticks a dead troop stays on the field before updateDying takes it out of
		/// the lists.
		/// </summary>
		private const int DYING_TICKS = 30;
		/// <summary>
		/// The comparison is strict, so only troops less than five cells from the captain get a
		/// rally or battle cry.
		/// </summary>
		private const int CAPTAIN_POWER_RADIUS_SQUARED = 25;

		private bool defenderCardInPlay(string cardName)
		{
			// getCardTypeFromString gives -1 for an unknown name and getCardType turns that into
			// 0, so an unknown card never matches. A known card is compared by its type, so any
			// grade of it in the ten slots counts.
			int card = CardTypes.getCardType(CardTypes.getCardTypeFromString(cardName));
			CastleResearchData d = defenderResearchData;
			return (card > 0) && (d.cardInPlay1 == card || d.cardInPlay2 == card || d.cardInPlay3 == card || d.cardInPlay4 == card || d.cardInPlay5 == card
				|| d.cardInPlay6 == card || d.cardInPlay7 == card || d.cardInPlay8 == card || d.cardInPlay9 == card || d.cardInPlay10 == card);
		}

		/// <summary>
		/// Each of these looks the card up again on every read.
		/// </summary>
		public bool CARDTYPE_CALL_TO_ARMS { get { return defenderCardInPlay("CARDTYPE_CALL_TO_ARMS"); } }
		public bool CARDTYPE_EXPERT_TUNNELLING { get { return defenderCardInPlay("CARDTYPE_EXPERT_TUNNELLING"); } }
		public bool CARDTYPE_KNIGHTS_CHARGE { get { return defenderCardInPlay("CARDTYPE_KNIGHTS_CHARGE"); } }
		public bool CARDTYPE_EXPERT_BALLISTAE { get { return defenderCardInPlay("CARDTYPE_EXPERT_BALLISTAE"); } }

		/// <summary>
		/// One of the 16 arrow facings (ARROW_FACE16_E = 0, turning clockwise on the grid).
		/// </summary>
		public int get_16_facing(int x1, int y1, int x2, int y2)
		{
			if (x1 == x2 && y1 == y2)
			{
				return ARROW_FACE16_E;
			}
			// Math.Atan2 gives -180 to 180 degrees and each facing spans 22.5, and adding 16
			// before the modulo folds negative results back in. For example, dx 0, dy -1 gives -90
			// and facing 12, while dx 1, dy 1 gives 45 and facing 2. Math.Round rounds halves to
			// even, so exactly 11.25 degrees gives 0.
			double angle = Math.Atan2(y2 - y1, x2 - x1) * RAD2DEG;
			int facing = (int)Math.Round(angle / 22.5);
			return (facing + 16) % 16;
		}

		private void setFacing(BattleBuilding building, int newX, int newY)
		{
			// Buildings reuse the troop facing rule through a throwaway troop on the same cell,
			// and only its targetFacing is kept.
			BattleTroop temp = new BattleTroop();
			temp.xPos = building.xPos;
			temp.yPos = building.yPos;
			setFacing(temp, newX, newY);
			building.facing = temp.targetFacing;
		}

		// ==============================================
		// route maps
		// ==============================================

		/// <summary>
		/// Allocates the maps and marks the edge cells of the playable diamond that pillaging
		/// troops leave by; on forest land the wooded north rows (y below 33) are no way out.
		/// </summary>
		private void initRouteMaps(bool forest)
		{
			// Every row must be allocated here before any map is built or read.
			for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
			{
				attackerRouteMap[x] = new short[CastlesCommon.GRIDSIZE];
				defenderRouteMap[x] = new short[CastlesCommon.GRIDSIZE];
				ADRouteMap[x] = new short[CastlesCommon.GRIDSIZE];
				knightRouteMap[x] = new short[CastlesCommon.GRIDSIZE];
				obstacleMap[x] = new short[CastlesCommon.GRIDSIZE];
				obstacleMap_Defender[x] = new short[CastlesCommon.GRIDSIZE];
				pillageLeaveTargetMap[x] = new bool[CastlesCommon.GRIDSIZE];
			}
			for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
			{
				for (int y = 0; y < CastlesCommon.GRIDSIZE; y++)
				{
					// Off-map cells never become exits, and on forest maps no row with y below 33
					// does either.
					if (!onMap(x, y) || (forest && y < 33))
					{
						continue;
					}
					// Only the four straight neighbours (d = 0, 2, 4, 6) are tested, so a cell is
					// an exit when one of them is off the map.
					for (int d = 0; d < 8; d += 2)
					{
						if (!onMap(x + dirc8X[d], y + dirc8Y[d]))
						{
							pillageLeaveTargetMap[x][y] = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Inside the isometric area that the battle is drawn on (the test isEnclosed uses).
		/// </summary>
		private static bool onMap(int x, int y)
		{
			// Projects the cell to an isometric point and keeps it only if that point falls inside
			// a 1904 by 952 area. For example, (58,58) gives xx 934 and yy 474 and is on the map,
			// while (0,0) gives xx -922 and is off it.
			int xx = (x * 16) + (y * 16) - 922;
			int yy = (y * 8) - (x * 8) + 474;
			return x >= 0 && y >= 0 && x < CastlesCommon.GRIDSIZE && y < CastlesCommon.GRIDSIZE && xx >= 0 && yy >= 0 && xx < 1904 && yy < 952;
		}

		/// <summary>
		/// obstacleMap: what an attacker meets (free, blocked, wood, stone or moat to break
		/// through); obstacleMap_Defender: 0 where a defender may walk, 1 elsewhere.
		/// </summary>
		private void buildObstacleMap()
		{
			for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
			{
				for (int y = 0; y < CastlesCommon.GRIDSIZE; y++)
				{
					// Off-map cells stay blocked for both sides.
					short attackerValue = OBSTACLE_BLOCKED;
					short defenderValue = OBSTACLE_BLOCKED;
					if (onMap(x, y))
					{
						int type = castleLayout.map[x, y];
						attackerValue = (short)getObstacleType(type, x, y);
						// Defenders may walk on free cells and gatehouses; walls, moats and any
						// other cell attackers must break through stay closed to them.
						defenderValue = (short)((attackerValue == OBSTACLE_NONE || CastlesCommon.isGatehouse(type)) ? OBSTACLE_NONE : OBSTACLE_BLOCKED);
					}
					obstacleMap[x][y] = attackerValue;
					obstacleMap_Defender[x][y] = defenderValue;
				}
			}
		}

		private static int getObstacleType(int type, int x, int y)
		{
			// The checks run in this order: empty, keep, wooden towers, the listed pieces, then
			// rocks; any other nonzero type counts as stone.
			if (type == 0)
			{
				return OBSTACLE_NONE;
			}
			if (type >= CastlesCommon.CASTLE_PIECE_KEEP1 && type <= CastlesCommon.CASTLE_PIECE_KEEP10)
			{
				// Only the keep's gate cells are open; the rest of the keep blocks outright and
				// cannot be broken through.
				return isKeepGate(x, y) ? OBSTACLE_NONE : OBSTACLE_BLOCKED;
			}
			if (type >= CastlesCommon.CASTLE_PIECE_WOOD_TOWER1 && type <= CastlesCommon.CASTLE_PIECE_WOOD_TOWER10)
			{
				return OBSTACLE_WOODEN;
			}
			switch (type)
			{
				case CastlesCommon.CASTLE_PIECE_PIT:
				case CastlesCommon.CASTLE_PIECE_CHEST:
				case CastlesCommon.CASTLE_PIECE_STATUE:
				case CastlesCommon.CASTLE_PIECE_TUNNEL:
					return OBSTACLE_NONE;
				case CastlesCommon.CASTLE_PIECE_MOAT:
					return OBSTACLE_MOAT;
				case CastlesCommon.CASTLE_PIECE_WOOD_WALL:
				case CastlesCommon.CASTLE_PIECE_WOOD_WALL_BLOCK:
				case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
				case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
				case CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER:
					return OBSTACLE_WOODEN;
			}
			if (type >= CastlesCommon.CASTLE_PIECE_ROCK_SMALL_1 && type <= CastlesCommon.CASTLE_PIECE_ROCK_END)
			{
				return OBSTACLE_BLOCKED;
			}
			return OBSTACLE_STONE;
		}

		/// <summary>
		/// The open cells of the keep square, which are also the attackers' goal.
		/// </summary>
		private static bool isKeepGate(int x, int y)
		{
			// Six cells: x 56 to 59 on row 58, and x 58 to 59 on row 59.
			return (y == 58 && x >= 56 && x <= 59) || (y == 59 && x >= 58 && x <= 59);
		}

		/// <summary>
		/// Distances for attackers: to the keep gate (toCentre) or, for pillagers leaving, to the
		/// map edge. Walls, gates and moats on the way cost extra, so troops take the cheaper
		/// breach; -1 marks cells with no way through.
		/// </summary>
		private void buildAttackerRouteMap(bool toCentre)
		{
			for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
			{
				for (int y = 0; y < CastlesCommon.GRIDSIZE; y++)
				{
					// Goal cells start at 0 and every other cell at -1 (unreached), which is what
					// spreadRouteMap expects.
					bool goal = toCentre ? isKeepGate(x, y) : pillageLeaveTargetMap[x][y];
					attackerRouteMap[x][y] = (short)(goal ? 0 : -1);
				}
			}
			// With short.MaxValue as the limit, spreading stops only where a cost would no longer
			// fit in a short.
			spreadRouteMap(attackerRouteMap, obstacleMap, true, short.MaxValue);
		}

		/// <summary>
		/// Spreads distances out from the cells holding 0, through passMap, up to maxSpread.
		/// Attackers pay for breaking through obstacles; defenders walk only free cells.
		/// </summary>
		private void spreadRouteMap(short[][] routeMap, short[][] passMap, bool attackerCosts, int maxSpread)
		{
			// nodeListX and nodeListY form a circular queue run by head and count. queued keeps
			// each cell in it at most once, so the queue never holds more entries than the grid
			// has cells.
			int size = nodeListX.Length;
			bool[] queued = new bool[CastlesCommon.GRIDSIZE * CastlesCommon.GRIDSIZE];
			int head = 0;
			int count = 0;
			for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
			{
				for (int y = 0; y < CastlesCommon.GRIDSIZE; y++)
				{
					// Every cell already at 0 becomes a source, so callers must set all other
					// cells to -1 beforehand.
					if (routeMap[x][y] == 0)
					{
						nodeListX[(head + count) % size] = (short)x;
						nodeListY[(head + count) % size] = (short)y;
						queued[x * CastlesCommon.GRIDSIZE + y] = true;
						count++;
					}
				}
			}
			// Step costs differ, so a cell can later be reached by a cheaper path. It is then
			// lowered and queued again, and the loop ends only when no distance can improve.
			while (count > 0)
			{
				int cx = nodeListX[head];
				int cy = nodeListY[head];
				head = (head + 1) % size;
				count--;
				queued[cx * CastlesCommon.GRIDSIZE + cy] = false;
				int dist = routeMap[cx][cy];
				// A cell at or beyond maxSpread keeps its value but passes nothing on, so no value
				// ends more than one step's cost past the limit. Defender steps cost 1, so for
				// them no value exceeds maxSpread.
				if (dist >= maxSpread)
				{
					continue;
				}
				for (int d = 0; d < 8; d++)
				{
					int nx = cx + dirc8X[d];
					int ny = cy + dirc8Y[d];
					if (nx < 0 || ny < 0 || nx >= CastlesCommon.GRIDSIZE || ny >= CastlesCommon.GRIDSIZE)
					{
						continue;
					}
					// When (nx, ny) is on the grid, the two flanking cells tested below are too,
					// since each takes one coordinate from the current cell and one from the
					// neighbour.
					int pass = passMap[nx][ny];
					// Blocked cells are never entered; without attacker costs, any cell that is
					// not free is closed as well.
					if (pass == OBSTACLE_BLOCKED || (!attackerCosts && pass != OBSTACLE_NONE))
					{
						continue;
					}
					// no cutting between two obstacles on a diagonal
					if ((d & 1) == 1 && passMap[cx + dirc8X[(d - 1) & 7]][cy + dirc8Y[(d - 1) & 7]] != OBSTACLE_NONE
						&& passMap[cx + dirc8X[(d + 1) & 7]][cy + dirc8Y[(d + 1) & 7]] != OBSTACLE_NONE)
					{
						continue;
					}
					// Without attacker costs, every step, diagonal or straight, counts 1.
					int cost = dist + 1;
					if (attackerCosts)
					{
						// a diagonal step counts 3 against 2 straight, so routes run straight
						cost = dist + 2 + (d & 1) + ((pass == OBSTACLE_WOODEN) ? OBSTACLE_COST_WOODEN : (pass == OBSTACLE_STONE) ? OBSTACLE_COST_STONE : (pass == OBSTACLE_MOAT) ? OBSTACLE_COST_MOAT : 0);
					}
					// For example, from a cell at 10, a straight free step gives 12, a diagonal
					// free step 13, a straight step into stone 92 and a straight step into a moat
					// 32.
					if (cost > short.MaxValue)
					{
						continue;
					}
					// A neighbour is updated only when it is unreached (-1) or the new cost is
					// lower, so goal cells at 0 are never overwritten.
					if (routeMap[nx][ny] < 0 || routeMap[nx][ny] > cost)
					{
						routeMap[nx][ny] = (short)cost;
						if (!queued[nx * CastlesCommon.GRIDSIZE + ny])
						{
							queued[nx * CastlesCommon.GRIDSIZE + ny] = true;
							nodeListX[(head + count) % size] = (short)nx;
							nodeListY[(head + count) % size] = (short)ny;
							count++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Distances from every living attacker (or only the catapults, for knights while any
		/// stand) over the cells defenders may walk.
		/// </summary>
		private void buildHuntMap(short[][] routeMap, bool catapultsOnly, int maxSpread)
		{
			// Every cell is reset first, since spreadRouteMap treats any 0 as a source and any
			// non-negative value as already reached.
			for (int x = 0; x < CastlesCommon.GRIDSIZE; x++)
			{
				for (int y = 0; y < CastlesCommon.GRIDSIZE; y++)
				{
					routeMap[x][y] = -1;
				}
			}
			foreach (BattleTroop attacker in attackerList)
			{
				// Dying attackers are no longer hunted; throughout this file
				// EnumLayout.CAMP_PAVILION is the type handled as a catapult.
				if (!attacker.dying && (!catapultsOnly || attacker.elementType == EnumLayout.CAMP_PAVILION))
				{
					routeMap[attacker.xPos][attacker.yPos] = 0;
				}
			}
			// Defender steps cost 1, so each value is the fewest steps, diagonals included, over
			// walkable cells to the nearest seeded attacker.
			spreadRouteMap(routeMap, obstacleMap_Defender, false, maxSpread);
		}

		private void attackerListRemove(BattleTroop troop)
		{
			attackerList.Remove(troop);
			// moveTroops loops over a snapshot of attackerList, and this flag lets it skip troops
			// removed earlier in the same tick.
			troop.listRemoved = true;
		}

		// ==============================================
		// defender card and research set-ups
		// ==============================================

		/// <summary>
		/// Sally forth research sends out three waves of knights, sized by the level's entry in
		/// sallyForthData times the base size, one wave every SallyForthFeedInRate ticks.
		/// </summary>
		private void initSallyForth()
		{
			// The level is clamped to the rows sallyForthData holds, at three entries a row, one
			// per wave; for example, level 2 reads entries 6, 7 and 8.
			int level = Math.Max(0, Math.Min(defenderResearchData.sallyForth, (sallyForthData.Length / 3) - 1));
			sallyForthSize = 0;
			for (int i = 0; i < 3; i++)
			{
				sallyForthSize += sallyForthData[(level * 3) + i] * worldData.SallyForceBaseSize;
			}
			// Mode 1 means waves are still to come and 0 means no sally at all;
			// updateReinforcements sets 2 after the third wave.
			sallyForthMode = (sallyForthSize > 0) ? 1 : 0;
			sallyForthStep = 0;
			// The first wave comes out after one full feed-in interval.
			sallyForthClock = worldData.SallyForthFeedInRate;
		}

		private void initSurpriseAttack()
		{
			SurpriseAttackInPlay = defenderCardInPlay("CARDTYPE_SURPRISE_ATTACK");
			SurpriseAttackPlayed = false;
			surpriseAttackMode = SurpriseAttackInPlay ? 1 : 0;
			// The surprise attack is one wave of three base-sized forces, sent after one feed-in
			// interval.
			surpriseAttackSize = worldData.SallyForceBaseSize * 3;
			surpriseAttackClock = worldData.SallyForthFeedInRate;
		}

		private void initLastStand()
		{
			LastStandInPlay = defenderCardInPlay("CARDTYPE_LAST_STAND");
			LastStandPlayed = false;
			lastStandMode = LastStandInPlay ? 1 : 0;
			lastStandSize = worldData.SallyForceBaseSize * 3;
			// The last stand has no timer; updateReinforcements sets it off from the count of
			// living defenders.
			lastStandClock = 0;
		}

		/// <summary>
		/// Puts up to num knights (or a tunnelling peasant) on free cells next to (x,y). Their ids
		/// come from the sally forth range and are kept out of the destroyed-elements report.
		/// </summary>
		private int spawnDefenders(int num, int x, int y, int elementType)
		{
			int made = 0;
			// oilScanArea holds x,y offset pairs, read two at a time, and cells are tried in its
			// order. When free cells run out, fewer than num troops are placed, and the caller
			// gets the number actually placed.
			for (int i = 0; i < oilScanArea.Length && made < num; i += 2)
			{
				int nx = x + oilScanArea[i];
				int ny = y + oilScanArea[i + 1];
				// A cell must be on the map, walkable for defenders and empty in the troop, knight
				// and attacker maps.
				if (!onMap(nx, ny) || obstacleMap_Defender[nx][ny] != OBSTACLE_NONE || isOccupied(nx, ny))
				{
					continue;
				}
				BattleTroop troop = new BattleTroop();
				troop.defender = true;
				// Ids run on from sallyForthElemID, one for each troop spawned.
				troop.elementID = sallyForthElemID++;
				troop.elementType = (byte)elementType;
				troop.xPos = (byte)nx;
				troop.yPos = (byte)ny;
				troop.homeX = nx;
				troop.homeY = ny;
				troop.aggressiveDefending = true;
				// Any type other than a knight is handled as a tunneller and added through
				// addTunneller.
				troop.tunnellor = (elementType != EnumLayout.CASTLE_KNIGHT);
				if (troop.tunnellor)
				{
					castleLayout.addTunneller(troop);
				}
				else
				{
					castleLayout.addKnight(troop);
				}
				defenderList.Add(troop);
				castleElementsDestroyedNOT.Add(troop.elementID);
				// This flag makes the next moveTroops rebuild the layout's sparse array before any
				// troop moves.
				newElementsCreated = true;
				made++;
			}
			return made;
		}

		private bool isOccupied(int x, int y)
		{
			return castleLayout.troopMap[x, y] != 0 || castleLayout.knightMap[x, y] != 0 || castleLayout.attackerMap[x, y] != 0;
		}

		private void updateReinforcements()
		{
			// The clock counts down only while mode is 1, because && skips the decrement
			// otherwise. sallyForthStep picks the entry for the current wave in the level's row.
			if (sallyForthMode == 1 && --sallyForthClock <= 0)
			{
				int level = Math.Max(0, Math.Min(defenderResearchData.sallyForth, (sallyForthData.Length / 3) - 1));
				spawnDefenders(sallyForthData[(level * 3) + sallyForthStep] * worldData.SallyForceBaseSize, 58, 58, EnumLayout.CASTLE_KNIGHT);
				sallyForthClock = worldData.SallyForthFeedInRate;
				// After the third wave, mode 2 stops any further waves.
				if (++sallyForthStep >= 3)
				{
					sallyForthMode = 2;
				}
			}
			if (surpriseAttackMode == 1 && --surpriseAttackClock <= 0)
			{
				// Mode 2 and SurpriseAttackPlayed keep this to a single wave.
				spawnDefenders(surpriseAttackSize, 58, 58, EnumLayout.CASTLE_KNIGHT);
				surpriseAttackMode = 2;
				SurpriseAttackPlayed = true;
			}
			// Last stand: the knights ride out once fewer than a quarter of the defenders are left.
			if (lastStandMode == 1)
			{
				int alive = 0;
				foreach (BattleTroop defender in defenderList)
				{
					if (!defender.dying)
					{
						alive++;
					}
				}
				// defenderList still holds troops in their dying ticks, and the threshold is at
				// least lastStandSize. For example, with 40 listed and lastStandSize 30, the
				// knights ride out once fewer than 10 are alive; with lastStandSize 60 the limit
				// is fewer than 15.
				if (alive * 4 < Math.Max(lastStandSize, defenderList.Count))
				{
					spawnDefenders(lastStandSize, 58, 58, EnumLayout.CASTLE_KNIGHT);
					lastStandMode = 2;
					LastStandPlayed = true;
				}
			}
			// The tunnel opens after tunnelCount ticks and then lets out one tunnelling peasant
			// every 30 ticks until tunnelLeft have come.
			if (tunnelMode > 0 && tunnelLeft > 0 && --tunnelCount <= 0)
			{
				tunnelBuilding.visible = true;
				tunnelMode = 2;
				tunnelCount = 30;
				// tunnelLeft drops only by the peasants actually placed, so a blocked exit tries
				// again 30 ticks later.
				tunnelLeft -= spawnDefenders(1, tunnelBuilding.xPos, tunnelBuilding.yPos, EnumLayout.CASTLE_PEASANT);
			}
		}

		// ==============================================
		// the tick
		// ==============================================

		private bool moveTroops()
		{
			// Once the battle has ended, ticks do nothing and report no change.
			if (battleEnded)
			{
				return false;
			}
			bool changed = false;

			// reportClock counts down to 0 and then stays there.
			if (reportClock > 0)
			{
				reportClock--;
			}
			// Bounds are updated first so that everything later in the tick sees this tick's
			// positions.
			updateBounds();
			updateReinforcements();
			// Rebuilding here puts troops spawned by the reinforcements into the layout before
			// anything looks them up.
			if (newElementsCreated)
			{
				castleLayout.rebuildSparseArray();
				newElementsCreated = false;
			}
			// The aggressive defenders' hunt map is rebuilt only once every AD_REBUILD_TIME ticks,
			// and spreads no further than AD_SPREAD_MAX.
			if (TickValue - lastTickRebuild >= AD_REBUILD_TIME)
			{
				lastTickRebuild = TickValue;
				buildHuntMap(ADRouteMap, false, AD_SPREAD_MAX);
			}
			int numCatapults = 0;
			foreach (BattleTroop attacker in attackerList)
			{
				if (attacker.elementType == EnumLayout.CAMP_PAVILION && !attacker.dying)
				{
					numCatapults++;
				}
			}
			// The knights' map is rebuilt on its timer, or at once when the number of living
			// catapults changes. Knights therefore switch to hunting catapults, or back to all
			// attackers, as soon as that count changes.
			if (TickValue - lastTickKnightRebuild >= KNIGHT_REBUILD_TIME || numCatapults != lastNumCatapults)
			{
				lastTickKnightRebuild = TickValue;
				lastNumCatapults = numCatapults;
				knightMapType = (numCatapults > 0) ? 1 : 0;
				buildHuntMap(knightRouteMap, knightMapType == 1, short.MaxValue);
			}

			// towers and siege defences
			for (int i = 0; i < 4; i++)
			{
				// There are four clocks, and a clock at 0 stays idle. A clock that runs out
				// restarts at the arrow frequency after a shot, or retries in 5 ticks when nothing
				// was in reach.
				if (turretClocks[i] > 0 && --turretClocks[i] == 0)
				{
					turretClocks[i] = findTurretMissileTarget(i) ? getTurretArrowFrequency() : 5;
				}
			}
			foreach (BattleBuilding turret in turretList)
			{
				// Turret buildings reset the same way, but their clocks count down every tick.
				if (--turret.turretClock <= 0)
				{
					turret.turretClock = findTurretBuildingTarget(turret) ? getTurretArrowFrequency() : 5;
				}
			}
			foreach (BattleBuilding ballista in ballistaList)
			{
				runBallista(ballista);
			}
			foreach (BattleBuilding bombard in bombardList)
			{
				runBombard(bombard);
			}

			// Missiles move before troops, so a troop killed by a landing rock or arrow is already
			// dying when the troop loops reach it.
			changed |= updateArrows();
			changed |= updateRocks();

			// The loops run over snapshots because spawns, deaths and pillage exits change the
			// lists mid-loop; all defenders move before any attacker.
			foreach (BattleTroop defender in defenderList.ToArray())
			{
				if (!defender.dying)
				{
					changed |= moveDefenderTroop(defender);
				}
			}
			foreach (BattleTroop attacker in attackerList.ToArray())
			{
				if (!attacker.dying && !attacker.listRemoved)
				{
					changed |= moveAttackerTroop(attacker);
				}
			}
			// Dying runs after all movement, and the end check comes last so that it sees this
			// tick's deaths and arrivals.
			changed |= updateDying();
			checkBattleEnd();
			return changed;
		}

		/// <summary>
		/// The box round all attackers, the empty box round the keep inside which none stand, and
		/// the box round all defenders, for the quick range rejections.
		/// </summary>
		private void updateBounds()
		{
			// With no living attacker, the attacker box stays empty (min GRIDSIZE above max -1)
			// and nearest stays GRIDSIZE; the defender box works the same way.
			attackerMinX = attackerMinY = lastDefenderMinX = lastDefenderMinY = CastlesCommon.GRIDSIZE;
			attackerMaxX = attackerMaxY = lastDefenderMaxX = lastDefenderMaxY = -1;
			int nearest = CastlesCommon.GRIDSIZE;
			foreach (BattleTroop attacker in attackerList)
			{
				if (attacker.dying)
				{
					continue;
				}
				attackerMinX = Math.Min(attackerMinX, attacker.xPos);
				attackerMaxX = Math.Max(attackerMaxX, attacker.xPos);
				attackerMinY = Math.Min(attackerMinY, attacker.yPos);
				attackerMaxY = Math.Max(attackerMaxY, attacker.yPos);
				// nearest is the Chebyshev distance of the closest attacker from (58,58). For
				// example, an attacker at (50,60) gives max(8, 2) = 8 and an inner box from 51 to
				// 65 on both axes.
				nearest = Math.Min(nearest, Math.Max(Math.Abs(attacker.xPos - 58), Math.Abs(attacker.yPos - 58)));
			}
			attackerInnerBoxMinX = attackerInnerBoxMinY = 58 - nearest + 1;
			attackerInnerBoxMaxX = attackerInnerBoxMaxY = 58 + nearest - 1;
			foreach (BattleTroop defender in defenderList)
			{
				if (!defender.dying)
				{
					lastDefenderMinX = Math.Min(lastDefenderMinX, defender.xPos);
					lastDefenderMaxX = Math.Max(lastDefenderMaxX, defender.xPos);
					lastDefenderMinY = Math.Min(lastDefenderMinY, defender.yPos);
					lastDefenderMaxY = Math.Max(lastDefenderMaxY, defender.yPos);
				}
			}
		}

		/// <summary>
		/// Counts down a troop's current action; when it ends, a strike lands. Returns true while
		/// the troop is still busy.
		/// </summary>
		private bool runTroopClocks(BattleTroop troop, ref bool changed)
		{
			// Turning runs alongside everything else and never holds the troop up.
			if (troop.facing != troop.targetFacing && troop.facingClock > 0)
			{
				changed |= rotateTroop(troop);
			}
			if (troop.onPitClock > 0 && --troop.onPitClock == 0)
			{
				troop.onPit = false;
			}
			if (troop.captainsBonusDamageClock > 0)
			{
				troop.captainsBonusDamageClock--;
			}
			if (troop.captainsHealAnimClock > 0)
			{
				troop.captainsHealAnimClock--;
			}
			// blockClock counts up every tick, and pikemen compare it against their block recharge
			// time.
			troop.blockClock++;
			// A blocked troop does nothing else this tick and reports itself busy.
			if (troop.blockedClock > 0)
			{
				troop.blockedClock--;
				return true;
			}
			// moveTime is the length of the current action, and the action's effect is settled
			// only when it runs out.
			if (troop.moveTime > 0)
			{
				troop.moveTime--;
				changed |= troop.moving;
				if (troop.moveTime > 0)
				{
					return true;
				}
				// The strike lands at the end of the action, on the cell chosen at its start.
				// strikeTroop and strikeBuilding look that cell up again, so a target that moved
				// or died in the meantime is missed.
				if (troop.attackingEnemy)
				{
					troop.attackingEnemy = false;
					strikeTroop(troop, troop.otherX, troop.otherY);
				}
				else if (troop.attackingIntrastructure)
				{
					troop.attackingIntrastructure = false;
					strikeBuilding(troop, troop.otherX, troop.otherY);
				}
				if (troop.moving)
				{
					troop.moving = false;
					changed = true;
				}
			}
			// False means the troop is free to choose its next action this tick.
			return false;
		}

		private bool moveDefenderTroop(BattleTroop troop)
		{
			bool changed = false;
			// Oil pots never move and run on their own timer.
			if (troop.elementType == CastlesCommon.CASTLE_UNIT_DEFENDER_OIL)
			{
				return runOilPot(troop);
			}
			if (troop.elementType == EnumLayout.CASTLE_ARCHER)
			{
				// The flag clears once the troop's arrow is no longer in arrowList, that is, once
				// it has landed.
				if (troop.shootingArrow && !arrowList.Contains(troop.arrow))
				{
					troop.shootingArrow = false;
				}
				if (runTroopClocks(troop, ref changed))
				{
					return changed;
				}
				// Defending archers never move; once free, they only look for a target.
				findDefendingArcherMissileTarget(troop);
				return changed;
			}
			if (runTroopClocks(troop, ref changed))
			{
				return changed;
			}

			int newX = troop.xPos;
			int newY = troop.yPos;
			// A fight with an adjacent enemy takes priority over hunting. A pikeman also blocks
			// its foe once blockClock has reached the recharge time, and blockClock then starts
			// again from 0.
			if (defenderFindNextLocation(troop.xPos, troop.yPos, ref newX, ref newY, troop.facing) == MOVE_ATTACK_TROOP)
			{
				attackTroop(troop, newX, newY);
				if (troop.elementType == EnumLayout.CASTLE_PIKEMAN && troop.blockClock >= worldData.Castle_Pikeman_BlockRechargeTime)
				{
					blockTroop(newX, newY);
					troop.blockClock = 0;
				}
				return true;
			}

			// Knights and tunnellers ride out after the attackers; aggressive defenders chase
			// those near their post and go back when none are left.
			bool rider = (troop.elementType == EnumLayout.CASTLE_KNIGHT) || troop.tunnellor;
			bool aggressive = rider || troop.aggressiveDefender || troop.aggressiveDefending || troop.elementType == EnumLayout.CASTLE_SKIRMISHER;
			if (!aggressive || stopAllFighting)
			{
				return changed;
			}
			// Skirmishers use the wolf radius and other non-riders the aggressive defenders'
			// radius; riders ignore both.
			int radius = (troop.elementType == EnumLayout.CASTLE_SKIRMISHER) ? worldData.Castle_WolfAttackRadius : worldData.Castle_AggressiveDefenders_Radius;
			short[][] huntMap = rider ? knightRouteMap : ADRouteMap;
			int bestDir = -1;
			// A step must beat the troop's current hunt distance, though from an unreached cell
			// (-1) any reached neighbour will do. Only a strictly smaller distance replaces the
			// best, so ties keep the lowest direction index.
			int bestDist = huntMap[troop.xPos][troop.yPos];
			for (int d = 0; d < 8; d++)
			{
				int nx = troop.xPos + dirc8X[d];
				int ny = troop.yPos + dirc8Y[d];
				if (!canDefenderStep(troop, d, nx, ny))
				{
					continue;
				}
				int dist = huntMap[nx][ny];
				// Non-riders with a home (homeX of 0 or more) may only step within the radius of
				// it, compared squared. With radius 5 and home (40,40), (44,43) gives 16 + 9 = 25
				// and is allowed, while (44,44) gives 32 and is not.
				bool inRange = rider || troop.homeX < 0 || ((nx - troop.homeX) * (nx - troop.homeX)) + ((ny - troop.homeY) * (ny - troop.homeY)) <= radius * radius;
				if (dist >= 0 && inRange && (bestDist < 0 || dist < bestDist))
				{
					bestDist = dist;
					bestDir = d;
				}
			}
			// A troop heads home only when it found no hunting step, is not a rider, the world
			// allows auto-return, and it has a home it is away from.
			if (bestDir < 0 && !rider && worldData.Castle_AggressiveDefenders_AutoReturn != 0 && troop.homeX >= 0
				&& (troop.xPos != troop.homeX || troop.yPos != troop.homeY))
			{
				// head home, one step closer each move
				troop.returningHome = true;
				// The step that most lowers the squared distance to home wins; if no open step
				// lowers it, the troop stays put this tick.
				int homeDist = ((troop.xPos - troop.homeX) * (troop.xPos - troop.homeX)) + ((troop.yPos - troop.homeY) * (troop.yPos - troop.homeY));
				for (int d = 0; d < 8; d++)
				{
					int nx = troop.xPos + dirc8X[d];
					int ny = troop.yPos + dirc8Y[d];
					int dist = ((nx - troop.homeX) * (nx - troop.homeX)) + ((ny - troop.homeY) * (ny - troop.homeY));
					if (dist < homeDist && canDefenderStep(troop, d, nx, ny))
					{
						homeDist = dist;
						bestDir = d;
					}
				}
			}
			else if (bestDir >= 0)
			{
				// A troop that finds a hunting step again stops returning home.
				troop.returningHome = false;
			}
			if (bestDir < 0)
			{
				return changed;
			}
			int toX = troop.xPos + dirc8X[bestDir];
			int toY = troop.yPos + dirc8Y[bestDir];
			// A troop that holds its cell in the knight maps moves through moveKnight and any
			// other through moveDefender, so each map keeps track of its own troops.
			if (castleLayout.knightMap[troop.xPos, troop.yPos] != 0 && castleLayout.elemKnightTroopMap[troop.xPos, troop.yPos] == troop.elementID)
			{
				moveKnight(troop, toX, toY);
			}
			else
			{
				moveDefender(troop, toX, toY);
			}
			return true;
		}

		private bool canDefenderStep(BattleTroop troop, int d, int nx, int ny)
		{
			// These are the same walking rules that the defender route spreading uses: on the map,
			// walkable, unoccupied, and no diagonal squeeze between two closed cells.
			if (!onMap(nx, ny) || obstacleMap_Defender[nx][ny] != OBSTACLE_NONE || isOccupied(nx, ny))
			{
				return false;
			}
			if ((d & 1) == 1 && obstacleMap_Defender[troop.xPos + dirc8X[(d - 1) & 7]][troop.yPos + dirc8Y[(d - 1) & 7]] != OBSTACLE_NONE
				&& obstacleMap_Defender[troop.xPos + dirc8X[(d + 1) & 7]][troop.yPos + dirc8Y[(d + 1) & 7]] != OBSTACLE_NONE)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// An oil pot pours on the nearest attacker in its scan area, setting that cell alight,
		/// then waits for the fire to burn out before it can pour again.
		/// </summary>
		private bool runOilPot(BattleTroop pot)
		{
			// While busy, the pot counts down and clears pouring when the count ends; these ticks
			// return false, so they report no change.
			if (pot.moveTime > 0)
			{
				pot.moveTime--;
				if (pot.moveTime == 0)
				{
					pot.pouring = false;
				}
				return false;
			}
			// Takes the first cell, in oilScanArea order, that holds a living attacker; the bounds
			// test keeps offsets near the edge from indexing outside the grid.
			for (int i = 0; i < oilScanArea.Length; i += 2)
			{
				int x = pot.xPos + oilScanArea[i];
				int y = pot.yPos + oilScanArea[i + 1];
				if (x >= 0 && y >= 0 && x < CastlesCommon.GRIDSIZE && y < CastlesCommon.GRIDSIZE && isAttackableAttackerHere(x, y))
				{
					startFire(x, y);
					setFacing(pot, x, y);
					pot.facing = pot.targetFacing;
					pot.pouring = true;
					// The pot waits twice as long as the fire it starts burns: a fire runs
					// DEFAULT_FIRE_LOOPS loops of 16 frames, each ANIM_SPEED ticks long.
					pot.moveTime = DEFAULT_FIRE_LOOPS * 16 * ANIM_SPEED * 2;
					totalOilPoured++;
					if (soundTracking)
					{
						oilPotSounds.Enqueue(TickValue);
					}
					return true;
				}
			}
			return false;
		}

		private void startFire(int x, int y)
		{
			// A cell that is already alight restarts its loop count instead of getting a second
			// fire.
			if (fireMap[x, y] != null)
			{
				fireMap[x, y].state = 0;
				return;
			}
			BattleFire fire = new BattleFire();
			fire.xPos = x;
			fire.yPos = y;
			fire.maxLoops = DEFAULT_FIRE_LOOPS;
			// This draw advances combatRand, so the order in which fires start affects every later
			// draw.
			fire.randValue = combatRand.Next(16);
			fireMap[x, y] = fire;
			fireList.Add(fire);
		}

		/// <summary>
		/// Fires play 16 frames per loop and burn whoever stands in them every 8 ticks.
		/// </summary>
		private void updateFire()
		{
			foreach (BattleFire fire in fireList.ToArray())
			{
				fire.animClock++;
				// A loop is 16 frames of ANIM_SPEED ticks each, and state counts the finished
				// loops.
				if (fire.animClock % ANIM_SPEED == 0 && ++fire.animFrame >= 16)
				{
					fire.animFrame = 0;
					fire.state++;
				}
				// Every 8 ticks the fire hurts whatever troop stands on it, defender or attacker
				// alike.
				if (fire.animClock % 8 == 0)
				{
					damageTroopAt(fire.xPos, fire.yPos, worldData.Castle_FireDamage, true, false);
				}
				// Clearing fireMap lets a later startFire put a new fire on this cell.
				if (fire.state >= fire.maxLoops)
				{
					fireList.Remove(fire);
					fireMap[fire.xPos, fire.yPos] = null;
				}
			}
		}

		private bool moveAttackerTroop(BattleTroop troop)
		{
			bool changed = false;
			// A captain's timer runs even while the troop is held back by moveTimeDelay.
			if (troop.elementType >= EnumLayout.ATTACKER_CAPTAIN_1 && troop.elementType <= EnumLayout.ATTACKER_CAPTAIN_8)
			{
				runCaptainPower(troop);
			}
			if (troop.moveTimeDelay > 0)
			{
				troop.moveTimeDelay--;
				return false;
			}
			// Catapults only reload and throw; they never walk.
			if (troop.elementType == EnumLayout.CAMP_PAVILION)
			{
				return runCatapult(troop);
			}
			if (troop.elementType == EnumLayout.ATTACKER_ARCHER && troop.shootingArrow && !arrowList.Contains(troop.arrow))
			{
				troop.shootingArrow = false;
			}
			if (runTroopClocks(troop, ref changed))
			{
				return changed;
			}
			// A troop in a pit stays stuck until onPitClock runs out in runTroopClocks.
			if (troop.onPit)
			{
				return changed;
			}
			// In pillage mode 1, a troop on an exit cell leaves the map, and the idle counter that
			// checkBattleEnd uses to end the battle is reset.
			if (pillageBattleMode == 1 && pillageLeaveTargetMap[troop.xPos][troop.yPos])
			{
				// off the map with whatever was taken
				castleLayout.removeTroop(troop.xPos, troop.yPos, troop.elementID);
				attackerListRemove(troop);
				attackersOffMapList.Add(troop);
				pillageTimeSinceLastMove = 0;
				return true;
			}
			// Attacking archers shoot instead of moving whenever they find a target.
			if (troop.elementType == EnumLayout.ATTACKER_ARCHER && findAttackingArcherMissileTarget(troop))
			{
				return true;
			}

			int newX = troop.xPos;
			int newY = troop.yPos;
			// Once pillaging has begun or fighting has stopped, attackers only walk.
			bool allowAttack = pillageBattleMode == 0 && !stopAllFighting;
			switch (attackerFindNextLocation(troop.xPos, troop.yPos, ref newX, ref newY, troop.facing, allowAttack))
			{
				case MOVE_FREE:
					moveTroop(troop, newX, newY);
					arrivedAt(troop);
					pillageTimeSinceLastMove = 0;
					return true;
				case MOVE_ATTACK_TROOP:
					attackTroop(troop, newX, newY);
					if (troop.elementType == EnumLayout.ATTACKER_PIKEMAN && troop.blockClock >= worldData.Castle_Pikeman_BlockRechargeTime)
					{
						blockTroop(newX, newY);
						troop.blockClock = 0;
					}
					return true;
				case MOVE_ATTACK_INFRASTRUCTURE:
					attackIntrastructure(troop, newX, newY, false);
					return true;
				case MOVE_ATTACK_MOAT:
					attackIntrastructure(troop, newX, newY, true);
					return true;
			}
			// nothing to do: look again shortly
			troop.moveTime = 5 + combatRand.Next(5);
			return changed;
		}

		/// <summary>
		/// A troop stepping onto a pit falls in, onto a treasure piece finds it, onto the keep
		/// gate reaches the centre.
		/// </summary>
		private void arrivedAt(BattleTroop troop)
		{
			int x = troop.xPos;
			int y = troop.yPos;
			// Only the first unopened pit on the cell is sprung, and it is also reported as
			// destroyed.
			foreach (BattleBuilding pit in pitList)
			{
				if (pit.xPos == x && pit.yPos == y && !pit.openPit)
				{
					pit.openPit = true;
					pit.animating = true;
					pit.damage = 1;
					totalTrapsOpened++;
					castleElementsDestroyed.Add(pit.elementID);
					troop.onPit = true;
					troop.onPitClock = 30;
					if (soundTracking)
					{
						pitsOpenSounds.Enqueue(TickValue);
					}
					hurtTroop(troop, worldData.Castle_Pit_Damage, false, false);
					break;
				}
			}
			foreach (BattleBuilding treasure in treasureList)
			{
				// Only the first treasure reached in the battle is recorded.
				if (treasure.xPos == x && treasure.yPos == y && battleTreasureCastlePieceHit < 0)
				{
					battleTreasureCastlePieceHit = treasure.elementID;
					battleTreasureCastlePieceHitType = treasure.elementType;
				}
			}
			// Reaching a keep gate cell outside pillage mode wins the battle; the troop carries
			// loot only in a pillage battle.
			if (isKeepGate(x, y) && pillageBattleMode == 0 && !troop.dying)
			{
				troopsReachedCentre = true;
				battleAttackerVictory = true;
				troop.pillageCarry = pillageBattle;
			}
		}

		private void runCaptainPower(BattleTroop captain)
		{
			// A negative timer means the power is spent. The post-decrement makes it fire once, on
			// the call that finds 0, which leaves it at -1; for example, a timer of 2 fires on the
			// third call.
			if (captain.captainsTimerTicks < 0)
			{
				return;
			}
			if (captain.captainsTimerTicks-- > 0)
			{
				return;
			}
			switch (captain.elementType)
			{
				case CastlesCommon.CASTLE_UNIT_CAPTAIN_RALLYING_CRY:
					captain.captainsHealAnimClock = CAPTAIN_RALLY_CRY_DURATION;
					// troopsNear includes the captain itself, and the rally clears all damage on
					// every living attacker in reach.
					foreach (BattleTroop troop in troopsNear(captain))
					{
						troop.damage = 0;
					}
					if (soundTracking)
					{
						captainRallyCrySounds.Enqueue(TickValue);
					}
					break;
				case CastlesCommon.CASTLE_UNIT_CAPTAIN_BATTLE_CRY:
					foreach (BattleTroop troop in troopsNear(captain))
					{
						troop.captainsBonusDamageClock = CAPTAIN_BATTLE_CRY_DURATION;
					}
					if (soundTracking)
					{
						captainBattleCrySounds.Enqueue(TickValue);
					}
					break;
				case CastlesCommon.CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY:
				case CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY:
					// The volley aims at the cataTargData entry on the captain's cell; if there is
					// none, nothing is fired.
					foreach (tempCatapultData target in cataTargData)
					{
						if (target.xPos == captain.xPos && target.yPos == captain.yPos)
						{
							for (int i = 0; i < 10; i++)
							{
								// Each shot scatters by -2 to +2 cells on each axis.
								int tx = target.xTarg + combatRand.Next(5) - 2;
								int ty = target.yTarg + combatRand.Next(5) - 2;
								if (captain.elementType == CastlesCommon.CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY)
								{
									// A catapult volley fires only the first three shots, but the
									// loop still draws all ten pairs, so the random sequence keeps
									// its length.
									if (i < 3)
									{
										fireRock(captain.xPos, captain.yPos, tx, ty, false);
									}
									continue;
								}
								BattleArrow arrow = new BattleArrow();
								arrow.ID = arrowID++;
								arrow.startX = captain.xPos;
								arrow.startY = captain.yPos;
								arrow.defender = false;
								arrow.initArrow(this, tx, ty);
								// Arrow volleys go out 2 ticks apart, so the last arrow leaves 18
								// ticks after the first.
								arrow.firingDelay = i * 2;
								arrowList.Add(arrow);
							}
							break;
						}
					}
					break;
			}
		}

		private List<BattleTroop> troopsNear(BattleTroop captain)
		{
			List<BattleTroop> near = new List<BattleTroop>();
			foreach (BattleTroop troop in attackerList)
			{
				int dx = troop.xPos - captain.xPos;
				int dy = troop.yPos - captain.yPos;
				// The squared distance must be under 25: a troop (3,3) away gives 18 and counts,
				// one (3,4) away gives 25 and does not.
				if (!troop.dying && (dx * dx) + (dy * dy) < CAPTAIN_POWER_RADIUS_SQUARED)
				{
					near.Add(troop);
				}
			}
			return near;
		}

		/// <summary>
		/// A catapult loads for Castle_Catapult_Frequency ticks (less with catapult research) and
		/// then throws at its target, or by default 35 cells in toward the castle.
		/// </summary>
		private bool runCatapult(BattleTroop catapult)
		{
			// Between shots the catapult reloads, and firingRock is true only on the tick it
			// throws.
			if (catapult.moveTime > 0)
			{
				catapult.moveTime--;
				catapult.firingRock = false;
				return false;
			}
			int tx = catapult.otherX;
			int ty = catapult.otherY;
			// A negative target means none was set, so a default location is worked out from the
			// catapult's own cell.
			if (tx < 0 || ty < 0)
			{
				CatapultTarget target = new CatapultTarget();
				target.createDefaultLocation(catapult.xPos, catapult.yPos, catapult);
				tx = target.xPos;
				ty = target.yPos;
			}
			int scatter = worldData.Castle_Catapult_Radius;
			// Scatter on each axis is Next(r) - r/2; with a radius of 5 that is 0 to 4 minus 2, so
			// -2 to +2.
			fireRock(catapult.xPos, catapult.yPos, tx + combatRand.Next(scatter) - (scatter / 2), ty + combatRand.Next(scatter) - (scatter / 2), false);
			catapult.firingRock = true;
			// The reload time is the world's catapult frequency scaled by the factor for the
			// attacker's catapult research level.
			catapult.moveTime = (int)(worldData.Castle_Catapult_Frequency * ResearchData.catapultFireRate[attackerResearchData.catapult]);
			return true;
		}

		private void fireRock(int startX, int startY, int targetX, int targetY, bool bombard)
		{
			RockMissile rock = new RockMissile();
			rock.ID = rockID++;
			rock.startX = startX;
			rock.startY = startY;
			rock.targetX = Math.Max(0, Math.Min(117, targetX));
			rock.targetY = Math.Max(0, Math.Min(117, targetY));
			rock.xPos = startX;
			rock.yPos = startY;
			rock.height = (float)MISSILE_START_HEIGHT;
			rock.bombard = bombard;
			rock.angle = (bombard ? BOMBARD_MISSILE_LAUNCH_ANGLE : MISSILE_LAUNCH_ANGLE) * DEG2RAD;
			// The distance is at least 1, so a shot at its own cell still gets a positive speed
			// and flight time.
			double dist = Math.Max(1.0, Math.Sqrt(((rock.targetX - startX) * (rock.targetX - startX)) + ((rock.targetY - startY) * (rock.targetY - startY))));
			// range = v^2 sin(2a) / g, and the time aloft 2 v sin(a) / g
			rock.velocity = Math.Sqrt(dist * GravityValue / Math.Sin(2.0 * rock.angle));
			// For a 45 degree launch sin(2a) is 1, so v = sqrt(dist·g) and the flight time comes
			// to sqrt(2·dist/g), growing with the square root of the distance.
			rock.flightTime = 2.0 * rock.velocity * Math.Sin(rock.angle) / GravityValue;
			rocksList.Add(rock);
			if (soundTracking)
			{
				rockFiredSounds.Enqueue(TickValue);
			}
		}

		private bool updateRocks()
		{
			bool changed = false;
			foreach (RockMissile rock in rocksList.ToArray())
			{
				// time is in seconds, and t is the fraction of the flight done, capped at 1; the
				// ground position moves in a straight line from start to target.
				rock.time += MISSILE_TRAVEL_SPEED;
				double t = Math.Min(1.0, rock.time / rock.flightTime);
				rock.xPos = (float)(rock.startX + ((rock.targetX - rock.startX) * t));
				rock.yPos = (float)(rock.startY + ((rock.targetY - rock.startY) * t));
				// The arc term v·sin(a)·T - g·T²/2 is zero at T = flightTime, because flightTime =
				// 2·v·sin(a)/g. The start-height term also fades to 0 as t reaches 1, so the rock
				// lands at height 0.
				rock.height = (float)((MISSILE_START_HEIGHT * (1.0 - t)) + (rock.velocity * Math.Sin(rock.angle) * rock.time) - (GravityValue * rock.time * rock.time / 2.0));
				changed = true;
				if (t < 1.0)
				{
					continue;
				}
				rocksList.Remove(rock);
				if (soundTracking)
				{
					rockLandsSounds.Enqueue(TickValue);
				}
				// The troop on the landing cell is hurt, whichever side it is on.
				bool hit = damageTroopAt(rock.targetX, rock.targetY, worldData.Castle_Catapult_UnitDamage, false, false);
				if (!rock.bombard)
				{
					// d = -1 stands for the landing cell itself, which takes full building damage,
					// while the eight neighbours take splash damage.
					for (int d = -1; d < 8; d++)
					{
						int x = rock.targetX + ((d < 0) ? 0 : dirc8X[d]);
						int y = rock.targetY + ((d < 0) ? 0 : dirc8Y[d]);
						if (x >= 0 && y >= 0 && x < CastlesCommon.GRIDSIZE && y < CastlesCommon.GRIDSIZE)
						{
							hit |= damageBuildingAt(x, y, (d < 0) ? worldData.Castle_Catapult_BuildingDamage : worldData.Castle_Catapult_BuildingSplashDamage, true);
						}
					}
					if (rockChipCallback != null)
					{
						rockChipCallback(rock.targetX, rock.targetY);
					}
				}
				// The hit sound plays if any troop or building was struck.
				if (hit && soundTracking)
				{
					rockHitsSounds.Enqueue(TickValue);
				}
			}
			return changed;
		}

		/// <summary>
		/// A bombard fires at the nearest attacker in range, catapults before troops.
		/// </summary>
		private bool findBombardBuildingTarget(BattleBuilding bombard)
		{
			if (bombardTargetComparisonA == null)
			{
				// The comparison is built once and kept: catapults sort before other troops, then
				// nearer targets before farther ones.
				bombardTargetComparisonA = delegate (BombardTarget a, BombardTarget b)
				{
					bool aCat = a.troop.elementType == EnumLayout.CAMP_PAVILION;
					bool bCat = b.troop.elementType == EnumLayout.CAMP_PAVILION;
					if (aCat != bCat)
					{
						return aCat ? -1 : 1;
					}
					return a.distSquared.CompareTo(b.distSquared);
				};
			}
			int maxRange = AD_REBUILD_TIME;
			List<BombardTarget> targets = new List<BombardTarget>();
			foreach (BattleTroop attacker in attackerList)
			{
				int distSquared = ((attacker.xPos - bombard.xPos) * (attacker.xPos - bombard.xPos)) + ((attacker.yPos - bombard.yPos) * (attacker.yPos - bombard.yPos));
				// A target must be more than 4 cells away (squared distance over 16) and inside
				// the range, compared squared.
				if (!attacker.dying && distSquared < maxRange * maxRange && distSquared > 16)
				{
					BombardTarget target = new BombardTarget();
					target.troop = attacker;
					target.distSquared = distSquared;
					targets.Add(target);
				}
			}
			if (targets.Count == 0)
			{
				return false;
			}
			targets.Sort(bombardTargetComparisonA);
			BattleTroop chosen = targets[0].troop;
			setFacing(bombard, chosen.xPos, chosen.yPos);
			// The id is recorded when the shot is fired, before the rock lands.
			bombardTargetsHit.Add(chosen.elementID);
			fireRock(bombard.xPos, bombard.yPos, chosen.xPos, chosen.yPos, true);
			return true;
		}

		private bool updateArrows()
		{
			bool changed = false;
			foreach (BattleArrow arrow in arrowList.ToArray())
			{
				if (arrow.firingDelay > 0)
				{
					arrow.firingDelay--;
					continue;
				}
				// The world speed is raised to 1 if lower, so an arrow moves at least
				// ARROW_SPEED_MODIFIER each tick.
				arrow.travelledDist += ARROW_SPEED_MODIFIER * Math.Max(1, worldData.Castle_ArcherArrow_ArrowSpeed);
				changed = true;
				if (arrow.travelledDist < arrow.fullDist)
				{
					continue;
				}
				arrowList.Remove(arrow);
				// The target's count of incoming arrows goes down whether or not it is hit.
				if (arrow.arrowTargetTroop != null && arrow.arrowTargetTroop.numArrowsTargettedAt > 0)
				{
					arrow.arrowTargetTroop.numArrowsTargettedAt--;
				}
				// The arrow hurts whichever opposing troop stands on the target cell when it
				// lands, which may not be the troop it was aimed at.
				BattleTroop hitTroop = troopAt(arrow.targetX, arrow.targetY);
				if (hitTroop != null && hitTroop.defender != arrow.defender)
				{
					hitTroop.hitByArrow = true;
					hurtTroop(hitTroop, arrow.damageToDo, false, true);
				}
			}
			return changed;
		}

		private BattleTroop troopAt(int x, int y)
		{
			// Looks in the mover map first, then the knight map, then the catapult map; a dying
			// troop counts as no troop.
			CastleElement element = castleLayout.getTroopElementMover(x, y);
			if (element == null && castleLayout.elemKnightTroopMap[x, y] != Constants.NO_ELEM)
			{
				element = castleLayout.getElementFromElemID(castleLayout.elemKnightTroopMap[x, y]);
			}
			if (element == null && castleLayout.elemCatapultTroopMap[x, y] != Constants.NO_ELEM)
			{
				element = castleLayout.getElementFromElemID(castleLayout.elemCatapultTroopMap[x, y]);
			}
			BattleTroop troop = element as BattleTroop;
			return (troop != null && !troop.dying) ? troop : null;
		}

		private bool isAttackableDefenderHere(int x, int y)
		{
			// A defender on any obstacle cell, such as a wall, cannot be attacked in melee, and no
			// defender can while fighting is stopped.
			if (stopAllFighting || obstacleMap[x][y] != OBSTACLE_NONE)
			{
				return false;
			}
			BattleTroop troop = troopAt(x, y);
			return troop != null && troop.defender;
		}

		private bool isAttackableAttackerHere(int x, int y)
		{
			// The attacker map serves as a quick reject before the element lookup.
			if (castleLayout.attackerMap[x, y] == 0)
			{
				return false;
			}
			BattleTroop troop = troopAt(x, y);
			return troop != null && !troop.defender;
		}

		private void strikeTroop(BattleTroop troop, int x, int y)
		{
			BattleTroop target = troopAt(x, y);
			if (target != null && target.defender != troop.defender)
			{
				float amount = getMeleeDamageAmount(troop.elementType);
				if (troop.captainsBonusDamageClock > 0)
				{
					// Battle cry raises melee damage by half; for example, 10 becomes 15.
					amount *= 1.5f;
				}
				hurtTroop(target, amount, false, false);
			}
		}

		private void strikeBuilding(BattleTroop troop, int x, int y)
		{
			damageBuildingAt(x, y, getMeleeDamageAmount(troop.elementType), false);
		}

		private bool damageTroopAt(int x, int y, float amount, bool fire, bool arrow)
		{
			BattleTroop troop = troopAt(x, y);
			if (troop == null)
			{
				return false;
			}
			hurtTroop(troop, amount, fire, arrow);
			return true;
		}

		private void hurtTroop(BattleTroop troop, float amount, bool fire, bool arrow)
		{
			// Damage to a dying troop is ignored, so a troop is killed only once.
			if (troop.dying)
			{
				return;
			}
			troop.damage += amount;
			// A troop dies when its total damage reaches its hit points; with 20 HP, hits of 12
			// and then 8 kill it.
			if (troop.damage >= getTroopHitPoints(troop))
			{
				killTroop(troop, fire, arrow);
			}
		}

		/// <summary>
		/// Hit points of a troop: the world's base for its kind, raised by its side's research.
		/// </summary>
		private double getTroopHitPoints(BattleTroop troop)
		{
			CastleResearchData research = troop.defender ? defenderResearchData : attackerResearchData;
			switch (troop.elementType)
			{
				case EnumLayout.CASTLE_PEASANT:
				case EnumLayout.ATTACKER_PEASANT:
					// Each research table is indexed by that side's level in the matching
					// research.
					return worldData.Castle_Peasant_HPS * ResearchData.conscriptionBonus[research.conscription];
				case EnumLayout.CASTLE_ARCHER:
				case EnumLayout.ATTACKER_ARCHER:
					return worldData.Castle_Archer_HPS * ResearchData.longBowBonus[research.longBow];
				case EnumLayout.CASTLE_PIKEMAN:
				case EnumLayout.ATTACKER_PIKEMAN:
					return worldData.Castle_Pikeman_HPS * ResearchData.pikeBonus[research.pike];
				case EnumLayout.CASTLE_SWORDSMAN:
				case EnumLayout.ATTACKER_SWORDSMAN:
					return worldData.Castle_Swordsman_HPS * ResearchData.swordBonus[research.sword];
				case EnumLayout.CAMP_PAVILION:
					return worldData.Castle_Catapult_HPS;
				case EnumLayout.CASTLE_SKIRMISHER:
					return worldData.Castle_Wolf_HPS;
				case EnumLayout.CASTLE_KNIGHT:
					return worldData.Castle_Knight_HPS;
			}
			// This is reached only for types the switch does not list: the defending captain, or
			// any type from ATTACKER_CAPTAIN_1 upward.
			if (troop.elementType == EnumLayout.CASTLE_CAPTAIN || troop.elementType >= EnumLayout.ATTACKER_CAPTAIN_1)
			{
				return worldData.Castle_Captain_HPS;
			}
			return worldData.Castle_Peasant_HPS;
		}

		private void killTroop(BattleTroop troop, bool fire, bool arrow)
		{
			troop.dying = true;
			troop.dyingOnFire = fire;
			troop.dyingArrowAttack = arrow;
			troop.moving = troop.attackingEnemy = troop.attackingIntrastructure = false;
			troop.animFrame = 0;
			troop.animClock = 0;
			// The body leaves the layout at once so its cell is freed, but the troop stays in its
			// list until updateDying is done with it.
			castleLayout.removeTroop(troop.xPos, troop.yPos, troop.elementID);
			dyingList.Add(troop);
			if (troop.defender)
			{
				castleElementsDestroyed.Add(troop.elementID);
				// Only reinforcement and vassal troops of the four basic kinds are counted here.
				if (troop.reinforcement || troop.vassalReinforcements)
				{
					switch (troop.elementType)
					{
						case EnumLayout.CASTLE_PEASANT:
							numReinforcementPeasantsKilled++;
							break;
						case EnumLayout.CASTLE_ARCHER:
							numReinforcementArchersKilled++;
							break;
						case EnumLayout.CASTLE_PIKEMAN:
							numReinforcementPikemenKilled++;
							break;
						case EnumLayout.CASTLE_SWORDSMAN:
							numReinforcementSwordsmenKilled++;
							break;
					}
				}
			}
			if (soundTracking)
			{
				// Knights, skirmishers and catapults have their own death sounds, whatever killed
				// them.
				BattleSFX sounds = fire ? troopDeathOnFireSounds : troopDeathSounds;
				switch (troop.elementType)
				{
					case EnumLayout.CASTLE_KNIGHT:
						sounds = horseDieSounds;
						break;
					case EnumLayout.CASTLE_SKIRMISHER:
						sounds = wolfDieSounds;
						break;
					case EnumLayout.CAMP_PAVILION:
						sounds = catapultDieSounds;
						break;
				}
				sounds.Enqueue(TickValue);
			}
		}

		private bool updateDying()
		{
			bool changed = false;
			foreach (BattleTroop troop in dyingList.ToArray())
			{
				changed = true;
				troop.animClock++;
				// The death animation moves on one frame every ANIM_SPEED ticks.
				if (troop.animClock % ANIM_SPEED == 0)
				{
					troop.animFrame++;
				}
				if (troop.animClock >= DYING_TICKS)
				{
					// a map rebuild since the death may have put the body back
					castleLayout.removeTroop(troop.xPos, troop.yPos, troop.elementID);
					dyingList.Remove(troop);
					if (troop.defender)
					{
						defenderList.Remove(troop);
						troop.listRemoved = true;
					}
					else
					{
						attackerListRemove(troop);
					}
				}
			}
			return changed;
		}

		/// <summary>
		/// Damages the structure on a cell; one that reaches its hit points falls, and the maps
		/// and attacker routes are rebuilt without it.
		/// </summary>
		private bool damageBuildingAt(int x, int y, float amount, bool missile)
		{
			CastleElement found = null;
			float damage = castleLayout.damageElement(x, y, ref found, amount, missile);
			BattleBuilding building = found as BattleBuilding;
			// A negative damage or an element that is not a building means nothing was hit.
			if (damage < 0 || building == null)
			{
				return false;
			}
			if (soundTracking)
			{
				(getObstacleType(building.elementType, x, y) == OBSTACLE_WOODEN ? infraWoodSounds : infraStoneSounds).Enqueue(TickValue);
			}
			// Hitting a chest or statue records it as the treasure piece, replacing any piece
			// recorded earlier.
			if (building.elementType == CastlesCommon.CASTLE_PIECE_CHEST || building.elementType == CastlesCommon.CASTLE_PIECE_STATUE)
			{
				battleTreasureCastlePieceHit = building.elementID;
				battleTreasureCastlePieceHitType = building.elementType;
			}
			// Hit points are capped at 254, so a piece with 500 falls once its damage reaches 254,
			// while a piece with 100 falls at 100.
			if (damage < Math.Min(254, getBuildingHitPoints(building.elementType)))
			{
				return true;
			}
			// Removing from a list that does not hold the building does nothing, so the piece can
			// be dropped from all of them at once.
			buildingsList.Remove(building);
			turretList.Remove(building);
			ballistaList.Remove(building);
			bombardList.Remove(building);
			treasureList.Remove(building);
			castleElementsDestroyed.Add(building.elementID);
			numCastleInfrastructureDestroyed++;
			if (soundTracking)
			{
				int obstacle = getObstacleType(building.elementType, x, y);
				(obstacle == OBSTACLE_WOODEN ? infraWoodDestroyedSounds : CastlesCommon.isTower(building.elementType) ? infraStoneLargeDestroyedSounds : infraStoneSmallDestroyedSounds).Enqueue(TickValue);
			}
			// Order matters: the layout is rebuilt first, then the obstacle map from its cells,
			// then the attacker route from the obstacle map. The route leads to the keep, or to
			// the exits once pillagers are leaving.
			CastlesCommon.buildCastleLayoutCombatRebuild(getElementListCached(true), ref castleLayout, false);
			buildObstacleMap();
			buildAttackerRouteMap(pillageBattleMode == 0);
			return true;
		}

		private int getBuildingHitPoints(int elementType)
		{
			if (elementType >= CastlesCommon.CASTLE_PIECE_WOOD_TOWER1 && elementType <= CastlesCommon.CASTLE_PIECE_WOOD_TOWER10)
			{
				return worldData.castleHPS_WoodTower;
			}
			switch (elementType)
			{
				case CastlesCommon.CASTLE_PIECE_WOOD_WALL:
					return worldData.castleHPS_WoodWall;
				case CastlesCommon.CASTLE_PIECE_STONE_WALL:
					return worldData.castleHPS_StoneWall;
				case CastlesCommon.CASTLE_PIECE_STONE_TOWER1:
					return worldData.castleHPS_StoneTower1;
				case CastlesCommon.CASTLE_PIECE_STONE_TOWER2:
					return worldData.castleHPS_StoneTower2;
				case CastlesCommon.CASTLE_PIECE_STONE_TOWER3:
					return worldData.castleHPS_StoneTower3;
				case CastlesCommon.CASTLE_PIECE_STONE_TOWER4:
					return worldData.castleHPS_StoneTower4;
				case CastlesCommon.CASTLE_PIECE_GUARD_HOUSE:
					return worldData.castleHPS_GuardHouse;
				case CastlesCommon.CASTLE_PIECE_SMELTER:
					return worldData.castleHPS_Smelter;
				case CastlesCommon.CASTLE_PIECE_MOAT:
					return worldData.castleHPS_Moat;
				case CastlesCommon.CASTLE_PIECE_PIT:
					return worldData.castleHPS_Pit;
				case CastlesCommon.CASTLE_PIECE_GATE_HOUSE_NS:
				case CastlesCommon.CASTLE_PIECE_GATE_HOUSE_EW:
					return worldData.castleHPS_GateHouse;
				case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
				case CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
					return worldData.castleHPS_GateHouse_Wood;
				case CastlesCommon.CASTLE_PIECE_TURRET:
					return worldData.castleHPS_Turret;
				case CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER:
					return worldData.castleHPS_BallistaTower;
				case CastlesCommon.CASTLE_PIECE_TUNNEL:
					return worldData.castleHPS_Tunnel;
				case CastlesCommon.CASTLE_PIECE_BOMBARD:
					return worldData.castleHPS_Bombard;
			}
			// Any other type falls back to the 254 cap.
			return 254;
		}

		/// <summary>
		/// A battle without pillage ends when a troop reaches the keep. With pillage the clock
		/// runs once the keep is reached, then everyone still standing leaves with what they
		/// carry. Either way it is over once no fighting attacker is left on the field.
		/// </summary>
		private void checkBattleEnd()
		{
			// Without pillage, reaching the keep ends the battle at once.
			if (troopsReachedCentre && !pillageBattle)
			{
				battleEnded = true;
				return;
			}
			if (troopsReachedCentre && pillageBattleMode == 0)
			{
				// While the pillage clock runs, each living attacker on a keep gate cell is marked
				// as carrying loot.
				foreach (BattleTroop attacker in attackerList)
				{
					if (isKeepGate(attacker.xPos, attacker.yPos) && !attacker.dying)
					{
						attacker.pillageCarry = true;
					}
				}
				// When the clock runs out, fighting stops and the attacker route map turns toward
				// the exits for mode 1.
				if (--pillageClock <= 0)
				{
					pillageBattleMode = 1;
					stopAllFighting = true;
					buildAttackerRouteMap(false);
				}
			}
			else if (pillageBattleMode == 1 && pillageTimeSinceLastMove > 300)
			{
				// Leaving ends after more than 300 ticks in which no attacker has moved or left
				// the map.
				battleEnded = true;
			}
			// Any living attacker other than a catapult keeps the battle going, but catapults
			// alone do not.
			foreach (BattleTroop attacker in attackerList)
			{
				if (!attacker.dying && attacker.elementType != EnumLayout.CAMP_PAVILION)
				{
					return;
				}
			}
			// the last deaths play out before the field is counted
			battleEnded = dyingList.Count == 0;
		}
	}
}
