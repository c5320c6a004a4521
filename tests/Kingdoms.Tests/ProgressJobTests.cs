using System;
using System.Drawing;
using System.Linq;
using KingdomsUnity.Interface.Screens;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Rank-up with its milestones, and veteran levels. The stand-in's world has no
	// rank sub-levels or honour thresholds, so every rank-up is a whole rank; the player has placed a
	// village, the first veteran level's goal.
	public class ProgressJobTests
	{
		[Fact]
		public void RankingUpShowsTheNewRankAndTicksItsMilestone()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Rank");
				Assert.True(game.RunUntilState("ScreenState_RankUp"), game.StateName);
				// The current rank's tile, the only one with an active "Rank Up" button.
				game.Tap(Still(game, c => c is CSDButton && ((CSDButton)c).Text.Text.Replace("\n", " ") == "Rank Up"));
				Assert.True(game.RunUntilState("ScreenState_RankUpAnimation"), game.StateName);
				// The new rank's name, from the strings loaded at the start.
				Assert.True(game.RunFramesUntil(() => game.Find("Peasant") != null, 300));
				game.Tap("Confirm");

				WorldMap world = GameEngine.Instance.World;
				Assert.True(game.RunUntilState("ScreenState_RankUp"), game.StateName);
				Assert.True(game.RunFramesUntil(() => world.getRank() == 3, 3000));

				// Nothing opens the milestones but their own popup's "Check Milestones" button: it is
				// opened as that button does. Rank 4 (counted from 1) is the first milestone.
				Type milestones = typeof(InterfaceMgr).Assembly.GetType("KingdomsUnity.Interface.Screens.ScreenState_MilestonesMenu");
				InterfaceMgr.Instance.GetTouchInterface().ChangeState((ScreenState)Activator.CreateInstance(milestones));
				Assert.True(game.RunFramesUntil(() => game.Controls().Any(c => c.GetType().Name == "MilestoneItem"), 3000));
				Assert.Equal(new[] { true, false }, game.Controls().Where(c => c.GetType().Name == "MilestoneItem").Take(2).Select(Completed));
			}, true, "--tutorial-stage=14", "--rank=2");
		}

		[Fact]
		public void TheFirstVeteranLevelIsUnlockedInTheShop()
		{
			GameHarness.Run(game =>
			{
				// The first level's "Unlock".
				OpenVeteranLevels(game);
				game.Tap(Still(game, c => c.GetType().Name == "Store_VeteranItem"));

				Assert.True(game.RunFramesUntil(() => game.Find("Veteran Level 1") != null, 3000), game.StateName);
				Assert.Equal(1, GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel);
				Assert.Equal("ScreenState_Store_VeteranMenu", game.StateName);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void AVeteranLevelWhoseGoalIsNotReachedLeadsToItsGoal()
		{
			GameHarness.Run(game =>
			{
				OpenVeteranLevels(game);

				// Level 2 asks for the rank of Yokel, not yet reached: it shows the rank-up screen
				// instead of unlocking.
				game.Tap(Still(game, c => c.GetType().Name == "Store_VeteranItem" && c.DrawRectangle.X > 0));

				Assert.True(game.RunUntilState("ScreenState_RankUp"), game.StateName);
				Assert.Equal(0, GameEngine.Instance.World.FreeCardInfo.CurrentVeteranLevel);
			}, true, "--tutorial-stage=14");
		}

		/// <summary>
		/// From the start, the shop's "Free Cards" tile (it pulses: the free card is due) once its
		/// neighbour has come in.
		/// </summary>
		private static void OpenVeteranLevels(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			game.Tap("Store");
			Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
			Still(game, c => c.GetType().Name == "Store_MenuItem" && c.DrawRectangle.X > 0);
			game.Tap(game.Controls().First(c => c.GetType().Name == "Store_MenuItem"));
			Assert.True(game.RunUntilState("ScreenState_Store_VeteranMenu"), game.StateName);
		}

		/// <summary>
		/// Whether a milestone's item shows it reached (its data is internal to the game).
		/// </summary>
		private static bool Completed(CSDControl item)
		{
			object data = item.GetType().GetProperty("MilestoneData").GetValue(item);
			return (bool)data.GetType().GetProperty("IsCompleted").GetValue(data);
		}

		/// <summary>
		/// The first shown control that matches, once it has stopped moving.
		/// </summary>
		private static CSDControl Still(GameHarness game, Func<CSDControl, bool> match)
		{
			CSDControl control = null;
			Rectangle last = Rectangle.Empty;
			Assert.True(game.RunFramesUntil(() => (control = game.Controls().FirstOrDefault(match)) != null && last == (last = control.DrawRectangle), 3000), game.StateName);
			return control;
		}
	}
}
