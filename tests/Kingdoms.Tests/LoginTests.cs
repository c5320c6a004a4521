using Xunit;

namespace Kingdoms.Tests
{
	// Job 1: from the start to the world list, through the login box and the profile server.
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
	}
}
