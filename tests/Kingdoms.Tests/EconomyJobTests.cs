using System.Drawing;
using System.Linq;
using KingdomsUnity.Interface.Screens;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Research, trade and transfer, the capital's donation and building.
	public class EconomyJobTests
	{
		static void EnterWorld(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			game.RunFramesUntil(() => false, 30);
		}

		// From the world map to the parish capital, past its introduction, once its guild has loaded.
		static void EnterParishCapital(GameHarness game)
		{
			EnterWorld(game);
			game.Tap("Parish");
			Assert.True(game.RunUntilState("ScreenState_ParishFTUE"), game.StateName);
			for (int i = 0; i < 4; i++)
			{
				game.Tap("Continue");
			}
			Assert.True(game.RunFramesUntil(() => game.StateName == "ScreenState_CapitalNormal" && GameEngine.Instance.Village != null && GameEngine.Instance.Village.findBuildingType(79) != null, 3000), game.StateName);
			game.RunFramesUntil(() => false, 30);
		}

		[Fact]
		public void AResearchIsStartedAndShownInProgress()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap(GameHarness.PanelControl("researchButton"));
				Assert.True(game.RunUntilState("ScreenState_Research"), game.StateName);
				Assert.True(game.RunFramesUntil(() => game.Find("Research") != null, 3000), game.StateName);
				int type = game.Find("Research").Data;
				game.Tap("Research");

				// The stand-in's reply: under way for an hour, paid with one of the five points.
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.World.UserResearchData.research_points == 4, 3000));
				Assert.Equal(type, GameEngine.Instance.World.UserResearchData.researchingType);
				Assert.True(GameEngine.Instance.World.UserResearchData.research_completionTime > System.DateTime.Now);
			}, true, "--tutorial-stage=14", "--stocked");
		}

		// From the world map into the village, a tap on its market, Stock Exchange: the trade
		// menu from the village to its parish capital.
		static VillageMap OpenMarket(GameHarness game)
		{
			EnterWorld(game);
			game.Tap(GameHarness.PanelControl("villageButton"));
			Assert.True(game.RunFramesUntil(() => game.StateName == "ScreenState_VillageNormal" && GameEngine.Instance.Village != null && GameEngine.Instance.Village.findBuildingType(78) != null, 3000), game.StateName);
			VillageMap village = GameEngine.Instance.Village;
			game.RunFramesUntil(() => false, 30);
			Point market = village.Camera.MapTileToScreenSpace(village.findBuildingType(78).buildingLocation);
			game.Tap(market.X, market.Y);
			game.Tap("Stock Exchange");
			Assert.True(game.RunUntilState("ScreenState_TradeMenu"), game.StateName);
			return village;
		}

		[Fact]
		public void WoodIsSoldAtTheCapitalAndSentToTheSecondVillage()
		{
			GameHarness.Run(game =>
			{
				VillageMap village = OpenMarket(game);
				game.Tap("Switch to Trade");
				// Sell is enabled once the capital's exchange has answered.
				Assert.True(game.RunFramesUntil(() => game.Find("Sell") != null && game.Find("Sell").Enabled, 3000), game.StateName);
				game.Tap("Sell");
				// The stand-in sends one merchant of the five on each errand.
				Assert.True(game.RunFramesUntil(() => village.numFreeTraders() == 4, 3000), game.StateName);

				game.Tap("Change Target");
				Assert.True(game.RunUntilState("ScreenState_SelectTradeTarget"), game.StateName);
				game.Tap("Village 4");
				Assert.True(game.RunUntilState("ScreenState_TradeMenu"), game.StateName);
				game.Tap("Send");
				Assert.True(game.RunFramesUntil(() => village.numFreeTraders() == 3, 3000), game.StateName);
			}, true, "--tutorial-stage=14", "--stocked", "--market");
		}

		[Fact]
		public void NoMerchantIsSentWithAGoodTheVillageHasNoneOf()
		{
			GameHarness.Run(game =>
			{
				VillageMap village = OpenMarket(game);
				game.Tap("Change Target");
				game.Tap("Village 4");
				// The transfer opens on wood; the second filter shows food, of which the village has none.
				Assert.True(game.RunFramesUntil(() => game.Find("Send") != null && game.Find("Send").Enabled, 3000), game.StateName);
				game.RunFramesUntil(() => false, 60);
				game.Tap(game.Controls().Where(c => c.GetType().Name == "TradeFilterButton").ElementAt(1));

				Assert.True(game.RunFramesUntil(() => game.Controls().OfType<CSDLabel>().Any(l => l.Text.StartsWith("Your Village does not have enough")), 3000), game.StateName);
				Assert.Null(game.Find("Send"));
				Assert.Equal(5, village.numFreeTraders());
			}, true, "--tutorial-stage=14", "--stocked", "--market");
		}

		[Fact]
		public void WoodIsDonatedToTheParishCapitalsGuild()
		{
			GameHarness.Run(game =>
			{
				EnterParishCapital(game);
				VillageMapBuilding guild = GameEngine.Instance.Village.findBuildingType(79);
				Point tile = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(guild.buildingLocation);
				game.Tap(tile.X, tile.Y);
				game.Tap("Donate");
				Assert.True(game.RunUntilState("ScreenState_Donation"), game.StateName);
				// The first good the guild needs, wood, as much as its next level wants.
				Assert.True(game.RunFramesUntil(() => game.Controls().OfType<CSDButton>().Any(b => b.Text.Text.StartsWith("Donate") && b.Text.Text.EndsWith("1000")), 3000), game.StateName);
				game.RunFramesUntil(() => false, 60);
				game.Tap(game.Controls().OfType<CSDButton>().First(b => b.Text.Text.StartsWith("Donate") && b.Text.Text.EndsWith("1000")));

				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.Village.findBuildingType(79).capitalResourceLevels[0] == 1000, 3000), game.StateName);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void ATownHallIsBuiltInTheParishCapitalByItsSteward()
		{
			GameHarness.Run(game =>
			{
				EnterParishCapital(game);
				VillageMap capital = GameEngine.Instance.Village;
				game.Tap(GameHarness.PanelControl("buildButton"));
				Assert.True(game.RunUntilState("ScreenState_CapitalBuildMenu"), game.StateName);
				// The civil tab opens first; the town hall's (117) Build button, once its tile has come in.
				game.RunFramesUntil(() => false, 60);
				game.Tap(game.Controls().OfType<CSDButton>().Single(b => b.Data == 117));
				Assert.True(game.RunUntilState("ScreenState_PlaceVillageBuilding"), game.StateName);
				game.Tap("Place");

				Assert.True(game.RunFramesUntil(() => capital.findBuildingType(117) != null, 3000), game.StateName);
				Assert.Equal(GameServer.GameRpc.ParishCapitalID, capital.VillageID);
			}, true, "--tutorial-stage=14", "--steward");
		}
	}
}
