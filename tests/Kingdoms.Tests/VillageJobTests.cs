using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using KingdomsUnity.Interface.Screens;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Building and arranging the village, its economy, and managing villages.
	public class VillageJobTests
	{
		// Signs in, enters the world and opens the player's village from the map's Village button.
		static VillageMap EnterVillage(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			game.Tap(GameHarness.PanelControl("villageButton"));
			Assert.True(game.RunFramesUntil(() => game.StateName == "ScreenState_VillageNormal" && GameEngine.Instance.Village != null, 1000), game.StateName);
			return GameEngine.Instance.Village;
		}

		// Taps the visible control of the named class whose Data is data, once it has stopped moving.
		static void TapData(GameHarness game, string type, int data)
		{
			TapWhen(game, controls => controls.FirstOrDefault(c => c.Data == data && c.GetType().Name == type));
		}

		// Taps the control pick chooses from the visible ones, once it has stopped moving.
		static void TapWhen(GameHarness game, Func<IEnumerable<CSDControl>, CSDControl> pick)
		{
			CSDControl control = null;
			Rectangle last = Rectangle.Empty;
			Assert.True(game.RunFramesUntil(() =>
			{
				control = pick(game.Controls());
				bool still = control != null && control.DrawRectangle == last;
				last = control == null ? Rectangle.Empty : control.DrawRectangle;
				return still;
			}, 300), game.StateName);
			game.Tap(control);
		}

		// Build menu, the building's Build button, two nudges from the middle of the screen (handle
		// 0 up, 1 right, 3 left), Place. The village's buttons take a few frames to come back.
		static VillageMapBuilding Build(GameHarness game, VillageMap village, int buildingType, int nudge)
		{
			game.RunFramesUntil(() => false, 30);
			game.Tap(GameHarness.PanelControl("buildButton"));
			TapData(game, "CSDButton", buildingType);
			Assert.True(game.RunUntilState("ScreenState_PlaceVillageBuilding"), game.StateName);
			for (int i = 0; i < 2; i++)
			{
				TapData(game, "BuildingPlacementHandle", nudge);
			}
			game.Tap("Place");
			Assert.True(game.RunFramesUntil(() => village.findBuildingType(buildingType) != null, 1000), game.StateName);
			return village.findBuildingType(buildingType);
		}

		static void TapBuilding(GameHarness game, VillageMap village, VillageMapBuilding building)
		{
			Point screen = village.Camera.MapTileToScreenSpace(building.buildingLocation);
			game.Tap(screen.X, screen.Y);
		}

		[Fact]
		public void BuildingsArePlacedMovedAndRemovedInTheVillage()
		{
			GameHarness.Run(game =>
			{
				VillageMap village = EnterVillage(game);
				Build(game, village, 2, 1);
				Build(game, village, 3, 3);
				VillageMapBuilding house = Build(game, village, 1, 0);
				Point placed = house.buildingLocation;
				Assert.Equal(3, village.countBuildings());

				// Moving needs a premium token in play.
				GameEngine.Instance.cardsManager.UserCardData.premiumCard = 1;
				GameEngine.Instance.cardsManager.UserCardData.premiumCardExpiry = DateTime.Now.AddDays(1);
				TapBuilding(game, village, house);
				game.Tap("Move");
				TapData(game, "BuildingPlacementHandle", 0);
				game.Tap("Place");
				Assert.True(game.RunFramesUntil(() => house.buildingLocation != placed, 1000), game.StateName);
				Assert.Equal(new Point(placed.X, placed.Y - 1), house.buildingLocation);

				// The moved house is still selected: the first tap drops the selection, the next opens it.
				TapBuilding(game, village, house);
				TapBuilding(game, village, house);
				game.Tap("Delete");
				Assert.True(game.RunFramesUntil(() => village.findBuildingType(1) == null, 1000), game.StateName);
				Assert.Equal(2, village.countBuildings());
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TaxRationsAndAleAreRaisedOnThePopularityScreen()
		{
			GameHarness.Run(game =>
			{
				VillageMap village = EnterVillage(game);
				game.RunFramesUntil(() => false, 30);
				game.Tap(GameHarness.PanelControl("happinessButton"));
				Assert.True(game.RunUntilState("ScreenState_Popularity"), game.StateName);

				// Raise on the tax, rations and ale tiles, each once the server has the last.
				Func<int>[] levels = { () => village.m_taxLevel, () => village.m_rationsLevel, () => village.m_aleRationsLevel };
				for (int tile = 0; tile < levels.Length; tile++)
				{
					TapWhen(game, controls => controls.Where(c => c is CSDButton && ((CSDButton)c).Text.Text == "Raise").ElementAtOrDefault(tile));
					Assert.True(game.RunFramesUntil(() => Rates().ContainsKey(1) && Rates()[1][tile] == 1, 1000));
				}
				game.RunFramesUntil(() => false, 50);
				Assert.Equal(new[] { 1, 1, 1 }, Rates()[1]);
				Assert.Equal(new[] { 1, 1, 1 }, levels.Select(level => level()));
				Assert.NotNull(game.Find("Meagre Rations"));
			}, true, "--tutorial-stage=14");
		}

		// The tax, rations and ale rations the server stand-in holds for each village.
		static Dictionary<int, int[]> Rates()
		{
			return (Dictionary<int, int[]>)typeof(GameServer.GameRpc).GetField("rates", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		}

		[Fact]
		public void ABanquetIsHeldForHonour()
		{
			GameHarness.Run(game =>
			{
				VillageMap village = EnterVillage(game);
				Assert.True(game.RunFramesUntil(() => village.getResourceLevel(22) == 100, 3000));
				game.RunFramesUntil(() => false, 30);
				game.Tap(GameHarness.PanelControl("honourButton"));
				Assert.True(game.RunUntilState("ScreenState_Honour"), game.StateName);
				TapWhen(game, controls => controls.FirstOrDefault(c => c == GameHarness.PanelControl("banquetButton")));
				Assert.True(game.RunUntilState("ScreenState_Banquet"), game.StateName);

				// Craftsmanship 1 opens the first banquet: the 100 venison, for 100 more honour.
				Func<IEnumerable<CSDControl>, CSDControl> hold = controls => controls.FirstOrDefault(c => c is CSDButton && ((CSDButton)c).Text.Text.StartsWith("Hold") && c.Enabled);
				TapWhen(game, hold);
				Assert.True(game.RunFramesUntil(() => village.getResourceLevel(22) == 0, 3000), game.StateName);
				Assert.Equal(1100, GameEngine.Instance.World.getCurrentHonour(), 0);
				Assert.Equal(100, village.getResourceLevel(33));
				Assert.Null(hold(game.Controls()));
			}, true, "--tutorial-stage=14", "--stocked");
		}

		[Fact]
		public void TheVillageIsAbandoned()
		{
			GameHarness.Run(game =>
			{
				EnterVillage(game);
				game.RunFramesUntil(() => false, 30);
				game.Tap(GameHarness.PanelControl("villageSettingsButton"));
				game.Tap("Abandon");
				Assert.True(game.RunUntilState("ScreenState_AbandonVillagePopup"), game.StateName);

				// A refusal with no message of its own shows the server's error; a tap beside it leaves.
				KingdomsUnity.Interface.Screens.ScreenStates.General.ScreenState_AbandonVillagePopup.VillageAbandonCallback(new CommonTypes.VillageRename_ReturnType());
				Assert.True(game.RunFramesUntil(() => game.Find("Unknown Failure") != null, 100));
				game.Tap(5, 5);
				Assert.True(game.RunUntilState("ScreenState_VillageSettings"), game.StateName);
				game.Tap("Abandon");
				Assert.True(game.RunUntilState("ScreenState_AbandonVillagePopup"), game.StateName);
				game.Tap("Yes");

				// The server's next tick has the village without an owner: with none left, a new one is picked.
				Assert.True(game.RunUntilState("ScreenState_PickVillage"), game.StateName);
				Assert.Equal(0, GameEngine.Instance.World.numVillagesOwned());
				Assert.False(GameEngine.Instance.World.isUserVillage(GameServer.GameRpc.VillageID));
				Assert.NotNull(game.Find("Find a new village"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TheVillageIsConverted()
		{
			GameHarness.Run(game =>
			{
				VillageMap village = EnterVillage(game);
				Build(game, village, 2, 1);
				game.RunFramesUntil(() => false, 30);
				game.Tap(GameHarness.PanelControl("villageSettingsButton"));
				game.Tap("Convert");
				Assert.True(game.RunUntilState("ScreenState_ConvertVillageMenu"), game.StateName);
				TapWhen(game, controls => controls.FirstOrDefault(c => c is CSDButton && ((CSDButton)c).Text.Text == "Convert"));
				Assert.True(game.RunUntilState("ScreenState_ConvertVillagePopup"), game.StateName);
				game.Tap("Yes");

				// Once the village is loaded again, without its buildings, the popup closes.
				Assert.True(game.RunUntilState("ScreenState_ConvertVillageMenu"), game.StateName);
				Assert.NotSame(village, GameEngine.Instance.Village);
				Assert.Equal(0, GameEngine.Instance.Village.countBuildings());
			}, true, "--tutorial-stage=14");
		}

		// From the world map: the charter of village 5 tapped, Buy; the Establish Village buttons.
		static IEnumerable<CSDControl> BuyVillage(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			WorldMapJobTests.TapVillage(game, 5);
			Assert.True(game.RunUntilState("ScreenState_SelectVillageCharter"), game.StateName);
			game.Tap("Buy");
			Assert.True(game.RunUntilState("ScreenState_BuyVillage"), game.StateName);
			Assert.True(game.RunFramesUntil(() => game.Controls().Any(c => c.GetType().Name == "BuyVillageTile"), 300));
			return game.Controls().Where(c => c is CSDButton && ((CSDButton)c).Text.Text.StartsWith("Establish"));
		}

		[Fact]
		public void AVillageIsBoughtFromItsCharter()
		{
			GameHarness.Run(game =>
			{
				BuyVillage(game);
				TapWhen(game, controls => controls.FirstOrDefault(c => c is CSDButton && ((CSDButton)c).Text.Text.StartsWith("Establish") && c.Enabled));

				// The village's captain sets off to found the village.
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMap world = GameEngine.Instance.World;
				Assert.True(game.RunFramesUntil(() => world.getArmyArray().Count == 1, 3000));
				WorldMap.LocalArmyData captain = world.getArmyArray().Cast<WorldMap.LocalArmyData>().Single();
				Assert.Equal(5, captain.targetVillageID);
				Assert.Equal(GameServer.GameRpc.VillageID, captain.homeVillageID);
				Assert.Equal(0, GameEngine.Instance.Village.m_numCaptains);
			}, true, "--tutorial-stage=14", "--stocked");
		}

		[Fact]
		public void NoVillageIsBoughtWithoutACaptainAndHonour()
		{
			GameHarness.Run(game =>
			{
				List<CSDControl> establish = BuyVillage(game).ToList();
				Assert.Equal(10, establish.Count);
				Assert.All(establish, button => Assert.False(button.Enabled));
			}, true, "--tutorial-stage=14");
		}

		// Opens Rename from the village's Settings, types name (if any) and taps Confirm.
		static void Rename(GameHarness game, string name)
		{
			game.RunFramesUntil(() => false, 30);
			game.Tap(GameHarness.PanelControl("villageSettingsButton"));
			game.Tap("Rename");
			Assert.True(game.RunUntilState("ScreenState_RenameVillage"), game.StateName);
			TapData(game, "TouchTextField", 0);
			game.Type(name);
			game.Tap("Confirm");
		}

		[Fact]
		public void TheVillagesAreListedOverviewedAndRenamed()
		{
			GameHarness.Run(game =>
			{
				EnterVillage(game);
				game.Tap("Menu");
				game.Tap("Village Overview");
				Assert.True(game.RunUntilState("ScreenState_VillageOverview"), game.StateName);
				Assert.True(game.RunFramesUntil(() => game.Find("Village") != null, 3000));

				// The player's own village list: their profile, from their leaderboard entry, "View villages".
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				game.Tap("Menu");
				game.Tap("Leaderboard");
				game.Tap("View");
				TapWhen(game, controls => controls.FirstOrDefault(c => c is CSDLabel && ((CSDLabel)c).Text.StartsWith("1 Player\n")));
				game.Tap("View villages");
				Assert.True(game.RunFramesUntil(() => game.Controls().Any(c => c.GetType().Name == "SideMenuItem" && c.Data == 1), 3000), game.StateName);
				// A village picked from the list is found on the map; from there, back into it.
				game.Tap("Village");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				game.RunFramesUntil(() => false, 30);
				game.Tap(GameHarness.PanelControl("villageButton"));
				Assert.True(game.RunUntilState("ScreenState_VillageNormal"), game.StateName);

				Rename(game, "Oakham");
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.World.getVillageNameOnly(1) == "Oakham", 1000), game.StateName);
				Assert.NotNull(game.Find("Village renamed"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void ARenameWithNoNameIsNotSent()
		{
			GameHarness.Run(game =>
			{
				EnterVillage(game);
				Rename(game, "");
				game.RunFramesUntil(() => false, 100);

				Assert.Equal("ScreenState_RenameVillage", game.StateName);
				Assert.Equal("Village", GameEngine.Instance.World.getVillageNameOnly(1));
				Assert.Null(game.Find("Village renamed"));
				Assert.Null(game.Find("Rename Error"));
				Assert.False(((CSDButton)game.Controls().First(c => c is CSDButton && ((CSDButton)c).Text.Text == "Confirm")).Enabled);

				// A name typed after it enables Confirm again, and that one is sent.
				TapData(game, "TouchTextField", 0);
				game.Type("Oakham");
				game.Tap("Confirm");
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.World.getVillageNameOnly(1) == "Oakham", 1000), game.StateName);
			}, true, "--tutorial-stage=14");
		}
	}
}
