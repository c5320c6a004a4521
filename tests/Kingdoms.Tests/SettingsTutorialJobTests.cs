using System;
using System.Drawing;
using System.IO;
using System.Linq;
using KingdomsUnity.GameWorld.TouchFTUE;
using KingdomsUnity.Interface.TouchUIComponents.VerticalMenus;
using Xunit;

namespace Kingdoms.Tests
{
	// A setting kept over a restart, the tutorial's first quest, and the dialogs of the
	// game's error paths.
	public class SettingsTutorialJobTests
	{
		[Fact]
		public void MusicSwitchedOffInTheSettingsStaysOffAfterARestart()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				// RunUntilState returns whether the state was reached, and StateName as the
				// message shows where the run stopped instead.
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				game.Tap("Menu");
				game.Tap("Settings");
				Assert.Equal("ScreenState_Settings", game.StateName);
				game.Tap("Audio");
				game.Tap("Music");
				// A single tap on Music turns it off, and the check reads the in-memory settings
				// directly.
				Assert.False(Program.mySettings.Music);

				// Restart runs the lambda against a freshly started game, so Music must still be
				// off once the world is back.
				game.Restart(again =>
				{
					// The saved login takes the player straight back into the world.
					Assert.True(again.RunUntilState("ScreenState_WorldNormal"), again.StateName);
					Assert.False(Program.mySettings.Music);
					again.Tap("Menu");
					again.Tap("Settings");
					again.Tap("Audio");
					// On the Audio menu an item's highlight shows its on state. SFX was never
					// touched and stays highlighted, proving the menu is not simply drawn all off.
					SideNavItem music = again.Controls().OfType<SideNavItem>().First(item => item.Text == "Music");
					Assert.False(music.IsHighlighted);
					Assert.True(again.Controls().OfType<SideNavItem>().First(item => item.Text == "SFX").IsHighlighted);
				});
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void SupportMenuOpensThePrivacyPolicyInTheBrowser()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				game.Tap("Menu");
				game.Tap("Support");
				Assert.Equal("ScreenState_SupportMenu", game.StateName);

				// The engine stand-in's browser writes each page it opens to the console.
				StringWriter console = new StringWriter();
				// Output is captured only from just before the tap, so the checked text comes from
				// this Privacy Policy tap.
				Console.SetOut(console);
				game.Tap("Privacy Policy");
				Assert.Contains("Application.OpenURL: " + URLs.PrivacyPolicy, console.ToString());
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void NewPlayerGoesThroughTheTutorialToItsFirstQuest()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_PickVillage"), game.StateName);
				game.Tap("Manual");
				Assert.True(game.RunUntilState("ScreenState_PickCounty"), game.StateName);
				WorldMap world = GameEngine.Instance.World;
				// Rectangle.Contains needs the whole draw rectangle inside. A village drawn at
				// 410,310 sized 16x16 qualifies, but one starting at x 395 does not.
				Rectangle middle = new Rectangle(400, 300, 224, 168);
				int village = 0;
				// The scan has no upper bound, so some village must be drawn inside the middle
				// rectangle.
				while (!middle.Contains(world.getVillageDrawRectangle(village)))
				{
					village++;
				}
				Rectangle area = world.getVillageDrawRectangle(village);
				// Taps the centre, for example 410 + 16 / 2 = 418 across.
				game.Tap(area.X + area.Width / 2, area.Y + area.Height / 2);
				Assert.True(game.RunUntilState("ScreenState_SelectStartingCounty"), game.StateName);
				game.Tap("Place Village");

				// The advisor's welcome, the villagers and the food, then the orchard: build it and place it.
				Assert.True(game.RunUntilState("ScreenState_FTUEWelcome"), game.StateName);
				game.Tap("Continue");
				Assert.True(game.RunUntilState("ScreenState_FTUEVillagers"), game.StateName);
				game.Tap("Continue");
				Assert.True(game.RunUntilState("ScreenState_FTUEHappiness"), game.StateName);
				game.Tap("Continue");
				Assert.True(game.RunUntilState("ScreenState_FTUENeedAnOrchard"), game.StateName);
				// The first Build answers the advisor's prompt. The second, at 98, picks from the
				// build menu.
				game.Tap("Build");
				Assert.True(game.RunUntilState("ScreenState_FTUEPickOrchardFromBuildMenu"), game.StateName);
				game.Tap("Build");
				Assert.True(game.RunUntilState("ScreenState_FTUEPlaceVillageBuilding"), game.StateName);
				game.Tap("Place");

				// The orchard stands, its reward is claimed and the server has moved the tutorial on.
				Assert.True(game.RunUntilState("ScreenState_FTUEWoodAndStone"), game.StateName);
				Assert.Equal(1, GameEngine.Instance.Village.numBuildingsOfType(13));
				// Polls up to 3000 frames, because the step only moves on once the server's answer
				// arrives.
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.FTUEAdvisors.currentFTUEStep == FTUEAdvisorManager.WOODCUTTER, 3000));
			}, true, "--new-player", "--tutorial-stage=0");
		}

		[Fact]
		public void PlayerWhoLeftMidTutorialComesBackAtTheServersStage()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");

				// At stage 2, Play leads straight to this tutorial screen without a village being
				// picked first.
				Assert.True(game.RunUntilState("ScreenState_FTUENeedMoreResources"), game.StateName);
				Assert.NotNull(game.Find("Build"));
			}, true, "--tutorial-stage=2");
		}

		[Fact]
		public void SkippingTheTutorialsShowcaseBattleGoesOnToTheStarterPack()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_FTUEEpicBattle"), game.StateName);
				game.Tap("Continue");
				Assert.True(game.RunUntilState("ScreenState_FTUEEpicBattleWatch"), game.StateName);
				game.Tap("Skip");
				Assert.True(game.RunUntilState("ScreenState_FTUEStarterPackAvailable"), game.StateName);
			}, true, "--tutorial-stage=11");
		}

		[Fact]
		public void ServerThatStopsAnsweringInTheWorldShowsTheConnectionErrorAndRetryLeavesTheWorld()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				GameServer.Program.Answering = false;
				Assert.True(game.RunUntilState("ScreenState_ConnectionErrorPopup"), game.StateName);
				Assert.NotNull(game.Find("Connection Error"));

				// Answering is turned back on before Retry so the way back to the world list is
				// not blocked again.
				GameServer.Program.Answering = true;
				game.Tap("Retry");
				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);
				// Main not finished and no village loaded show that Retry left the world rather
				// than just closing the popup.
				Assert.False(Program.mainFinished);
				Assert.Null(GameEngine.Instance.Village);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void SessionEndedByTheServerShowsTheSessionErrorAndQuitsToTheWorldList()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				GameServer.GameRpc.SessionEnded = true;
				Assert.True(game.RunUntilState("ScreenState_SessionError"), game.StateName);
				Assert.NotNull(game.Find("Session Ended"));

				// SessionEnded is cleared before quitting so later calls are answered normally.
				GameServer.GameRpc.SessionEnded = false;
				game.Tap("Quit to Login Screen");
				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);
				Assert.False(Program.mainFinished);
			}, true, "--tutorial-stage=14");
		}
	}
}
