/*
 * Drives the game's political screens through GameHarness. Each test signs in, presses Play, taps
 * controls by their shown text, and waits on screen-state names or on values held by the game's
 * singletons. Each test passes flags to GameHarness.Run, such as a tutorial stage, a rank, or
 * options like --faction, --invited, --vassal-invite, --monks and --seventh-age, which set up the
 * starting data that test relies on. Shared helpers bring the game to a common starting screen.
 * Open switches to an internal screen-state type created by reflection. Most assertions pass
 * StateName as their message, so a failure shows which screen was actually reached.
 */
using System;
using System.Linq;
using Kingdoms;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Monks, capital and parish government, vassals, factions and houses, diplomacy, glory race.
	public class PoliticsJobTests
	{
		/// <summary>
		/// From the world map up to the parish capital, past its introduction.
		/// </summary>
		private static void OpenParishCapital(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			game.Tap("Parish");
			Assert.True(game.RunUntilState("ScreenState_ParishFTUE"), game.StateName);
			// Four taps on Continue page through the introduction. After that the capital's own
			// state can be reached.
			for (int i = 0; i < 4; i++)
			{
				game.Tap("Continue");
			}
			Assert.True(game.RunUntilState("ScreenState_CapitalNormal"), game.StateName);
		}

		[Fact]
		public void TheParishCapitalOpensWithItsTitheRateAndTakesAVote()
		{
			GameHarness.Run(game =>
			{
				OpenParishCapital(game);
				game.Tap("Tax");
				Assert.True(game.RunUntilState("ScreenState_CapitalTaxRate"), game.StateName);
				// Waits up to 3000 frames for the revenue button. Its text appears only once the
				// tax screen has its data.
				Assert.True(game.RunFramesUntil(() => game.Controls().OfType<CSDButton>().Any(b => b.Text.Text.StartsWith("Total tax revenue (x2)")), 3000));
				// A condition that is never true makes RunFramesUntil a plain two-frame wait. The
				// return value is ignored, and the screen settles before the tap outside the menu.
				game.RunFramesUntil(() => false, 2);
				// Tapping outside the menu closes the tax screen and returns to the capital.
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				Assert.True(game.RunUntilState("ScreenState_CapitalNormal"), game.StateName);

				game.Tap("Vote");
				Assert.True(game.RunUntilState("ScreenState_Voting"), game.StateName);
				// After the tap, the candidate's count goes from 0 of 10 to 3 of 10.
				game.Tap("Player2 (0/10)");
				Assert.True(game.RunFramesUntil(() => game.Find("Player2 (3/10)") != null, 3000));
			}, true, "--tutorial-stage=14", "--rank=3");
		}

		/// <summary>
		/// From the world map's Politics button, Create Faction, the three fields typed in.
		/// </summary>
		private static void FillInNewFaction(GameHarness game, string name, string shortName, string motto)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			game.Tap("Politics");
			Assert.True(game.RunUntilState("ScreenState_Politics"), game.StateName);
			game.Tap("Create Faction");
			Assert.True(game.RunUntilState("ScreenState_CreateFaction"), game.StateName);
			// A 150-frame wait lets the menu slide into place so the text-box taps land.
			game.RunFramesUntil(() => false, 150);
			// The boxes are matched to name, short name and motto by the order in which Controls
			// returns them.
			CSDTextBoxUnity[] boxes = game.Controls().OfType<CSDTextBoxUnity>().ToArray();
			string[] texts = { name, shortName, motto };
			for (int i = 0; i < texts.Length; i++)
			{
				// Each box is tapped first so that it takes the typed text.
				game.Tap(boxes[i]);
				game.Type(texts[i]);
			}

		}

		[Fact]
		public void AFactionIsCreatedAndThePlayerLeadsIt()
		{
			GameHarness.Run(game =>
			{
				FillInNewFaction(game, "Knights", "KNTS", "For the realm");
				game.Tap("Create");

				Assert.True(game.RunUntilState("ScreenState_Politics"), game.StateName);
				// The faction ID the server gives back for the new faction is 1.
				Assert.Equal(1, RemoteServices.Instance.UserFactionID);
				Assert.Equal("Knights", GameEngine.Instance.World.YourFaction.factionName);
			}, true, "--tutorial-stage=14", "--rank=9");
		}

		[Fact]
		public void AFactionNameShorterThanFourLettersIsRefused()
		{
			GameHarness.Run(game =>
			{
				// "Kni" has three letters. The refusal must keep the create screen open and leave
				// the player without a faction.
				FillInNewFaction(game, "Kni", "KNTS", "For the realm");
				game.Tap("Create");

				Assert.True(game.RunFramesUntil(() => game.Find("Please use a valid name for your faction.") != null, 3000));
				Assert.Equal("ScreenState_CreateFaction", game.StateName);
				Assert.Null(GameEngine.Instance.World.YourFaction);
			}, true, "--tutorial-stage=14", "--rank=9");
		}

		[Fact]
		public void TheGloryRaceIsShownFromPolitics()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				game.Tap("Politics");
				game.Tap("Glory Race");
				Assert.True(game.RunUntilState("ScreenState_GloryRace"), game.StateName);

				// One flag for each of the 20 houses in the race, tagged with its house.
				int[] flags = game.Controls().OfType<CSDExtendingPanel>().Select(flag => flag.Data).Where(house => house > 0).OrderBy(house => house).ToArray();
				// The sequences are compared element by element against 1 to 20, so a missing or
				// doubled house fails.
				Assert.Equal(Enumerable.Range(1, 20), flags);
			}, true, "--tutorial-stage=14");
		}

		/// <summary>
		/// Into the world, once its download has brought the faction data (it goes on after the map shows).
		/// </summary>
		private static void EnterWorldWithFactionData(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
			Assert.True(game.RunFramesUntil(() => GameEngine.Instance.World.isDownloadFullyComplete(), 3000));
		}

		[Fact]
		public void TheFactionLeaderInvitesAPlayerFoundByName()
		{
			GameHarness.Run(game =>
			{
				EnterWorldWithFactionData(game);
				game.Tap("Menu");
				game.Tap("Search");
				// Waits for the search menu to slide in before its text box is tapped.
				game.RunFramesUntil(() => false, 150);
				game.Tap(game.Controls().OfType<CSDTextBoxUnity>().First());
				// "Play" is typed as a prefix, and it matches Player2.
				game.Type("Play");
				game.Tap("Player2");
				Assert.True(game.RunUntilState("ScreenState_UserInfo"), game.StateName);
				game.Tap("Invite To Faction");

				Assert.True(game.RunFramesUntil(() => game.Find("Faction Invite successfully sent to Player2!") != null, 3000));
				// Single also fails if there is not exactly one member named Player2.
				Assert.Equal(CommonTypes.FactionMemberData.STATUS_INVITE_SENT, GameEngine.Instance.World.FactionMembers.Single(member => member.userName == "Player2").status);
			}, true, "--tutorial-stage=14", "--faction");
		}

		[Fact]
		public void AFactionInviteLoadedWithTheWorldIsAccepted()
		{
			GameHarness.Run(game =>
			{
				EnterWorldWithFactionData(game);
				game.Tap("Politics");
				// The "(1)" is the invite count that --invited sets up.
				game.Tap("Faction Invites (1)");
				game.Tap("Accept");
				game.Tap("Yes");

				// Accepting the invite makes faction 2 the player's faction.
				Assert.True(game.RunFramesUntil(() => RemoteServices.Instance.UserFactionID == 2, 3000));
				Assert.Equal("Faction 2", GameEngine.Instance.World.YourFaction.factionName);
			}, true, "--tutorial-stage=14", "--invited");
		}

		[Fact]
		public void TheFactionLeaderVotesForTheLeaderOfTheirHouse()
		{
			GameHarness.Run(game =>
			{
				EnterWorldWithFactionData(game);
				game.Tap("Politics");
				game.Tap("My House");
				Assert.True(game.RunUntilState("ScreenState_ViewHouseFactions"), game.StateName);
				game.RunFramesUntil(() => false, 150);
				// Single picks the radio button whose Data is 2, and fails if there is none or
				// more than one.
				game.Tap(game.Controls().OfType<KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchRadioButton>().Single(vote => vote.Data == 2));

				// The vote is confirmed by the faction's houseLeaderVote changing to 2.
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.World.YourFaction.houseLeaderVote == 2, 3000));
			}, true, "--tutorial-stage=14", "--faction");
		}

		/// <summary>
		/// Opens a screen state of the game the way its own code does (the states are internal).
		/// </summary>
		private static void Open(string state, params object[] args)
		{
			// Activator chooses the constructor that matches args. If the name is wrong, GetType
			// returns null and CreateInstance throws.
			object screen = Activator.CreateInstance(typeof(InterfaceMgr).Assembly.GetType(state), args);
			InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible((KingdomsUnity.Interface.Screens.ScreenState)screen);
		}

		[Fact]
		public void AVassalInviteIsSentToAnotherVillage()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				// Taps the other player's village on the map with the helper from the world-map
				// tests.
				WorldMapJobTests.TapVillage(game, GameServer.GameRpc.OtherVillageID);
				Assert.True(game.RunUntilState("ScreenState_SelectOtherPlayerVillage"), game.StateName);
				game.Tap("Vassal");
				Assert.True(game.RunFramesUntil(() => game.Find("Vassal Invitation") != null, 3000), game.StateName);
				game.Tap("Send");

				Assert.True(game.RunFramesUntil(() => game.Find("Invite Sent") != null, 3000));
				// Exactly one vassal request has been sent, and it is for village 2.
				Assert.Equal(2, GameEngine.Instance.vassalsManager.GetRequestsSentByYou().Single().vassalVillageID);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void AVassalInviteToTheVillageIsAcceptedAndItsLiegeLordShown()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				// The map's Village button, then the village's Vassal button.
				game.Tap(GameHarness.PanelControl("villageButton"));
				// Waits until both the village screen is open and the village itself has loaded.
				Assert.True(game.RunFramesUntil(() => game.StateName == "ScreenState_VillageNormal" && GameEngine.Instance.Village != null, 3000), game.StateName);
				game.Tap("Vassal");
				game.Tap("Current Village Vassals");
				Assert.True(game.RunUntilState("ScreenState_VassalList"), game.StateName);
				game.Tap("Request from: Player2");
				Assert.True(game.RunUntilState("ScreenState_VassalInvitePopup"), game.StateName);
				game.Tap("Ok!");

				// Village 2 becomes the liege lord once the invite is accepted.
				Assert.True(game.RunFramesUntil(() => GameEngine.Instance.vassalsManager.GetLiegeLord().villageID == 2, 3000));
				Assert.True(game.RunUntilState("ScreenState_VassalList"), game.StateName);
				// A two-frame wait before tapping outside the menu, as on the tax screen.
				game.RunFramesUntil(() => false, 2);
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				Assert.True(game.RunUntilState("ScreenState_VillageNormal"), game.StateName);
				game.Tap("Vassal");
				Assert.True(game.RunFramesUntil(() => game.Find("The Liege Lord of this Village is: Player2") != null, 3000));
			}, true, "--tutorial-stage=14", "--vassal-invite");
		}

		[Fact]
		public void AMonkIsSentToAnotherPlayersVillage()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMapJobTests.TapVillage(game, GameServer.GameRpc.OtherVillageID);
				Assert.True(game.RunUntilState("ScreenState_SelectOtherPlayerVillage"), game.StateName);
				game.Tap("Monks");
				game.Tap("Go");

				Assert.True(game.RunFramesUntil(() => game.Find("Monks dispatched") != null, 3000));
				int atHome = 0;
				// With these arguments the count is one with none at home, so the monk is away.
				Assert.Equal(1, GameEngine.Instance.World.countVillagePeople(1, 4, ref atHome));
				Assert.Equal(0, atHome);
			}, true, "--tutorial-stage=14", "--monks");
		}

		[Fact]
		public void AnotherPlayerIsMadeAnEnemyAndListedUnderEnemies()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMapJobTests.TapVillage(game, GameServer.GameRpc.OtherVillageID);
				// The owner's name shows once the popover has loaded the owner's details.
				Assert.True(game.RunFramesUntil(() => game.Find("(Player2)") != null, 3000), game.StateName);
				game.Tap("Relation");
				game.Tap("Set As Enemy");

				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				// Setting the player as an enemy makes the relationship with user 2 read -1.
				Assert.Equal(-1, GameEngine.Instance.World.getUserRelationship(2));
				// The diplomacy screen is opened directly through its internal state type.
				Open("KingdomsUnity.Interface.Screens.ScreenStates.General.ScreenState_ManageDiplomacy");
				Assert.True(game.RunFramesUntil(() => game.Find("Player2") != null, 3000), game.StateName);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TheRoyalTowerPanelOffersTheEndOfTheWorldOnlyToTheHouseHoldingEveryTower()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				// The royal tower box on the left of a seventh-age world's map.
				game.Tap(45, 300);
				Assert.True(game.RunUntilState("ScreenState_EndWorld"), game.StateName);
				// The return value is ignored. If the button never appears, the cast below fails.
				game.RunFramesUntil(() => game.Find("End World") != null, 3000);

				// End World stays disabled because the player's house does not hold every tower.
				Assert.False(((CSDButton)game.Find("End World")).Enabled);
				game.Tap("Find Royal Towers");
				Assert.True(game.RunUntilState("ScreenState_FindRoyalTowers"), game.StateName);
			}, true, "--tutorial-stage=14", "--seventh-age");
		}
	}
}
