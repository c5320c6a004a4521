/*
 * End-to-end tests of the card, reward, quest, contest and store screens. Each test runs through
 * GameHarness.Run with --tutorial-stage=14, and some add a flag (--quest-done=2, --advent,
 * --plough) that sets up its case. A test signs in, taps controls by their shown text or control
 * type, and waits with RunUntilState or RunFramesUntil under a frame limit. It then checks the
 * outcome through engine singletons such as GameEngine.Instance, ContestManager.Instance and
 * Program. The store tests share TapShopItem, which waits until the chosen item has come in and
 * stopped moving before tapping it, because shop items slide in.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using KingdomsUnity.GameWorld.TouchFTUE;
using KingdomsUnity.Interface.Screens;
using UnityEngine;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Contests, quests, daily rewards, strategy cards and packs, the store, and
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
				// This waits up to 1000 frames for the played card to appear in
				// UserCardData.cards.
				Assert.True(game.RunFramesUntil(() => cards.UserCardData.cards.Contains(769), 1000));
				Assert.Equal(1, InterfaceMgr.Instance.OwnSelectedVillage);
				// Woodsmanship, user card 1, has left the profile cards, so only Apple Harvest's
				// key 2 remains.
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

				// The shop's "Open Packs" tile, then the food pack's.
				game.Tap("Store");
				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				// The index counts the shown Store_MenuItem controls in list order, so 4 is the
				// fifth tile.
				TapShopItem(game, "Store_MenuItem", 4);
				Assert.True(game.RunUntilState("ScreenState_Store_OpenPacks"), game.StateName);
				TapShopItem(game, "Store_CardPackItem", 0);

				CardsManager cards = GameEngine.Instance.cardsManager;
				// The profile held two cards, so a count of 4 means the pack added two. This
				// matches the two UICards awaited after Reveal.
				Assert.True(game.RunFramesUntil(() => cards.ProfileCards.Count == 4, 1000), game.StateName);
				Assert.Equal("ScreenState_OpenPackAdvanced", game.StateName);
				// Key 101 is one of the two cards the pack added.
				Assert.Equal("CARDTYPE_BAKING", cards.ProfileCards[101].name);
				// The food pack counts in FARMING (the pack-buying test finds 1 there before any
				// purchase), and opening it uses it up.
				Assert.Equal(0, GameEngine.Instance.cardPackManager.CountOwnedCardPacksInCategory("FARMING"));

				// Turned over, each card shows at its full width.
				game.Tap("Reveal");
				// Cards ease while turning over, so the check waits until both have stopped before
				// comparing their widths.
				Assert.True(game.RunFramesUntil(() => game.Controls().OfType<UICard>().Count(c => !c.IsEasing()) == 2, 600));
				Assert.All(game.Controls().OfType<UICard>(), c => Assert.Equal(InterfaceMgr.CardArtSize.Width, c.Width));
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
				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				TapShopItem(game, "Store_MenuItem", 1);
				Assert.True(game.RunUntilState("ScreenState_Store_BuyCrowns"), game.StateName);
				TapShopItem(game, "Store_CrownsItem", 0);

				// The refused purchase shows "unpaid", keeps the crowns screen, grants no crowns
				// and leaves no purchase pending in billingValidator.
				Assert.True(game.RunFramesUntil(() => game.Find("unpaid") != null, 3000), game.StateName);
				Assert.Equal("ScreenState_Store_BuyCrowns", game.StateName);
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

				// The special offer (100 crowns) is refused by the server: the crowns stay as they were.
				game.Tap("Store");
				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				TapShopItem(game, "Store_PremiumOfferItem", 0);
				Assert.True(game.RunUntilState("ScreenState_Store_ViewPremiumOffer"), game.StateName);
				TapShopItem(game, "TouchStoreButton", 0);
				Assert.True(game.RunUntilState("ScreenState_Store_ConfirmOfferPurchase"), game.StateName);
				// SkipWhile drops every control listed before the TouchStorePopup, so First takes
				// the first TouchStoreButton after it. That is the popup's button, not one of the
				// screen behind.
				game.Tap(game.Controls().SkipWhile(c => c.GetType().Name != "TouchStorePopup").First(c => c.GetType().Name == "TouchStoreButton"));
				Assert.True(game.RunFramesUntil(() => game.Find("Not enough crowns") != null, 3000), game.StateName);
				Assert.Equal(0, GameEngine.Instance.World.ProfileCrowns);
				// The back arrow has no text, so it is found by its image; tapping it returns to
				// the store's main menu.
				game.Tap(game.Controls().First(c => c is CSDButton && ((CSDButton)c).ImageNorm == GFXLibrary.store_green_arrow_left));

				// The food pack costs 50 crowns; the player has none. The popup's first button buys.
				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				TapShopItem(game, "Store_MenuItem", 2);
				Assert.True(game.RunUntilState("ScreenState_Store_BuyPacks"), game.StateName);
				TapShopItem(game, "Store_CardPackItem", 0);
				Assert.True(game.RunUntilState("ScreenState_Store_BuyPacksPopup"), game.StateName);
				game.Tap(game.Controls().SkipWhile(c => c.GetType().Name != "TouchStorePopup").First(c => c.GetType().Name == "TouchStoreButton"));

				Assert.True(game.RunFramesUntil(() => game.Find("You Don't Have Enough Crowns") != null, 3000), game.StateName);
				Assert.Equal("ScreenState_Store_BuyPacksPopup", game.StateName);
				// The count stays at the single FARMING pack the player started with, so nothing
				// was bought.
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
				// The lambda stores the found item in quest so that it can be tapped after the
				// wait.
				Assert.True(game.RunFramesUntil(() => (quest = game.Controls().FirstOrDefault(c => c.GetType().Name == "QuestListItem")) != null, 3000));
				Rectangle last = Rectangle.Empty;
				// last == (last = quest.DrawRectangle) compares the previous frame's rectangle
				// with the current one and then stores the current one. It turns true once the
				// item has not moved between two frames; the first frame compares against
				// Rectangle.Empty. The result is not asserted, so after 300 frames the tap goes
				// ahead either way.
				game.RunFramesUntil(() => last == (last = quest.DrawRectangle), 300);
				game.Tap(quest);
				Assert.True(game.RunUntilState("ScreenState_QuestPopup"), game.StateName);
				game.Tap("Complete");

				Assert.True(game.RunUntilState("ScreenState_GotResourceReward"), game.StateName);
				// Once the reward is claimed, no quest is current (questID -1), and quest 2, set
				// up by --quest-done=2, is among the completed ones.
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
				// Gold is read before the spin so the reward can be checked as an increase over
				// it.
				double gold = world.getCurrentGold();

				game.Tap("Prizes");
				Assert.True(game.RunUntilState("ScreenState_Wheelspins"), game.StateName);
				game.Tap("Tier 1");
				Assert.True(game.RunUntilState("ScreenState_PrizeWheel"), game.StateName);
				game.Tap("Spin");

				// The stand-in's wheel gives 500 gold.
				Assert.True(game.RunFramesUntil(() => world.getCurrentGold() >= gold + 500, 1000));
				// The spin uses up the tier-0 tickets, and the screen then says no spins are
				// available.
				Assert.Equal(0, world.getTickets(0));
				Assert.NotNull(game.Find("You have no spins available"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TheFreeCardIsRevealedIntoTheCards()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// The stand-in's free card is ready at once: Woodsmanship.
				game.Tap("Free!");
				// This is checked right after the tap, with no frames run, so the text must appear
				// at once.
				Assert.NotNull(game.Find("Free card ready!"));

				Assert.True(game.RunUntilState("ScreenState_GotCardReward"), game.StateName);
				Assert.Equal("CARDTYPE_WOODSMANSHIP", GameEngine.Instance.cardsManager.ProfileCards[100].name);
				// There are three profile cards: the two the player had, plus the free one under
				// key 100.
				Assert.Equal(3, GameEngine.Instance.cardsManager.ProfileCards.Count);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void ADoorOfTheAdventCalendarIsOpenedAfterSigningIn()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				// Play is not tapped here: with --advent, signing in leads straight to the
				// calendar screen.
				Assert.True(game.RunUntilState("ScreenState_AdventCalendar"), game.StateName);
				CSDControl door = null;
				// The first CSDButton listed after the AdventCalendarPopupLayout control is taken
				// as the door.
				Assert.True(game.RunFramesUntil(() => (door = game.Controls().SkipWhile(c => c.GetType().Name != "AdventCalendarPopupLayout").FirstOrDefault(c => c is CSDButton)) != null, 3000));
				// The calendar state is a private field of the screen state, so it is read by
				// reflection from m_CalendarState. It is read before the tap, so Won and Prizes
				// can be watched on that object.
				AdventCalendarState calendar = (AdventCalendarState)game.CurrentState.GetType().GetField("m_CalendarState", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game.CurrentState);
				game.Tap(door);

				// The stand-in's door holds a random card pack (prize 1).
				Assert.True(game.RunFramesUntil(() => calendar.Won, 3000));
				Assert.Equal(new[] { 1 }, calendar.Prizes);
				game.Tap("Close");
				// Closing the calendar goes on to the world picker.
				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);
			}, true, "--tutorial-stage=14", "--advent");
		}

		[Fact]
		public void TheResearchAdvisorsRewardIsCollected()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				// The Plough is researched: the research advisor's task is done.
				game.Tap("Advisors");
				Assert.True(game.RunUntilState("ScreenState_Advisors"), game.StateName);
				game.Tap("Collect");

				// Handed in, the next research task (Blacksmithing) is shown, not yet done.
				Assert.True(game.RunFramesUntil(() => game.StateName == "ScreenState_Advisors" && game.Find("Collect") == null, 3000), game.StateName);
				// The open research task is looked up by its advisor after the hand-in.
				FTUEQuest research = GameEngine.Instance.FTUEAdvisors.GetOpenTasks()[FTUEAdvisorManager.Advisor.RESEARCH];
				Assert.Contains("Blacksmithing", research.getTitle());
				Assert.False(research.isComplete());
			}, true, "--tutorial-stage=14", "--plough");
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
				// The contest view's text loads over frames, so the score is waited for rather
				// than checked at once.
				Assert.True(game.RunFramesUntil(() => game.Find("(Score: 5)") != null, 1000));
				Assert.Equal(1, ContestManager.Instance.CurrentContest.ContestID);
				Assert.NotNull(game.Find("Show Prize Bundles"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void APrizeReportShowsThePrizeOfItsTourney()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");
				game.Tap("Play");
				Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);

				game.Tap("Menu");
				game.Tap("Reports");
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);
				// This taps the first control reading Report in the list.
				game.Tap("Report");
				Assert.True(game.RunUntilState("ScreenState_ViewReport"), game.StateName);
				game.Tap("View Prizes");

				Assert.True(game.RunUntilState("ScreenState_ViewContestPrize"), game.StateName);
				// The report's prizes belong to contest 1, the same contest the tourney list
				// opens.
				Assert.Equal(1, ContestManager.Instance.CurrentContest.ContestID);
				Assert.NotNull(game.Find("Gold chest"));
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

				// The shop's "Invite a Friend" tile.
				game.Tap("Store");
				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				TapShopItem(game, "Store_MenuItem", 5);
				Assert.True(game.RunUntilState("ScreenState_Store_FriendInvite"), game.StateName);
				game.Tap("Invite!");

				Assert.True(game.RunUntilState("ScreenState_Store_MainMenu"), game.StateName);
				// The one invite token is the user's Guid in format N: 32 hex digits with no
				// hyphens.
				Assert.Equal(new[] { RemoteServices.Instance.UserGuid.ToString("N") }, Program.inviteBehaviour.GetInviteTokens().ToArray());
				// Sending the invite sets the MYSETTINGS_QuestIAF_WaitForInvite preference to 1.
				Assert.Equal(1, PlayerPrefs.GetInt("MYSETTINGS_QuestIAF_WaitForInvite"));
			}, true, "--tutorial-stage=14");
		}

		/// <summary>
		/// Taps the index-th shown shop item of the type once it has come in and stopped moving.
		/// </summary>
		private static void TapShopItem(GameHarness game, string type, int index)
		{
			CSDControl item = null;
			Rectangle last = Rectangle.Empty;
			// ElementAtOrDefault picks the index-th control of that type in list order. The &&
			// chain updates last only once the item exists and has stopped easing. So the first
			// still frame compares against Rectangle.Empty, and the next frame with an unchanged
			// rectangle ends the wait. The limit is 3000 frames.
			Assert.True(game.RunFramesUntil(() => (item = game.Controls().Where(c => c.GetType().Name == type).ElementAtOrDefault(index)) != null && !item.IsEasing() && last == (last = item.DrawRectangle), 3000), game.StateName);
			game.Tap(item);
		}
	}
}
