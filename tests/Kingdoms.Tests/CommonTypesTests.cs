/*
 * Exercises the shared rule code without any screen. Grid builds compressed castle grids and Fight
 * runs a CastleCombat tick by tick. Other tests cover layout placement and enclosure, and the
 * quest, map, holiday and ranking tables. Fight sets the engine loop's fixed step and runs one
 * frame before each battle starts.
 */
using System;
using System.Collections.Generic;
using CommonTypes;
using UnityEngine.Internal;
using Xunit;

namespace Kingdoms.Tests
{
	public class CommonTypesTests
	{
		// (x, y, type) triples on an empty 118 x 118 grid, run-length coded as the server sends it
		static byte[] Grid(params int[] xyType)
		{
			byte[] map = new byte[CastlesCommon.GRIDSIZE * CastlesCommon.GRIDSIZE];
			for (int i = 0; i < xyType.Length; i += 3)
			{
				// Cells are indexed row by row as y * GRIDSIZE + x; for example, (20, 58) is cell
				// 58 * 118 + 20 = 6864. A later triple for the same cell overwrites the earlier
				// one.
				map[xyType[i + 1] * CastlesCommon.GRIDSIZE + xyType[i]] = (byte)xyType[i + 2];
			}
			return CastlesCommon.compressCastleData(map);
		}

		static CastleCombat Fight(byte[] castle, byte[] defenders, byte[] attackers, WorldData world, int pillage)
		{
			EngineLoop.FixedDeltaTime = 0.04f;
			EngineLoop.RunFrame();
			CastleCombat combat = new CastleCombat();
			combat.startBattle(world, castle, null, defenders, attackers, 0, 0, 0, 0, 1, null, DateTime.Now,
				new CastleResearchData(), new CastleResearchData(), pillage, 0, 0, 0, false);
			// The 20000-tick cap bounds the loop; tests that need an outcome assert
			// hasBattleFinished or the winner afterwards.
			for (int i = 0; i < 20000 && !combat.hasBattleFinished(); i++)
			{
				combat.tick();
			}
			return combat;
		}

		/// <summary>
		/// Takes the element id from the caller, unlike the tile-based numbering in the village
		/// tests.
		/// </summary>
		static CastleElement Piece(int type, int x, int y, long id)
		{
			CastleElement e = new CastleElement();
			e.elementType = (byte)type;
			e.xPos = (byte)x;
			e.yPos = (byte)y;
			e.elementID = id;
			return e;
		}

		[Fact]
		public void UndefendedKeepFallsToAttackers()
		{
			CastleCombat combat = Fight(null, null, Grid(20, 58, 90, 20, 60, 91), new WorldData(), 0);
			Assert.True(combat.hasBattleFinished());
			Assert.True(combat.hasAttackerWon());
			Assert.True(combat.AttackersReachedCentre);
		}

		[Fact]
		public void DefendersAtTheGateKillALoneAttacker()
		{
			WorldData world = new WorldData();
			world.castle_Swordsman_AttackDamageAmount = 50;
			// Three type-71 defenders stand at x=55 on rows 57 to 59, across the row of the lone
			// attacker at (40, 58), with swordsman damage raised to 50.
			CastleCombat combat = Fight(null, Grid(55, 58, 71, 55, 57, 71, 55, 59, 71), Grid(40, 58, 90), world, 0);
			Assert.True(combat.hasBattleFinished());
			Assert.False(combat.hasAttackerWon());
			Assert.Equal(0, combat.getBattleTroopNumbers().numAttackingPeasants);
		}

		[Fact]
		public void AttackersBreakThroughAWoodenWall()
		{
			List<int> ring = new List<int>();
			for (int i = 45; i <= 72; i++)
			{
				// For each i from 45 to 72, four type-33 cells are added: on the top row (y=45),
				// the bottom row (y=72), the left column (x=45) and the right column (x=72).
				// Together they close a square ring 28 tiles on a side.
				ring.AddRange(new int[] { i, 45, 33, i, 72, 33, 45, i, 33, 72, i, 33 });
			}
			WorldData world = new WorldData();
			world.Castle_ArcherArrow_DamageDefault = 0;
			CastleCombat combat = Fight(Grid(ring.ToArray()), null, Grid(30, 58, 90), world, 0);
			Assert.True(combat.hasAttackerWon());
			Assert.True(combat.numOfCastleInfrastructureTilesDestroyed() > 0);
		}

		[Fact]
		public void PillagersCarryTheirShareOffTheField()
		{
			WorldData world = new WorldData();
			world.PillageClockBase = 10;
			world.Castle_ArcherArrow_DamageDefault = 0;
			CastleCombat combat = Fight(null, null, Grid(20, 58, 90, 20, 60, 90, 20, 62, 90), world, 2);
			Assert.True(combat.hasAttackerWon());
			// With pillage set to 2 and three attackers, between 1 and 2 percent must be carried
			// off.
			Assert.InRange(combat.pillagePercentSuccessfullyTaken(), 1, 2);
		}

		[Fact]
		public void TowersGoOverWallsButNotBesideOtherTowers()
		{
			// A type-11 piece is accepted over the type-34 piece at (40, 40) but refused two tiles
			// from the other type-11 piece at (50, 50). On that type-34 tile an archer may stand
			// but a swordsman may not.
			CastleLayout layout = CastlesCommon.buildCastleLayout(new List<CastleElement> { Piece(34, 40, 40, 1), Piece(11, 50, 50, 2) });
			Assert.True(layout.testElement(Piece(11, 40, 41, 3)));
			Assert.False(layout.testElement(Piece(11, 52, 50, 4)));
			Assert.False(layout.canPlaceDefenderHere((int)CastleElementType.defender_swordsman, 40, 40));
			Assert.True(layout.canPlaceDefenderHere((int)CastleElementType.defender_archer, 40, 40));
		}

		[Fact]
		public void OnlyAClosedRingOfWallsEnclosesTheKeep()
		{
			List<CastleElement> walls = new List<CastleElement> { Piece(1, 58, 59, 1) };
			for (int i = 45; i <= 72; i++)
			{
				walls.Add(Piece(34, i, 45, walls.Count + 1));
				walls.Add(Piece(34, i, 72, walls.Count + 1));
				walls.Add(Piece(34, 45, i, walls.Count + 1));
				walls.Add(Piece(34, 72, i, walls.Count + 1));
			}
			Assert.True(CastlesCommon.buildCastleLayout(walls).isEnclosed(false));
			// Removing (60, 45) opens a one-tile gap in the top side of the ring.
			walls.RemoveAll(e => e.xPos == 60 && e.yPos == 45);
			Assert.False(CastlesCommon.buildCastleLayout(walls).isEnclosed(false));
		}

		[Fact]
		public void QuestsComeFromTheCsvColumns()
		{
			NewQuests.NewQuestDefinition first = NewQuests.getNewQuestDef(NewQuests.CIVILIAN_GOLD_HORDE_1);
			NewQuests.NewQuestDefinition second = NewQuests.getNewQuestDef(NewQuests.CIVILIAN_GOLD_HORDE_2);
			Assert.Equal("CIVILIAN_GOLD_HORDE_1", first.tagString);
			Assert.Equal(35, first.questType);
			Assert.True(second.parameter > first.parameter);
			Assert.True(second.reward_honour > first.reward_honour);
			Assert.Null(NewQuests.getNewQuestDef(999));
		}

		[Fact]
		public void MapsAreReadInOrderWithTheirCounties()
		{
			WorldMapTypes maps = new WorldMapTypes();
			Assert.Equal(3, maps.numMapTypes());
			Assert.Equal("de.wmpData", maps.getMapData(WorldMapTypes.MAP_DEFINITION_TYPE_DE_WORLD_1).mapName);
			Assert.Equal(new int[] { 0, 1, 2 }, maps.getMapData(2).startingCounties.ToArray());
			// A map index past the three types gives an empty name rather than an exception.
			Assert.Equal(string.Empty, maps.getMapData(7).mapName);
		}

		[Fact]
		public void ChristmasRunsFromDecemberToTwelfthNight()
		{
			// Both ends are inclusive: 1 December and 6 January count, while 30 November and 7
			// January do not.
			Assert.True(HolidayPeriods.xmas(new DateTime(2024, 12, 1)));
			Assert.True(HolidayPeriods.xmas(new DateTime(2025, 1, 6)));
			Assert.False(HolidayPeriods.xmas(new DateTime(2025, 1, 7)));
			Assert.False(HolidayPeriods.xmas(new DateTime(2024, 11, 30)));
		}

		[Fact]
		public void CrownPrinceHonourGrowsToItsCap()
		{
			// Rank 2 gives 25,000,000; ranks 7 and 12 both give the cap of 50,000,000.
			Assert.Equal(25000000, Rankings.calcHonourForCrownPrince(2));
			Assert.Equal(50000000, Rankings.calcHonourForCrownPrince(7));
			Assert.Equal(50000000, Rankings.calcHonourForCrownPrince(12));
		}
	}
}
