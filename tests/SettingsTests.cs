/*
 * Drives the settings, account-reset and authentication panels through typed host lines after an
 * account is created, then checks the requests the server received, what the screen shows and the
 * user state. Each test builds its own TestGame, so saved preferences and server memory start
 * empty and are deleted on dispose. Tests that need a different server reply pass a Class.event
 * override to the constructor. Sent returns only the most recent request of a class and event, so
 * a check after a repeated action sees the last one.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Creating an account is the first step of each test here, because the settings panels are
	/// opened for a signed-in player whose id shows as 5.
	/// </summary>
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void SettingsShowAndSendTheChoices()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeSettings");
			// Opening the settings panel asks the server for the current settings, and the id and
			// sound labels checked below are read only after the panel is shown.
			Assert.NotNull(game.Sent("MUtils/settings_details"));
			Assert.Contains("userIDLabel: 5", screen);
			Assert.Contains("sound: 1", screen);
			// All seven lines run in order before the screen is read. The last two open the
			// services view and press the bank button, so the log check below can show that sound,
			// switched off first, stays silent.
			screen = game.Do("call SettingsPanel.ChangeShowAvatars false", "call SettingsPanel.ChangeSound false", "call SettingsPanel.IncreaseForumFont",
				"call SettingsPanel.RestartTutorial", "call SettingsPanel.SavePushNotifications true false true", "call PanelsManager.ShowPanel PanelTypeHomeView_Services", "call HomeViewPanel_Services.BankButtonPushed");
			Assert.Equal("0", game.Sent("MSettings/set_show_avatars").Parameters["on"]);
			Assert.Equal("0", game.Sent("MSettings/set_sound").Parameters["on"]);
			// One increase takes the starting forum font to 15, and the same 15 is checked on the
			// user state below and again after the restart.
			Assert.Equal("15", game.Sent("MSettings/set_forum_font").Parameters["font"]);
			Assert.NotNull(game.Sent("MTutorial/enable_tutorial"));
			GameServer.Request push = game.Sent("MUtils/set_user_notifications");
			// The flags typed as true false true come back as the strings 1, 0, 1, in the same
			// order as the three parameters.
			Assert.Equal(("1", "0", "1"), (push.Parameters["push_enabled"], push.Parameters["news_generic_enabled"], push.Parameters["pm_enabled"]));
			Assert.False(UserManager.instance.showAvatars);
			Assert.False(UserManager.instance.soundON);
			Assert.Equal(15, UserManager.instance.forumFont);
			Assert.DoesNotContain("Sound: bank_access", UnityEngine.Debug.messages);

			// Restart keeps the preferences file and server memory, so the sound and font choices
			// must still hold on the second start.
			game.Restart();
			game.Do("call PanelsManager.ShowPanel PanelTypeOtherPlayerProfile 44");
			Assert.Equal((false, 15), (UserManager.instance.soundON, UserManager.instance.forumFont));
			// With avatars off, showing the profile of player 44 must not ask the server for an
			// image whose name holds that player's name.
			Assert.DoesNotContain(game.host.server.Requests, r => r.Event == "get_image" && r.Parameters["name"].Contains("vinnie"));
		}
	}

	[Fact]
	public void ResetOpensTheCreateAccountPanelInResetMode()
	{
		using (var game = new TestGame()) {
			// Pressing reset only opens a confirm popup with the warning text. The reset check is
			// sent after OK.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeSettings", "call SettingsPanel.ResetaccountButtonPressed");
			Assert.Contains("bodyTextLabel: Resetting starts you over", screen);
			screen = game.Do("call ConfirmPopup.OKClicked");
			Assert.NotNull(game.Sent("MUsers/validate_reset"));
			Assert.Contains("[panel CreateAccount]", screen);
			// In reset mode the create-account panel hides its transfer button, so a reset leads
			// only to a new account.
			Assert.False(game.Active<CreateAccountScript>().transferAccount.gameObject.activeSelf);
			game.Do("call CreateAccountScript.CreateAccountPushed Tony");
			// The new account after a reset is created with reset_account 1, while a first start
			// sends 0.
			Assert.Equal("1", game.Sent("MUsers/create_new_user_auth_tutorial").Parameters["reset_account"]);
		}
	}

	[Fact]
	public void RefusedResetShowsTheReasonAndCancelSendsNothing()
	{
		// The reset check is overridden to refuse with a reason, so OK below must leave the player
		// on settings with that reason shown.
		using (var game = new TestGame(("MUsers.validate_reset", "{\"do_reset\": \"0\", \"details\": \"Your account can be reset once a week.\"}"))) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeSettings", "call SettingsPanel.ResetaccountButtonPressed", "call ConfirmPopup.CancelClicked");
			// Cancel on the confirm popup sends nothing, so no reset check has been recorded yet.
			Assert.Null(game.Sent("MUsers/validate_reset"));
			string screen = game.Do("call SettingsPanel.ResetaccountButtonPressed", "call ConfirmPopup.OKClicked");
			Assert.Contains("[panel Settings]", screen);
			Assert.Contains("Your account can be reset once a week.", screen);
		}
	}

	[Fact]
	public void AuthenticationSettingsSaveTheEmailAndPasswordHash()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeAuthentication");
			Assert.NotNull(game.Sent("MUsers/get_authentication_settings"));
			Assert.Contains("mainLabel: With an email", game.Do("call AutenticationPanel.WhyEmailPressed"));
			// Save takes the email, the password and two flags. Here true false become auth_opt_in
			// 1 and ask_for_pass 0.
			string screen = game.Do("call WebViewPopup.OKClicked", "call AutenticationPanel.Save tony@example.com secret true false");
			GameServer.Request save = game.Sent("MUsers/change_security_settings");
			Assert.Equal("tony@example.com", save.Parameters["email"]);
			// The password is not sent as typed but as a fixed 32-digit hex digest, and other
			// tests expect the same digest for this password.
			Assert.Equal("5eb65d433a752f20d1da4eb86c784c8a", save.Parameters["password"]);
			Assert.Equal(("1", "0"), (save.Parameters["auth_opt_in"], save.Parameters["ask_for_pass"]));
			Assert.Equal("tony@example.com", game.Active<AutenticationPanel>().emailTextfield.value);
			Assert.Contains("emailText: tony@example.com", screen);
			// An empty password is sent as an empty string, not as a digest.
			game.Do("call AutenticationPanel.Save tony@example.com \"\" false true");
			Assert.Equal("", game.Sent("MUsers/change_security_settings").Parameters["password"]);
		}
	}
}
