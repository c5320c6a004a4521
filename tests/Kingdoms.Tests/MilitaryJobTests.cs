using System;
using System.Linq;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using Xunit;

namespace Kingdoms.Tests
{
	// Jobs 9 and 10: watching a battle to its result, and the lists of the player's units on the move.
	public class MilitaryJobTests
	{
		[Fact]
		public void ABattleReplaysThroughCastleCombatToItsResult()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// The battle report, opened as the report popup's "View Battle" opens it.
				GetReport_ReturnType report = null;
				RemoteServices.Instance.set_GetReport_UserCallBack(reply => report = reply);
				RemoteServices.Instance.GetReport(2);
				Assert.True(game.RunFramesUntil(() => report != null, 3000));
				Type loadBattle = typeof(ScreenState).Assembly.GetType("KingdomsUnity.Interface.Screens.ScreenState_LoadBattle");
				InterfaceMgr.Instance.GetTouchInterface().ChangeState((ScreenState)Activator.CreateInstance(loadBattle, report));

				Assert.True(game.RunUntilState("ScreenState_WatchBattle"), game.StateName);
				CastleCombat combat = GameEngine.Instance.CastleBattle.castleCombat;
				Assert.Equal(10, combat.getBattleTroopNumbers().numAttackingPeasants);
				Assert.Equal(2, combat.getBattleTroopNumbers().numDefendingArchers);
				Assert.True(game.RunUntilState("ScreenState_BattleResults", 20000), game.StateName);
				Assert.True(combat.hasBattleFinished());
				Assert.NotNull(game.Find(combat.hasAttackerWon() ? "Attacker wins!" : "Defender wins!"));
				game.Tap("Close");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TheUnitsListShowsScoutsMonksMerchantsAndReinforcementsOnTheMove()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMap world = GameEngine.Instance.World;
				Assert.True(game.RunFramesUntil(() => world.getArmyArray().Count == 2 && world.getPeopleArray().Count == 1, 1000));
				game.Tap("Menu");
				game.Tap("Units");
				Assert.True(game.RunUntilState("ScreenState_UnitList"), game.StateName);

				Assert.True(game.RunFramesUntil(() => game.Controls().Count(control => control.GetType().Name == "AttackListItem") == 1, 3000));
				Assert.NotNull(game.Find("Scouts"));
				// The menu's four filter buttons: scouts, monks, merchants, reinforcements.
				game.RunFramesUntil(() => false, 60);
				CustomSelfDrawPanel.CSDControl[] filters = game.Controls().Where(control => control.GetType().Name == "TouchSmallButton").OrderBy(control => control.DrawRectangle.Y).ToArray();
				string[] titles = { "Scouts", "Monks", "Merchants", "Reinforcements" };
				string[] items = { "AttackListItem", "MonkListItem", "MerchantListItem", "AttackListItem" };
				for (int i = 1; i < 4; i++)
				{
					game.Tap(filters[i]);
					string title = titles[i], item = items[i];
					Assert.True(game.RunFramesUntil(() => game.Find(title) != null, 3000), title);
					Assert.Single(game.Controls(), control => control.GetType().Name == item);
				}
			}, true, "--tutorial-stage=14", "--armies");
		}
	}
}
