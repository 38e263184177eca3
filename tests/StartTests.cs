/*
 * Covers the first and later starts of the game and moving an account to another machine, checking
 * the requests sent and the panels shown. A first start opens the create-account panel. Once an
 * account exists, Restart reuses the saved preferences, so the next start goes home, or to the
 * authenticate panel first if a password was asked for at launch. Transfer and authenticate send
 * the password as the same hex digest the settings tests expect. Server replies come from the
 * answer files, with overrides passed to TestGame where a test needs a refusal or fixed header
 * numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheGameTalksToItsServer()
	{
		// The home reply is overridden with known header stats, so the header labels can be
		// checked against exact values.
		using (var game = new TestGame(("MUsers.show_home", "{\"data\": {\"top_banners\": {}}, \"header_stats\": {\"cash\": \"2500\", \"health\": \"55\"}}"))) {
			game.Do("call CreateAccountScript.CreateAccountPushed Tony");
			GameServer.Request home = game.Sent("MUsers/show_home");
			// The first home request after the account is created carries gameStart 1 and the user
			// id the server gave.
			Assert.Equal("1", home.Parameters["gameStart"]);
			Assert.Equal("5", home.Parameters["user_id"]);
			Assert.Equal("55", GameManager.instance.headerPanel.healthLabel.text);
			// The cash label groups thousands with a comma, so the string 2500 in the reply shows
			// as 2,500.
			Assert.Equal("2,500", GameManager.instance.headerPanel.cashLabel.text);
		}
	}

	[Fact]
	public void FirstStartCreatesTheAccount()
	{
		using (var game = new TestGame()) {
			// With no saved preferences, the game opens on the create-account panel before any
			// line is run.
			Assert.Contains("[panel CreateAccount]", game.host.Screen());
			string screen = game.Do("call CreateAccountScript.TOSPushed", "call CreateAccountScript.PrivacyPushed", "call CreateAccountScript.CreateAccountPushed Tony");
			GameServer.Request create = game.Sent("MUsers/create_new_user_auth_tutorial");
			Assert.Equal("Tony", create.Parameters["nickname"]);
			Assert.Equal("0", create.Parameters["reset_account"]);
			// The account is tied to the id saved in preferences under uniqID, which a later start
			// or a transfer sends again.
			Assert.Equal(PlayerPrefs.GetString("uniqID"), create.Parameters["uniqID"]);
			Assert.Contains("[panel HomeView] Home", screen);
			// With the default reply, the home screen shows cash in a short form with a K suffix.
			Assert.Contains("cashLabel: 15.00K", screen);
			Assert.Contains("diamondsLabel: 25", screen);
			// The terms and privacy buttons only open links, which show on screen as logged
			// OpenURL lines.
			Assert.Contains("[log] OpenURL: https://example.com/tos", screen);
			Assert.Contains("[log] OpenURL: https://example.com/privacy", screen);
		}
	}

	[Fact]
	public void ReturningPlayerGoesStraightHome()
	{
		using (var game = new TestGame()) {
			game.Do("call CreateAccountScript.CreateAccountPushed Tony");
			string uniqID = PlayerPrefs.GetString("uniqID");
			// Restart reuses the same preferences file, so the game finds uniqID and skips the
			// create-account panel.
			game.Restart();
			Assert.Contains("[panel HomeView] Home", game.host.Screen());
			// The returning start asks for user info with the saved uniqID, and the nickname and
			// id come back from the server.
			Assert.Equal(uniqID, game.Sent("MUsers/get_user_info").Parameters["uniqID"]);
			Assert.Equal("Tony", UserManager.instance.nickname);
			Assert.Equal(5, UserManager.instance.GetUserID());
		}
	}
}

/// <summary>
/// Each account test starts from a new machine with no account, on the create-account panel.
/// </summary>
public class AccountTests
{
	[Fact]
	public void TransferStartsTheGameAsThatPlayerOnYes()
	{
		using (var game = new TestGame()) {
			// Forgot password sends only the email, before any transfer is tried.
			game.Do("call CreateAccountScript.TransferAccountPushed", "call TransferAccountPanel.ForgotPasswordPushed tony@example.com");
			Assert.Equal("tony@example.com", game.Sent("MUsers/retrieve_password_for_transfer").Parameters["email"]);
			string screen = game.Do("call TransferAccountPanel.TransferAccountPushed tony@example.com secret");
			GameServer.Request transfer = game.Sent("MGame/transfer_account_reloaded");
			Assert.Equal(PlayerPrefs.GetString("uniqID"), transfer.Parameters["uniqID"]);
			// Transfer sends this machine's uniqID with the password as a digest, so the account
			// is moved to this machine.
			Assert.Equal("5eb65d433a752f20d1da4eb86c784c8a", transfer.Parameters["password"]);
			Assert.Contains("[panel HomeView] Home", screen);
			// After the transfer, the player's nickname equals the email that was typed.
			Assert.Equal("tony@example.com", UserManager.instance.nickname);
		}
	}

	[Fact]
	public void TransferStaysWhenTheServerSaysNo()
	{
		// The transfer reply is overridden with transfer No, so the panel must stay open and no
		// home request may follow.
		using (var game = new TestGame(("MGame.transfer_account_reloaded", "{\"transfer\": \"No\"}"))) {
			string screen = game.Do("call CreateAccountScript.TransferAccountPushed", "call TransferAccountPanel.TransferAccountPushed tony@example.com wrong");
			Assert.Contains("[panel TransferAccount]", screen);
			Assert.Null(game.Sent("MUsers/show_home"));
		}
	}

	[Fact]
	public void PasswordAtLaunchLocksTheGameUntilTheRightPassword()
	{
		using (var game = new TestGame()) {
			// Save with the last flag true asks for the password at launch, which takes effect on
			// the next start.
			game.Do("call CreateAccountScript.CreateAccountPushed Tony", "call PanelsManager.ShowPanel PanelTypeAuthentication",
				"call AutenticationPanel.Save tony@example.com secret true true");
			game.Restart();
			// The start is held on the authenticate panel, and home is not requested until the
			// password check passes.
			Assert.Contains("[panel AuthenticateAccount] Authenticate", game.host.Screen());
			Assert.Null(game.Sent("MUsers/show_home"));

			string screen = game.Do("call AuthenticateAccountPanel.SubmitButtonPushed abc secret");
			// A malformed email is refused with a message before any password check is sent.
			Assert.Contains("Please enter a valid email!", screen);
			Assert.Null(game.Sent("MUsers/check_password"));

			game.Do("call AuthenticateAccountPanel.ForgotPasswordButtonPushed tony@example.com");
			Assert.Equal("tony@example.com", game.Sent("MUsers/retrieve_password_for_transfer").Parameters["email"]);
			// The popup opened by forgot password must be closed before the next submit.
			screen = game.Do("call SimpleWithTitlePopup.OKClicked", "call AuthenticateAccountPanel.SubmitButtonPushed tony@example.com secret");
			Assert.Equal("5eb65d433a752f20d1da4eb86c784c8a", game.Sent("MUsers/check_password").Parameters["password"]);
			Assert.Contains("[panel HomeView] Home", screen);
		}
	}
}
