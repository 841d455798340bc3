/*
 * Checks the sign-in flow of the social gaming manager against its Java side by counting login
 * requests and reading the login state after a frame step.
 */
using Android;
using UnityEngine;
using Xunit;

public class SocialTests
{
	[Fact]
	public void MoreGamesShownAtStartSignInToPlayGamesFromTheirPlayButton()
	{
		GameWorld.Start(GameWorld.NewDataFolder());

		Assert.Equal(new[] { "MyMoreGames" }, JavaMoreGames.displayed);
		// Starting the game alone sends exactly one login request.
		Assert.Equal(1, JavaSocialGamingManager.loginRequests);
		Assert.Equal(SocialGamingManager.LoginState.LoggedIn, SocialGamingManager.loginState);
	}

	[Fact]
	public void LoginSignsInOnceWhilePendingAndThenAchievementsReachPlayGames()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		SocialGamingManager.Logout();
		bool signedIn = false;
		SocialGamingManager.OnLoginSuccess = () => signedIn = true;

		SocialGamingManager.Login();
		SocialGamingManager.Login();
		// The count of 2 is the request from the start plus the first call. The second call, made
		// while the first is pending, sends nothing.
		Assert.Equal(2, JavaSocialGamingManager.loginRequests);
		World.Step();

		Assert.True(signedIn);
		Assert.Equal(SocialGamingManager.LoginState.LoggedIn, SocialGamingManager.loginState);
		AchievementController.instance.Unlock("rockstar");
		Assert.Equal(new[] { "YOUR_ACHIEVEMENT_ID_ROCKSTAR" }, JavaSocialGamingManager.unlockedAchievements);
	}

	[Fact]
	public void ARefusedSignInLeavesThePlayerLoggedOutAndTheNextLoginIsSent()
	{
		GameWorld.Start(GameWorld.NewDataFolder());
		// Set after the start, so only the next login is refused.
		JavaSocialGamingManager.refuseSignIn = true;
		bool failed = false;
		SocialGamingManager.OnLoginFailed = () => failed = true;

		SocialGamingManager.Login();
		World.Step();

		Assert.True(failed);
		Assert.Equal(SocialGamingManager.LoginState.LoggedOut, SocialGamingManager.loginState);
		AchievementController.instance.Unlock("rockstar");
		// While logged out, unlocking an achievement sends nothing.
		Assert.Empty(JavaSocialGamingManager.unlockedAchievements);
		SocialGamingManager.Login();
		// The count of 3 covers the start, the refused login and this new one, so a refusal does
		// not block later attempts.
		Assert.Equal(3, JavaSocialGamingManager.loginRequests);
	}
}
