/*
 * Drives the whole game, started by GameHarness against its local server, through military
 * screens: watching a battle, listing units on the move, recruiting and disbanding, reinforcing
 * and dismissing, and attacking an AI castle. Each test passes server arguments that set the world
 * it needs, signs in, taps Play and waits for the world map. It then moves between screens by
 * tapping text, controls found by class name or Data value, or fields of the touch panel. After
 * each tap it waits frames for the server's reply. The checks read the screen's controls as well
 * as the engine's state: the battle's troop numbers, the world's army, people and reinforcement
 * lists, and the village's peasant count.
 */
using System.Drawing;
using System.Linq;
using CommonTypes;
using KingdomsUnity.Interface.Screens;
using Xunit;

namespace Kingdoms.Tests
{
	// Watching a battle to its result, and the lists of the player's units on the move.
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

				// The battle report from the main menu's Reports, then its "View Battle".
				game.Tap("Menu");
				game.Tap("Reports");
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);
				game.Tap("Village Attack - Village 2");
				Assert.True(game.RunUntilState("ScreenState_ViewReport"), game.StateName);
				game.Tap("View Battle");

				Assert.True(game.RunUntilState("ScreenState_WatchBattle"), game.StateName);
				// The replay's troop numbers are checked on the engine's CastleCombat; they come
				// from the battle data the server returns for this report.
				CastleCombat combat = GameEngine.Instance.CastleBattle.castleCombat;
				Assert.Equal(10, combat.getBattleTroopNumbers().numAttackingPeasants);
				Assert.Equal(2, combat.getBattleTroopNumbers().numDefendingArchers);
				// The replay plays out over frames, so this wait allows far more than the default
				// 6000 frames.
				Assert.True(game.RunUntilState("ScreenState_BattleResults", 20000), game.StateName);
				Assert.True(combat.hasBattleFinished());
				// Either side may win; the result screen must show the caption that matches
				// hasAttackerWon.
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
				// The list is opened only after both armies and the person have reached the world
				// data, so it is built with all of them.
				Assert.True(game.RunFramesUntil(() => world.getArmyArray().Count == 2 && world.getPeopleArray().Count == 1, 1000));
				game.Tap("Menu");
				game.Tap("Units");
				Assert.True(game.RunUntilState("ScreenState_UnitList"), game.StateName);

				Assert.True(game.RunFramesUntil(() => game.Controls().Count(control => control.GetType().Name == "AttackListItem") == 1, 3000));
				Assert.NotNull(game.Find("Scouts"));
				// The menu's four filter buttons: scouts, monks, merchants, reinforcements.
				game.RunFramesUntil(() => false, 60);
				// The filter buttons are sorted top to bottom. Index 0, scouts, is already shown,
				// so the loop below starts at 1.
				CustomSelfDrawPanel.CSDControl[] filters = game.Controls().Where(control => control.GetType().Name == "TouchSmallButton").OrderBy(control => control.DrawRectangle.Y).ToArray();
				string[] titles = { "Scouts", "Monks", "Merchants", "Reinforcements" };
				string[] items = { "AttackListItem", "MonkListItem", "MerchantListItem", "AttackListItem" };
				for (int i = 1; i < 4; i++)
				{
					game.Tap(filters[i]);
					string title = titles[i], item = items[i];
					Assert.True(game.RunFramesUntil(() => game.Find(title) != null, 3000), title);
					// Exactly one item of the filter's type must be listed; reinforcements use the
					// same AttackListItem class as scouts.
					Assert.Single(game.Controls(), control => control.GetType().Name == item);
				}

				// Back to the merchants: once the list has settled, the merchant's load circle and its
				// number lie inside the row and the screen.
				game.Tap(filters[2]);
				CustomSelfDrawPanel.CSDControl row = null;
				Rectangle last = Rectangle.Empty;
				// The left side is read before the assignment, so last == (last = rect) is true
				// only when the row's rectangle is the same on two checks in a row.
				Assert.True(game.RunFramesUntil(() => (row = game.Controls().FirstOrDefault(control => control.GetType().Name == "MerchantListItem")) != null && last == (last = row.DrawRectangle), 3000));
				Rectangle screen = new Rectangle(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height);
				// Controls yields each control before its children, so the first resource circle
				// after the row is taken as the merchant's own.
				CustomSelfDrawPanel.CSDControl circle = game.Controls().SkipWhile(control => control != row).First(control => control is TouchResourceCircle);
				foreach (CustomSelfDrawPanel.CSDControl shown in new[] { circle, game.Controls().SkipWhile(control => control != circle).First(control => control is CustomSelfDrawPanel.CSDLabel && ((CustomSelfDrawPanel.CSDLabel)control).Text == "100") })
				{
					// Both the circle and its "100" label must lie fully inside the row and inside
					// the 1024 × 768 screen.
					Assert.True(row.DrawRectangle.Contains(shown.DrawRectangle) && screen.Contains(shown.DrawRectangle), shown.DrawRectangle + " in " + row.DrawRectangle);
				}
			}, true, "--tutorial-stage=14", "--armies");
		}

		[Fact]
		public void TroopsAreRecruitedAndDisbandedInTheVillage()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				// The map's Village button, then the village's Army button.
				game.Tap(GameHarness.PanelControl("villageButton"));
				// The state change alone is not enough: the village data must also have arrived
				// before its fields are read below.
				Assert.True(game.RunFramesUntil(() => game.StateName == "ScreenState_VillageNormal" && GameEngine.Instance.Village != null, 3000), game.StateName);
				VillageMap village = GameEngine.Instance.Village;
				game.RunFramesUntil(() => false, 30);
				game.Tap(GameHarness.PanelControl("recruitButton"));
				Assert.True(game.RunUntilState("ScreenState_Recruit"), game.StateName);

				// The peasants' tile: its "5" button, then the server's reply.
				game.RunFramesUntil(() => false, 60);
				// The button is picked by its Data value, not by its text.
				game.Tap(game.Controls().First(control => control is CustomSelfDrawPanel.CSDButton && control.Data == 5070));
				// With the same server arguments, the reinforcement test below waits for 10
				// peasants, so 15 is those 10 plus the 5 recruited.
				Assert.True(game.RunFramesUntil(() => village.m_numPeasants == 15, 3000), village.m_numPeasants.ToString());

				// Its disband button, two taps on "+", Disband.
				game.RunFramesUntil(() => false, 60);
				// Data 70 with empty text tells the disband button apart from other buttons with
				// the same Data.
				game.Tap(game.Controls().First(control => control is CustomSelfDrawPanel.CSDButton && control.Data == 70 && ((CustomSelfDrawPanel.CSDButton)control).Text.Text == ""));
				Assert.True(game.RunUntilState("ScreenState_DisbandTroops"), game.StateName);
				game.Tap("+");
				game.Tap("+");
				game.Tap("Disband");
				// Two taps on "+" disband two peasants: 15 − 2 = 13.
				Assert.True(game.RunFramesUntil(() => village.m_numPeasants == 13, 3000), village.m_numPeasants.ToString());
			}, true, "--tutorial-stage=14", "--barracks");
		}

		[Fact]
		public void TroopsReinforceAnotherVillageAndAreSentHome()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.Village != null && GameEngine.Instance.Village.m_numPeasants == 10, 3000));
				VillageMap village = GameEngine.Instance.Village;

				// The map in its reinforcement mode (5; nothing in the program sets it yet): a tap on
				// the other player's village.
				InterfaceMgr.Instance.WorldMapMode = 5;
				WorldMapJobTests.TapVillage(game, GameServer.GameRpc.OtherVillageID);
				Assert.True(game.RunUntilState("ScreenState_Reinforce"), game.StateName);
				// The map mode is put back once the reinforce screen is up, so later map taps act
				// normally.
				InterfaceMgr.Instance.WorldMapMode = 0;
				game.RunFramesUntil(() => false, 60);
				CustomSelfDrawPanel.CSDControl peasants = game.Controls().First(control => control is CustomSelfDrawPanel.CSDTrackBar);
				// A tap one pixel inside the track bar's right end moves it to its top value,
				// sending every peasant; the check below expects 0 left.
				game.Tap(peasants.DrawRectangle.Right - 1, peasants.DrawRectangle.Y + peasants.DrawRectangle.Height / 2);
				game.Tap("Send");
				WorldMap world = GameEngine.Instance.World;
				Assert.True(game.RunFramesUntil(() => village.m_numPeasants == 0 && world.getReinforcementsArray().Count == 1, 3000), village.m_numPeasants.ToString());

				// Arrived, they are sent home from the units list.
				game.Tap("Menu");
				game.Tap("Units");
				Assert.True(game.RunUntilState("ScreenState_UnitList"), game.StateName);
				game.RunFramesUntil(() => false, 60);
				// The fourth filter from the top is reinforcements, in the same order as the
				// units-list test above.
				game.Tap(game.Controls().Where(control => control.GetType().Name == "TouchSmallButton").OrderBy(control => control.DrawRectangle.Y).ElementAt(3));
				Assert.True(game.RunFramesUntil(() => game.Controls().Any(control => control.GetType().Name == "AttackListItem"), 3000));
				game.Tap(game.Controls().First(control => control.GetType().Name == "AttackListItem"));
				Assert.True(game.RunUntilState("ScreenState_DismissReinforcements"), game.StateName);
				game.Tap("Confirm");
				Assert.True(game.RunFramesUntil(() => game.Find("Reinforcements dismissed") != null, 3000));
			}, true, "--tutorial-stage=14", "--barracks");
		}

		[Fact]
		public void AnAttackPlacedOnAnAICastleIsSentAndListed()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				// The AI castle found by its id and tapped, then its "Attack".
				WorldMapJobTests.TapVillage(game, GameServer.GameRpc.AICastleID);
				Assert.True(game.RunUntilState("ScreenState_SelectAICastle"), game.StateName);
				game.Tap("Attack");
				Assert.True(game.RunUntilState("ScreenState_PlaceOffensiveTroops"), game.StateName);

				// The peasants' button, then a tap on open ground outside the castle's square.
				CastleMap castle = GameEngine.Instance.CastleAttackerSetup;
				// All 10 of the stocked peasants can still be placed.
				Assert.Equal(10, castle.getRemainingPlaceableAttackers().peasants);
				game.RunFramesUntil(() => false, 60);
				game.Tap(game.Controls().First(control => control.GetType().Name == "TouchArtButton" && control.Data == CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT));
				// The castle tile is turned into screen pixels by the castle's own camera, so the
				// tap lands on that tile at whatever zoom the screen has.
				System.Drawing.Point ground = castle.Camera.MapTileToScreenSpace(new System.Drawing.Point(30, 50));
				game.Tap(ground.X, ground.Y);
				// One tap places all 10 peasants at once.
				Assert.Equal(10, castle.getPlacedAttackers().peasants);
				// The captain's button, its power confirmed, the captain placed a little further on.
				game.Tap(game.Controls().First(control => control.GetType().Name == "TouchArtButton" && control.Data == CastlesCommon.CASTLE_UNIT_CAPTAIN_DELAY));
				game.Tap("Confirm");
				Assert.True(game.RunUntilState("ScreenState_PlaceCaptain"), game.StateName);
				game.Tap(ground.X, ground.Y + 160);
				Assert.True(game.RunUntilState("ScreenState_PlaceOffensiveTroops"), game.StateName);
				Assert.Equal(1, castle.getPlacedAttackers().captains);
				// The menu's tick, captioned "Attack".
				game.Tap(game.Controls().TakeWhile(control => control != game.Find("Attack")).Last(control => control.GetType().Name == "TouchSmallButton"));
				Assert.True(game.RunUntilState("ScreenState_SendAttack"), game.StateName);
				game.Tap("Go");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMap world = GameEngine.Instance.World;
				Assert.True(game.RunFramesUntil(() => world.getArmyArray().Count == 1, 3000));
				// Single fails unless exactly one army is listed; that army must target the AI
				// castle with the troops placed above.
				WorldMap.LocalArmyData army = world.getArmyArray().Cast<WorldMap.LocalArmyData>().Single();
				Assert.Equal(GameServer.GameRpc.AICastleID, army.targetVillageID);
				Assert.Equal(10, army.numPeasants);
				Assert.Equal(1, army.numCaptains);

				game.Tap("Menu");
				game.Tap("Attacks");
				Assert.True(game.RunUntilState("ScreenState_AttackList"), game.StateName);
				Assert.True(game.RunFramesUntil(() => game.Controls().Count(control => control.GetType().Name == "AttackListItem") == 1, 3000));
			}, true, "--tutorial-stage=14", "--stocked");
		}
	}
}
