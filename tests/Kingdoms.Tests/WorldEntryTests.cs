using System.Drawing;
using Kingdoms.Unity.Game;
using Xunit;

namespace Kingdoms.Tests
{
	// Jobs 2 to 4: entering the world, a new player's first village, and leaving the world.
	public class WorldEntryTests
	{
		[Fact]
		public void EnteringTheWorldDownloadsItAndShowsTheWorldMap()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");

				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				Assert.True(GameEngine.Instance.World.isDownloadComplete());
				Assert.True(Program.mainFinished);
				Assert.Equal(GameState.MainGameState.WORLDMAP, GameState.getInstance().MainState);
				Assert.Equal(1, GameEngine.Instance.World.numVillagesOwned());
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void NewPlayerPicksAStartCountyAndGetsAVillage()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_PickVillage"), game.StateName);
				game.Tap("Manual");
				Assert.True(game.RunUntilState("ScreenState_PickCounty"), game.StateName);

				// Tap a village near the middle of the map on show.
				WorldMap world = GameEngine.Instance.World;
				Rectangle middle = new Rectangle(400, 300, 224, 168);
				int village = 0;
				while (!middle.Contains(world.getVillageDrawRectangle(village)))
				{
					village++;
				}
				Rectangle area = world.getVillageDrawRectangle(village);
				game.Tap(area.X + area.Width / 2, area.Y + area.Height / 2);
				Assert.True(game.RunUntilState("ScreenState_SelectStartingCounty"), game.StateName);
				game.Tap("Place Village");

				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.Village != null && GameEngine.Instance.GameDisplayMode == GameEngine.GameDisplays.DISPLAY_VILLAGE, 3000), game.StateName);
				Assert.Equal(1, GameEngine.Instance.Village.VillageID);
				Assert.Equal(1, world.numVillagesOwned());
				Assert.Equal(GameState.MainGameState.VILLAGE, GameState.getInstance().MainState);
			}, true, "--new-player");
		}

		[Fact]
		public void SwappingWorldsFromTheMenuLogsOutToTheWorldList()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Menu");
				game.Tap("Swap Worlds");

				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);
				Assert.False(Program.mainFinished);
				Assert.Null(GameEngine.Instance.Village);
				Assert.NotNull(game.Find("World 1"));
			}, true, "--tutorial-stage=14");
		}
	}
}
