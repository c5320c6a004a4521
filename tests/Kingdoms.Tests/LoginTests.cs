using Xunit;

namespace Kingdoms.Tests
{
	// From the start to the world list, through the login box and the profile server.
	public class LoginTests
	{
		[Fact]
		public void SignInShowsTheWorldList()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");

				Assert.True(game.RunUntilState("ScreenState_PickWorld"), game.StateName);
				Assert.NotNull(game.Find("World 1"));
				Assert.NotNull(game.Find("Play"));
			});
		}

		[Fact]
		public void WrongPasswordIsRefusedAndLeadsBackToTheLoginBox()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "wrong");

				Assert.True(game.RunUntilState("ScreenState_ErrorMessage"), game.StateName);
				Assert.NotNull(game.Find("Error: (0) Invalid e-mail address or password"));
				game.Tap("Quit to Login Screen");
				Assert.True(game.RunUntilState("ScreenState_LoginBox"), game.StateName);
			});
		}

		[Fact]
		public void ServerThatDoesNotAnswerShowsTheConnectionError()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "kingdoms");

				Assert.True(game.RunUntilState("ScreenState_ConnectionErrorPopup"), game.StateName);
				Assert.NotNull(game.Find("Connection Error"));
			}, false);
		}

		[Fact]
		public void NewPlayerGetsAGuestAccountAndEntersTheNewWorld()
		{
			GameHarness.Run(game =>
			{
				game.RunUntilState("ScreenState_NewPlayer");
				game.Tap("I am a new player");

				// A guest with no last world skips the world list: ProfileLogin logs it in to the
				// new mobile/guest world, where the tutorial begins.
				Assert.True(game.RunUntilState("ScreenState_FTUEWelcome"), game.StateName);
				Assert.True(Program.mySettings.IsGuestAccount);
				Assert.Equal(Program.mySettings.GuestID, Program.mySettings.Username);
			});
		}

		[Fact]
		public void EmptyPasswordIsRefusedByTheLoginBox()
		{
			GameHarness.Run(game =>
			{
				game.SignIn("player@example.com", "");
				game.RunFramesUntil(() => false, 20);

				// TouchLoginBox.isValid is false, so "Sign in" starts no ProfileLogin.
				Assert.Equal("ScreenState_LoginBox", game.StateName);
				Assert.NotNull(game.Find("Password"));
				Assert.NotNull(game.Find("Sign in"));
			});
		}
	}
}
