/*
 * Drives mail, reports, player search, avatar and shield, leaderboards and achievements through
 * GameHarness. Some controls have no text to tap them by. For these, Field walks an object's class
 * chain to a named field, and Panel, Options and the send-button lookups use it to reach the touch
 * interface's internal menus. WaitFor and Shows find controls by type name or by label prefix.
 * TapSettled and TypeInto first wait 150 frames so that a sliding menu is in place. Assertions
 * check both the screen reached and the state held by the game's managers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using KingdomsUnity.Interface.Screens;
using Stronghold.ShieldClient;
using Xunit;
using static Kingdoms.CustomSelfDrawPanel;

namespace Kingdoms.Tests
{
	// Mail, reports, player search with avatar and shield, leaderboards, achievements.
	public class SocialJobTests
	{
		private static void EnterWorld(GameHarness game)
		{
			game.SignIn("player@example.com", "kingdoms");
			game.Tap("Play");
			Assert.True(game.RunUntilState("ScreenState_WorldNormal"), game.StateName);
		}

		// A private field of the game's objects (the panel's menus are internal to the game).
		private static object Field(object owner, string name)
		{
			// Walks up through BaseType because GetField on one type does not return private
			// fields declared on its base classes. The match nearest the runtime type wins.
			for (System.Type type = owner.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (field != null)
				{
					return field.GetValue(owner);
				}
			}
			// No level has the field. Callers that cast or chain on this null then fail.
			return null;
		}

		private static object Panel()
		{
			return Field(InterfaceMgr.Instance.GetTouchInterface(), "interfacePanel");
		}

		// The icon buttons along a side menu's edge, in the order the menu adds them.
		private static List<CSDControl> Options(string menu)
		{
			// For example, Options("mailboxesMenu")[0] is the first icon that the mailbox menu
			// added.
			return (List<CSDControl>)Field(Field(Panel(), menu), "options");
		}

		private static CSDControl WaitFor(GameHarness game, System.Func<CSDControl, bool> match)
		{
			CSDControl found = null;
			// The return value of RunFramesUntil is ignored. A control that never appears comes
			// back as null, and the caller's Assert.NotNull catches it.
			game.RunFramesUntil(() => (found = game.Controls().FirstOrDefault(match)) != null, 1000);
			return found;
		}

		// Taps a control once the menu holding it has slid into place.
		private static void TapSettled(GameHarness game, CSDControl control)
		{
			game.RunFramesUntil(() => false, 150);
			game.Tap(control);
		}

		private static bool Shows(CSDControl control, string start)
		{
			// Only labels with text count. Labels may span lines, so a prefix such as "Welcome\n"
			// matches on the first line alone.
			return control is CSDLabel && ((CSDLabel)control).Text != null && ((CSDLabel)control).Text.StartsWith(start);
		}

		// Taps a text box once its menu has slid into place, then types into it.
		private static void TypeInto(GameHarness game, int box, string text)
		{
			game.RunFramesUntil(() => false, 150);
			// box counts text boxes in the order Controls returns them: 0 is the first, 1 is the
			// second.
			game.Tap(game.Controls().Where(c => c is CSDTextBoxUnity).ElementAt(box));
			game.Type(text);
		}

		[Fact]
		public void AThreadOpensAndAMailIsWrittenAndSentToAPlayer()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap("Menu");
				game.Tap("Mail");
				Assert.True(game.RunUntilState("ScreenState_MailFolder"), game.StateName);
				TapSettled(game, WaitFor(game, c => Shows(c, "Welcome\n")));
				Assert.NotNull(WaitFor(game, c => c.GetType().Name == "MessageItem"));
				Assert.NotNull(game.Find("Player2"));

				// The mailbox menu's first option opens a new draft.
				TapSettled(game, Options("mailboxesMenu")[0]);
				Assert.True(game.RunUntilState("ScreenState_DraftMail"), game.StateName);
				TypeInto(game, 0, "Hello");
				TypeInto(game, 1, "A letter");
				// The label carries the recipient count, which becomes (1) once Player2 is picked.
				game.Tap("Recipients (0)");
				Assert.True(game.RunUntilState("ScreenState_MailRecipientSearch"), game.StateName);
				TypeInto(game, 0, "Play");
				game.Tap("Player2");
				// Leaving the search screen returns to the draft.
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				Assert.True(game.RunUntilState("ScreenState_DraftMail"), game.StateName);
				Assert.NotNull(WaitFor(game, c => Shows(c, "Recipients (1)")));
				// The send button has no text, so it is taken from the draft-mail menu's field.
				TapSettled(game, (CSDControl)Field(Field(Panel(), "draftMailMenu"), "sendMailButton"));

				Assert.NotNull(WaitFor(game, c => Shows(c, "Message sent")));
				Assert.True(game.RunUntilState("ScreenState_MailFolder"), game.StateName);
				// Player2 is added to the recipient history by the send.
				Assert.Contains("Player2", MailManager.Instance.recipientHistory);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void MoreThanFortyRecipientsAreRefusedWhenSending()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				// The Reply of a thread among the player and 41 others.
				game.Tap("Menu");
				game.Tap("Mail");
				TapSettled(game, WaitFor(game, c => Shows(c, "To all\n")));
				Assert.NotNull(WaitFor(game, c => c.GetType().Name == "MessageItem"));
				// The second option is the thread's Reply, so the draft starts with the thread's
				// recipients.
				TapSettled(game, Options("mailboxesMenu")[1]);
				Assert.True(game.RunUntilState("ScreenState_DraftMail"), game.StateName);
				TypeInto(game, 1, "A letter");
				TapSettled(game, (CSDControl)Field(Field(Panel(), "draftMailMenu"), "sendMailButton"));

				// Forty recipients is the limit. The player plus 41 others goes over it.
				Assert.NotNull(WaitFor(game, c => Shows(c, "You have exceeded the maximum number of recipients(40)")));
				// 100 frames pass to show that the refusal keeps the draft screen open.
				game.RunFramesUntil(() => false, 100);
				Assert.Equal("ScreenState_DraftMail", game.StateName);
				Assert.False(MailManager.Instance.CurrentDraft.Sent);
				// The refused send leaves the draft unsent and leaves Player1 out of the recipient
				// history.
				Assert.DoesNotContain("Player1", MailManager.Instance.recipientHistory);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void AReportIsListedOpenedAndFilteredOutOnceRead()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap("Menu");
				game.Tap("Reports");
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);
				game.Tap("Research Complete");
				Assert.True(game.RunUntilState("ScreenState_ViewReport"), game.StateName);
				Assert.NotNull(WaitFor(game, c => c.GetType().Name == "TouchReportResearchLayout"));
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);

				// The newest report deleted from its popup stays gone once the reports are opened
				// again, though the server's next list still holds it, as a list answered before
				// the delete does.
				game.Tap("Report");
				Assert.True(game.RunUntilState("ScreenState_ViewReport"), game.StateName);
				// The delete button has no text, so it is found by its image.
				TapSettled(game, WaitFor(game, c => c is CSDButton && ((CSDButton)c).ImageNorm == GFXLibrary.TouchDelete));
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);
				Assert.NotNull(WaitFor(game, c => Shows(c, "No more reports")));
				// Remove returns true only once the server has recorded the prize report's
				// deletion. Taking it out makes the server's next list hold it again.
				Assert.True(game.RunFramesUntil(() => GameServer.GameRpc.DeletedReports.Remove(GameServer.GameRpc.PrizeReportID), 3000));
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				game.Tap("Reports");
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);
				Assert.NotNull(WaitFor(game, c => Shows(c, "No more reports")));
				Assert.NotNull(game.Find("Research Complete"));
				Assert.NotNull(game.Find("Village Attack - Village 2"));
				// The deleted report stays hidden even though the server listed it again.
				Assert.Null(game.Find("Report"));

				// The reports menu's first option opens the filtering screen.
				TapSettled(game, Options("reportsMenu")[0]);
				Assert.True(game.RunUntilState("ScreenState_ReportFiltering"), game.StateName);
				game.Tap("Unread Only");
				Assert.True(ReportsManager.instance.showUnreadOnly);
				InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
				Assert.True(game.RunUntilState("ScreenState_Reports"), game.StateName);
				Assert.NotNull(WaitFor(game, c => Shows(c, "No more reports")));
				// With Unread Only on, the report that was opened earlier is filtered out.
				Assert.Null(game.Find("Research Complete"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void APlayerFoundByNameShowsTheirInfo()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap("Menu");
				game.Tap("Search");
				Assert.True(game.RunUntilState("ScreenState_UserSearch"), game.StateName);
				TypeInto(game, 0, "Play");
				game.Tap("Player2");

				Assert.True(game.RunUntilState("ScreenState_UserInfo"), game.StateName);
				Assert.NotNull(WaitFor(game, c => c.GetType().Name == "UserInfoLayout"));
				Assert.NotNull(game.Find("Player2"));
				Assert.NotNull(game.Find("Send Mail"));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TheAvatarAndTheShieldAreChangedAndSaved()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap("Menu");
				game.Tap("Avatar");
				Assert.True(game.RunUntilState("ScreenState_AvatarEditor"), game.StateName);
				// The stored gender is kept so the change after Save can be compared.
				AvatarGender before = AvatarManager.Instance.StoredAvatar.Gender;
				game.Tap("Gender");
				game.Tap("Save");
				Assert.NotNull(WaitFor(game, c => Shows(c, "Avatar saved")));
				Assert.NotEqual(before, AvatarManager.Instance.StoredAvatar.Gender);

				game.Tap("Shield");
				Assert.True(game.RunUntilState("ScreenState_ShieldEditor"), game.StateName);
				Assert.NotNull(WaitFor(game, c => c.GetType().Name == "TouchShieldThumbnail"));
				object tabs = Field(Field(Panel(), "shieldEditorMenu"), "thumbnailsPanel");
				// Picks the fourth tab of the shield editor's thumbnails.
				TapSettled(game, ((List<TouchSmallButton>)Field(tabs, "TabButtons"))[3]);
				TapSettled(game, WaitFor(game, c => c.GetType().Name == "TouchShieldThumbnail"));
				game.Tap("Save");
				Assert.NotNull(WaitFor(game, c => Shows(c, "Your shield has been successfully saved!")));
				// Saving a picked thumbnail leaves the player's shield with exactly one charge.
				Assert.Single(ShieldFactory.PlayerShield.CurrentCharges);
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void ALeaderboardOpensWithItsEntries()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap("Menu");
				game.Tap("Leaderboard");
				Assert.True(game.RunUntilState("ScreenState_LeaderboardOverview"), game.StateName);
				game.Tap("View");

				Assert.True(game.RunUntilState("ScreenState_Leaderboard"), game.StateName);
				Assert.NotNull(game.Find("Points Leaderboard"));
				// Leaderboard labels begin with the position and the name, followed by a line
				// break.
				Assert.NotNull(WaitFor(game, c => Shows(c, "1 Player\n")));
				Assert.NotNull(WaitFor(game, c => Shows(c, "2 Player2\n")));
				Assert.NotNull(WaitFor(game, c => Shows(c, "3 Player3\n")));
			}, true, "--tutorial-stage=14");
		}

		[Fact]
		public void TheAchievementsOpenWithThePlayersAchievement()
		{
			GameHarness.Run(game =>
			{
				EnterWorld(game);
				game.Tap("Menu");
				game.Tap("Achievements");

				Assert.True(game.RunUntilState("ScreenState_UserAchievements"), game.StateName);
				Assert.NotNull(WaitFor(game, c => c.GetType().Name == "AchievementTile"));
				// The rank line shows once the achievements have loaded.
				Assert.NotNull(game.Find("Current Rank: Protector - Silver"));
			}, true, "--tutorial-stage=14");
		}
	}
}
