using System.Drawing;
using System.Linq;
using Kingdoms.Unity.Game;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Entering the world, a new player's first village, and leaving the world.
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

				// Cancelled, the map no longer keeps to the county capitals; then Manual once more.
				WorldMap world = GameEngine.Instance.World;
				game.Tap(GameHarness.PanelControl("cancelLoginButton"));
				Assert.True(game.RunUntilState("ScreenState_PickVillage"), game.StateName);
				Assert.Equal(0, world.worldMapFilter.showVillage(5));
				game.Tap("Manual");
				Assert.True(game.RunUntilState("ScreenState_PickCounty"), game.StateName);

				// Tap a village near the middle of the map on show.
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

		[Fact]
		public void VacationModeFromTheMenuLogsOutAndTheNextLoginShowsIt()
		{
			GameHarness.Run(game =>
			{
				// Vacation mode needs a 7 day premium token in play.
				GameServer.GameRpc.Premium = true;
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// Three days (the slider's least), confirmed twice.
				game.Tap("Menu");
				game.Tap("Vacation Mode");
				game.Tap("Yes");
				game.Tap("Yes");
				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);
				Assert.False(Program.mainFinished);

				// The world refuses entry while the vacation lasts, back to the world list.
				game.Tap("Play");
				Assert.True(game.RunFramesUntil(() => game.Find("Currently on vacation") != null, 3000), game.StateName);
				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);

				// The next start shows the vacation, and the world refuses entry while it lasts.
				game.Restart(again =>
				{
					Assert.True(again.RunUntilState("ScreenState_OnVacation"), again.StateName);
					Assert.True(again.RunFramesUntil(() => again.Find("Currently on vacation") != null, 3000), again.StateName);
					Assert.Equal("ScreenState_OnVacation", again.StateName);
					Assert.Contains(again.Controls().OfType<CSDLabel>(), label => label.Text.StartsWith("Vacation Mode Expires in - 3d"));
					Assert.Equal(1, GameEngine.Instance.World.NumVacationsAvailable);
				});
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void VacationModeIsRefusedToAnAccountUnder30DaysOld()
		{
			GameHarness.Run(game =>
			{
				// Premium, so the account's age alone refuses it.
				GameServer.GameRpc.Premium = true;
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Menu");
				game.Tap("Vacation Mode");
				Assert.Contains(game.Controls().OfType<CSDLabel>(), label => label.Text.EndsWith("must be at least 30 days old to be able to access Vacation Mode."));
				game.Tap("OK");

				// Back to the menu, still in the world, and nothing asked of the server.
				Assert.True(game.RunUntilState("ScreenState_NewInbox"), game.StateName);
				Assert.True(Program.mainFinished);
				Assert.Equal(0, GameServer.ProfileRpc.VacationDays);
			}, true, "--tutorial-stage=14", "--new-account");
		}
	}
}
