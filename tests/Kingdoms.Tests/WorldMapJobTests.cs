using System;
using System.Drawing;
using System.Linq;
using KingdomsUnity.Interface.Screens;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Searching the world map, inspecting map objects, attacking and scouting.
	public class WorldMapJobTests
	{
		/// <summary>
		/// From the world map: the main menu's search by village id, the id typed, "Find on map".
		/// </summary>
		private static void FindOnMap(GameHarness game, int villageID)
		{
			game.Tap("Menu");
			game.Tap("Search By Village ID");
			Assert.True(game.RunUntilState("ScreenState_FindByID"), game.StateName);
			game.RunFramesUntil(() => false, 100);
			game.Tap(game.Controls().OfType<CSDTextBoxUnity>().First());
			game.Type(villageID.ToString());
			game.Tap("Find on map");
			Assert.True(game.RunUntilState("ScreenState_FindOnMap"), game.StateName);
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
		}

		/// <summary>
		/// From the world map: the village found by its id, then tapped on the map.
		/// </summary>
		internal static void TapVillage(GameHarness game, int villageID)
		{
			FindOnMap(game, villageID);
			Rectangle area = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
			game.Tap(area.X + area.Width / 2, area.Y + area.Height / 2);
		}

		[Fact]
		public void SearchingByVillageIdCentresTheMapOnIt()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// A village in the middle of the map, away from the player's.
				FindOnMap(game, 19750);

				WorldMap world = GameEngine.Instance.World;
				Assert.Equal(world.getVillageData(19750).x, world.ScreenCentreX, 0);
				Assert.Equal(world.getVillageData(19750).y, world.ScreenCentreY, 0);
				Assert.Equal(WorldMap.ZOOM_MAX_VAL, world.WorldZoom, 1);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TappingAnAICastleOpensItsPopover()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				TapVillage(game, GameServer.GameRpc.AICastleID);

				Assert.True(game.RunUntilState("ScreenState_SelectAICastle"), game.StateName);
				Assert.Equal(GameServer.GameRpc.AICastleID, InterfaceMgr.Instance.SelectedVillage);
				Assert.True(game.RunFramesUntil(() => game.Find("Attack") != null && game.Find("Scout") != null, 3000));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void ATapElsewhereOnTheMapClosesAPopoverAndASecondTapOpensItAgain()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// Several ticks of the map: the resource strips stay at the right edge, clear of the
				// villages in the map's top band, such as the castle found.
				float start = UnityEngine.Time.time;
				game.RunFramesUntil(() => UnityEngine.Time.time > start + 4, 100000);
				Assert.InRange(GameHarness.PanelControl("worldResources").X, 0, 1023);
				Assert.InRange(GameHarness.PanelControl("worldShortcuts").X, 0, 1023);
				FindOnMap(game, GameServer.GameRpc.AICastleID);
				Rectangle castle = GameEngine.Instance.World.getVillageDrawRectangle(GameServer.GameRpc.AICastleID);
				for (int tap = 0; tap < 2; tap++)
				{
					game.Tap(castle.X + castle.Width / 2, castle.Y + castle.Height / 2);
					Assert.True(game.RunFramesUntil(() => game.Find("Attack") != null, 3000), game.StateName);

					// Open map in the bottom right corner, away from the popover by the castle.
					game.Tap(1000, 700);
					Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
					Assert.True(game.RunFramesUntil(() => game.Find("Attack") == null, 3000));
				}
			}, true, "--tutorial-stage=14");
		}
	
		[Fact]
		public void ScoutsSentToAnAICastleShowInTheUnitsList()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				TapVillage(game, GameServer.GameRpc.AICastleID);
				Assert.True(game.RunUntilState("ScreenState_SelectAICastle"), game.StateName);
				game.Tap("Scout");
				Assert.True(game.RunUntilState("ScreenState_SendScout"), game.StateName);
				game.Tap("Go");

				// Sent, the popup goes back to the world map.
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMap world = GameEngine.Instance.World;
				Assert.True(game.RunFramesUntil(() => world.getArmyArray().Count == 1, 3000));
				WorldMap.LocalArmyData scouts = world.getArmyArray().Cast<WorldMap.LocalArmyData>().Single();
				Assert.Equal(GameServer.GameRpc.AICastleID, scouts.targetVillageID);
				Assert.Equal(5, scouts.numScouts);
				Assert.Equal(0, GameEngine.Instance.Village.m_numScouts);
				game.Tap("Menu");
				game.Tap("Units");
				Assert.True(game.RunUntilState("ScreenState_UnitList"), game.StateName);
				Assert.True(game.RunFramesUntil(() => game.Controls().Count(control => control.GetType().Name == "AttackListItem") == 1, 3000));
			}, true, "--tutorial-stage=14", "--stocked");
		}
	}
}
