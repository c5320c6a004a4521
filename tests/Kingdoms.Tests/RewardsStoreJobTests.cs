using System;
using System.Drawing;
using System.Linq;
using KingdomsUnity.Interface.Screens;
using UnityEngine;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Jobs 29 to 34: contests, quests, daily rewards, strategy cards and packs, the store, and
	// friend invites. The profile stand-in gives the player Woodsmanship (user card 1), Apple
	// Harvest (2, rank 4) and one food pack; the billing stand-in sells 30 crowns, unpaid.
	public class RewardsStoreJobTests
	{
		[Fact]
		public void CardsScreenListsTheCardsAndPlaysOneOnTheVillage()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Cards");
				Assert.True(game.RunUntilState("ScreenState_Cards"), game.StateName);
				Assert.NotNull(game.Find("Apple Harvest"));
				game.Tap("Woodsmanship");
				Assert.True(game.RunUntilState("ScreenState_ViewCard"), game.StateName);
				game.Tap("Play Card");

				CardsManager cards = GameEngine.Instance.cardsManager;
				Assert.True(game.RunFramesUntil(() => cards.UserCardData.cards.Contains(769), 1000));
				Assert.Equal(1, InterfaceMgr.Instance.OwnSelectedVillage);
				Assert.Equal(new[] { 2 }, cards.ProfileCards.Keys.ToArray());
				Assert.Equal("ScreenState_Cards", game.StateName);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void OpeningAPackFromTheStoreAddsItsCards()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Store");
				Assert.True(game.RunUntilState("ScreenState_Store"), game.StateName);
				game.Tap("Open\nPacks");

				CardsManager cards = GameEngine.Instance.cardsManager;
				Assert.True(game.RunFramesUntil(() => cards.ProfileCards.Count == 4, 1000), game.StateName);
				Assert.Equal("ScreenState_OpenPackAdvanced", game.StateName);
				Assert.Equal("CARDTYPE_BAKING", cards.ProfileCards[101].name);
				Assert.Equal(0, GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory("FARMING"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void BuyingCrownsInTheStoreIsRefusedUnpaid()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Store");
				Assert.True(game.RunUntilState("ScreenState_Store"), game.StateName);
				game.Tap("Crowns");
				game.Tap("Buy\nCrowns");

				Assert.True(game.RunFramesUntil(() => game.Find("unpaid") != null, 3000), game.StateName);
				Assert.Equal("ScreenState_Store", game.StateName);
				Assert.Equal(0, GameEngine.Instance.World.ProfileCrowns);
				Assert.Null(Program.billingValidator.getCurrentPurchase());
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void BuyingAPackWithTooFewCrownsIsRefused()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// The food pack costs 50 crowns; the player has none.
				game.Tap("Store");
				Assert.True(game.RunUntilState("ScreenState_Store"), game.StateName);
				game.Tap("Purchase");

				Assert.True(game.RunFramesUntil(() => game.Find("Crown stocks are too low m'lord") != null, 3000), game.StateName);
				Assert.Equal("ScreenState_Store", game.StateName);
				Assert.Equal(1, GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory("FARMING"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void QuestsOpenAndTheReachedQuestsRewardIsClaimed()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Quests");
				Assert.True(game.RunUntilState("ScreenState_Quests"), game.StateName);
				CSDControl quest = null;
				Assert.True(game.RunFramesUntil(() => (quest = game.Controls().FirstOrDefault(c => c.GetType().Name == "QuestListItem")) != null, 3000));
				Rectangle last = Rectangle.Empty;
				game.RunFramesUntil(() => last == (last = quest.DrawRectangle), 300);
				game.Tap(quest);
				Assert.True(game.RunUntilState("ScreenState_QuestPopup"), game.StateName);
				game.Tap("Complete");

				Assert.True(game.RunUntilState("ScreenState_GotResourceReward"), game.StateName);
				Assert.Equal(-1, GameEngine.Instance.World.getNewQuestData().questID);
				Assert.Contains(2, GameEngine.Instance.World.getNewQuestData().completedQuests);
			}, true, "--tutorial-stage=14", "--quest-done=2");
		}

		[Fact]
		public void ThePrizeWheelSpinsATicketForItsReward()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
				WorldMap world = GameEngine.Instance.World;
				double gold = world.getCurrentGold();

				game.Tap("Prizes");
				Assert.True(game.RunUntilState("ScreenState_Wheelspins"), game.StateName);
				game.Tap("Tier 1");
				Assert.True(game.RunUntilState("ScreenState_PrizeWheel"), game.StateName);
				game.Tap("Spin");

				// The stand-in's wheel gives 500 gold.
				Assert.True(game.RunFramesUntil(() => world.getCurrentGold() >= gold + 500, 1000));
				Assert.Equal(0, world.getTickets(0));
				Assert.NotNull(game.Find("You have no spins available"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void ATourneyOpensFromTheTourneyList()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// Nothing outside the tourney screens leads to them: the list is opened as its own
				// "Past Tourneys" button does.
				Type history = typeof(InterfaceMgr).Assembly.GetType("KingdomsUnity.Interface.Screens.ScreenStates.ScreenState_ContestHistory");
				InterfaceMgr.Instance.GetTouchInterface().ChangeState((ScreenState)Activator.CreateInstance(history));
				game.Tap("Bandit hunt");

				Assert.True(game.RunUntilState("ScreenState_ViewContest"), game.StateName);
				Assert.True(game.RunFramesUntil(() => game.Find("(Score: 5)") != null, 1000));
				Assert.Equal(1, ContestManager.Instance.CurrentContest.ContestID);
				Assert.NotNull(game.Find("Show Prize Bundles"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void AFriendInviteIsSentFromTheShop()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// The shop's main menu, as its own back buttons open it; its "Invite a Friend" tile.
				Type shop = typeof(InterfaceMgr).Assembly.GetType("KingdomsUnity.Interface.Screens.ScreenStates.Menu.ScreenState_Store_MainMenu");
				InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested((ScreenState)Activator.CreateInstance(shop));
				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				CSDControl tile = null;
				Assert.True(game.RunFramesUntil(() => (tile = game.Controls().LastOrDefault(c => c.GetType().Name == "Store_MenuItem")) != null, 3000));
				game.Tap(tile);
				Assert.True(game.RunUntilState("ScreenState_Store_FriendInvite"), game.StateName);
				game.Tap("Invite!");

				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				Assert.Equal(new[] { RemoteServices.Instance.UserGuid.ToString("N") }, Program.inviteBehaviour.GetInviteTokens().ToArray());
				Assert.Equal(1, PlayerPrefs.GetInt("MYSETTINGS_QuestIAF_WaitForInvite"));
			}, true, "--tutorial-stage=14");
		}
	}
}
