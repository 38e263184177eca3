/*
 * Checks the app shell: moving between home menus and back, the header stats and their refill
 * popups, timers, help, server result and alert popups, network failures with retry, the request
 * queue, and pause and resume. Every test builds a TestGame, optionally with pairs of class.event
 * and reply text that replace canned answers. It then feeds script lines through game.Do and reads
 * the returned screen text, the requests the test server recorded and fields of the live managers.
 * game.host.server lists the recorded requests and can be cleared or stopped, and
 * LocalNotification.scheduled shows what a pause scheduled. One check moves a stored private time
 * back through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BootTests
{
	const string Create = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void MenusOpenAndGoBack()
	{
		using (var game = new TestGame()) {
			// Creating the account lands on home, whose banner strip joins the server's banners
			// with bars.
			Assert.Contains("[banners] Double cash weekend | Cartel wars start Friday", game.Do(Create));
			foreach (string menu in new[] { "Economy", "Casino", "People", "InfoLinks", "CartelWars", "Assignments" })
				Assert.Contains("[panel HomeView_" + menu + "]", game.Do("call PanelsManager.ShowPanel PanelTypeHomeView_" + menu));
			string screen = game.Do("call PanelsManager.ShowPanel PanelTypeHomeView_Services");
			Assert.NotNull(game.Sent("MHomeView/services_details"));
			// Away from home, the header shows the panel title and a Back button.
			Assert.Contains("titleLabel: Services | label: Back", screen);
			Assert.Contains("label: Capo forum", screen);
			// The Capo forum row is listed, but no moderators' forum row is.
			Assert.DoesNotContain("Moderators forum", screen);
			// Showing Economy twice adds one history entry, so the first Back returns to Services
			// and the next to Assignments.
			game.Do("call PanelsManager.ShowPanel PanelTypeHomeView_Economy", "call PanelsManager.ShowPanel PanelTypeHomeView_Economy");
			Assert.Contains("[panel HomeView_Services]", game.Do("call HeaderPanel.BackButtonPressed"));
			Assert.Contains("[panel HomeView_Assignments]", game.Do("call HeaderPanel.BackButtonPressed"));
			// Seven swipes step back through the rest of the history to Home, where the header has
			// no Back button.
			screen = game.Do("swipe", "swipe", "swipe", "swipe", "swipe", "swipe", "swipe");
			Assert.Contains("[panel HomeView] Home", screen);
			Assert.DoesNotContain("Back", screen);
		}
	}

	[Fact]
	public void AnAccountScreenPutsThePanelItReplacesBack()
	{
		using (var game = new TestGame()) {
			// Confirming an account reset from settings returns to the account creation screen.
			game.Do(Create, "call PanelsManager.ShowPanel PanelTypeSettings", "call SettingsPanel.ResetaccountButtonPressed", "call ConfirmPopup.OKClicked");
			Assert.Contains("[panel CreateAccount]", game.host.Screen());
			// Creating the account again and moving on from settings should leave no earlier panel
			// behind.
			string screen = game.Do(Create, "call PanelsManager.ShowPanel PanelTypeSettings", "call PanelsManager.ShowPanel PanelTypeHomeView_Services");
			Assert.Contains("[panel HomeView_Services]", screen);
			// the scroll view holds only the panel shown
			Assert.Equal(new[] { "HomeView_Services" }, PanelsManager.instance.mainScrollView.transform.Cast<Transform>().Select(t => t.name));
		}
	}

	[Fact]
	public void InfoLinksOpenTheGameUrls()
	{
		using (var game = new TestGame()) {
			game.Do(Create, "call PanelsManager.ShowPanel PanelTypeHomeView_InfoLinks");
			// Each link button logs the URL it opens.
			string screen = game.Do("call HomeViewPanel_InfoLinks.OpenWebsite", "call HomeViewPanel_InfoLinks.OpenFacebookPage", "call HomeViewPanel_InfoLinks.OpenTwitter",
				"call HomeViewPanel_InfoLinks.OpenTOS", "call HomeViewPanel_InfoLinks.OpenPrivacy", "call HomeViewPanel_InfoLinks.OpenFAQ", "call HomeViewPanel_InfoLinks.OpenWiki");
			foreach (string url in new[] { "", "/facebook", "/twitter", "/tos", "/privacy", "/faq", "/wiki" })
				Assert.Contains("[log] OpenURL: https://example.com" + url + "\n", screen + "\n");
		}
	}

	[Fact]
	public void HeaderShowsTheStatsAndItsPopupsRefill()
	{
		// Header stats served at start: 2,500,000 cash, 1,234 diamonds, health 30 of 100, stamina
		// 5 of 50, heat 40 and the player in jail.
		string stats = "{\"cash\": \"2500000\", \"rc\": \"1234\", \"health\": \"30\", \"max_health\": \"100\", \"stamina\": \"5\", \"max_stamina\": \"50\", \"heat\": \"40\", \"in_jail\": \"1\", \"news_count\": \"3\", \"crew_count\": \"2\"}";
		using (var game = new TestGame(("header_stats", stats))) {
			string screen = game.Do(Create);
			HeaderPanel header = GameManager.instance.headerPanel;
			// Cash of 2500000 is shortened to 2.500M, with three decimals.
			Assert.Contains("healthLabel: 30 | healthMaxLabel: /100 | staminaLabel: 5 | staminaMaxLabel: /50 | cashLabel: 2.500M", screen);
			Assert.Contains("diamondsLabel: 1,234 | bustedLabel: BUSTED", screen);
			// Heat 40 sets the bar to 0.4.
			Assert.Equal(0.4f, header.heatBar.value, 3);
			// Being in jail switches the header to the prison background and shows BUSTED.
			Assert.Equal("header_prison_back", header.headerBgSprite.spriteName);
			Assert.True(UserManager.instance.GetInJail());
			Assert.Contains("newsNotification: 3 | crewNotification: 2", screen);
			// No chat count was sent, so no chat badge appears.
			Assert.DoesNotContain("chatNotification", screen);
			game.Do("wait 1");
			Assert.Equal("GT: 8:00\u202FAM", header.gameTimeLabel.text);
			game.Do("wait 60");
			Assert.Equal("GT: 8:01\u202FAM", header.gameTimeLabel.text);

			// The popup data is JSON written with single quotes. A regen_time of 3725 is 1h 2m 5s,
			// so one second later the timer reads 1h 2m 4s.
			screen = game.Do("call PanelsManager.ShowPopup PopupTypeHeaderHealth \"{'title':'Refill health','price_cash':'1500','price_diamonds':'2','regen_time':'3725'}\"", "wait 1");
			Assert.Contains("titleLabel: Refill health\n  timerLabel: 1h 2m 4s\n  moneyAmountLabel: $1,500\n  diamondsAmountLabel: 2", screen);
			screen = game.Do("call HeaderHealthPopup.RechargeWithMoneyButtonPushed");
			Assert.NotNull(game.Sent("MUserStats/refill_health_cash"));
			// A successful cash refill fills health to its maximum of 100 and closes the popup.
			Assert.Contains("healthLabel: 100", screen);
			Assert.DoesNotContain("[popup", screen);
			game.Do("call PanelsManager.ShowPopup PopupTypeHeaderHeat \"{'price_cash':'900','price_diamonds':'3','regen_time':'0'}\"", "call HeaderHeatPopup.RechargeWithDiamondsButtonPushed");
			Assert.NotNull(game.Sent("MUserStats/refill_heat_rc"));
			// Refilling heat with diamonds empties the heat bar.
			Assert.Equal(0f, header.heatBar.value);
			screen = game.Do("call PanelsManager.ShowPopup PopupTypeHeaderStamina \"{'price_diamonds':'5','regen_time':'60'}\"", "call HeaderStaminaPopup.RechargeWithDiamondsButtonPushed");
			Assert.NotNull(game.Sent("MUserStats/refill_stamina"));
			Assert.Contains("staminaLabel: 50", screen);
			screen = game.Do("call PanelsManager.ShowPopup PopupTypeHeaderHeat \"{'price_cash':'900'}\"", "call HeaderHeatPopup.GoToPoliceButtonPushed");
			// Find returns a Unity object, which tests false once destroyed, so the heat popup is
			// gone by the time the police station opens.
			Assert.False(game.host.Find("HeaderHeatPopup"));
			Assert.Contains("[panel PoliceStation]", screen);
			screen = game.Do("call PanelsManager.ShowPopup PopupTypeHeaderHealth \"{'price_cash':'900'}\"", "call HeaderHealthPopup.GoToHospitalButtonPushed");
			Assert.Contains("[panel Hospital]", screen);
		}
	}

	[Fact]
	public void PopupTimersCountDownOnceASecondAndStopAtZero()
	{
		using (var game = new TestGame()) {
			game.Do(Create);
			// shown again while counting: one countdown, not two
			foreach (string popup in new[] { "HeaderHealth", "HeaderStamina", "HeaderHeat" }) {
				string show = "call PanelsManager.ShowPopup PopupType" + popup + " \"{'price_cash':'500','price_diamonds':'2','regen_time':'100'}\"";
				// Showing the popup again restarts the countdown from 100, so ten seconds later it
				// reads 1m 30s. Two countdowns would count down twice as fast and give 1m 20s.
				Assert.Contains("timerLabel: 1m 30s", game.Do(show, "wait 1", show, "wait 10"));
				// Each popup is hidden before the next one is tried.
				game.Do("call " + popup + "Popup.HidePopup");
			}
			Func<int, string> raid = seconds => "call PanelsManager.ShowPopup PopupTypeSimpleWithTimer \"{'link':{'args':{'title':'Raid','text':'Police raid soon'}},'timer':{'seconds':'" + seconds + "'}}\"";
			// A 3-second raid timer, after a 6-second wait, stays at 00:00:00 rather than going
			// below zero.
			Assert.Contains("timerLabel: 00:00:00", game.Do(raid(3), "wait 6"));
			// The same restart rule as the header popups, shown in the hh:mm:ss format.
			Assert.Contains("timerLabel: 00:01:30", game.Do(raid(100), "wait 1", raid(100), "wait 10"));
		}
	}

	[Fact]
	public void HelpShowsThePageOfTheCurrentPanel()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Create, "call PanelsManager.ShowPanel PanelTypeHomeView_InfoLinks", "call HeaderPanel.HelpButtonPressed");
			// The help request sends the current panel's enum value as its page number.
			int page = (int)PanelType.PanelTypeHomeView_InfoLinks;
			Assert.Equal(page.ToString(), game.Sent("MHelp_Unity/get_help_for_page").Parameters["page"]);
			// The help reply appears in the web view popup with its bold markup.
			Assert.Contains("[popup WebViewPopup]\n  mainLabel: <b>Help, page " + page + "</b> Tap a menu to open it. Full guide: https://example.com/wiki", screen);
		}
	}

	[Fact]
	public void ServerResultsAndAlertsOpenTheirPopups()
	{
		using (var game = new TestGame(
			("MUserStats.refill_stamina", "{\"result\": \"You need more health.\", \"extra_buttons\": [\"health_cash\", \"health_rc\"]}"),
			("MUserStats.refill_health_cash", "{\"result\": \"NO\", \"details\": \"Not enough cash.\", \"result_title\": \"Hospital\"}"),
			("MUserStats.refill_health_rc", "{\"result\": \"OK\", \"show_captcha\": \"1\"}"),
			("MUserStats.refill_heat_cash", "{\"data\": {\"result\": \"OK\"}, \"alerts\": [{\"title\": \"Broke\", \"text\": \"Get diamonds.\", \"buttons\": [{\"btn_type\": \"buy_rc\", \"btn_title\": \"Buy diamonds\"}]}, {\"title\": \"Level up\", \"text\": \"You reached level 2.\"}, {\"alert_type\": \"tutorial\", \"tutorial_info\": {\"text\": \"Welcome!\"}}]}"))) {
			// an earlier alert with only a cancel button hid OK; the offer that reuses the popup shows it again
			game.Do(Create, "call PanelsManager.ShowPopup PopupTypeCustom \"{'title':'Busted','text':'You are in jail.','buttons':[{'btn_type':'cancel','btn_title':'Close'}]}\"");
			string screen = game.Do("call PanelsManager.ShowPopup PopupTypeHeaderStamina \"{}\"", "call HeaderStaminaPopup.RechargeWithDiamondsButtonPushed");
			// The refill_stamina reply's extra_buttons become the custom popup's buttons: OK pays
			// health with cash and Cancel pays with diamonds, under the title Result since the
			// reply gives none.
			Assert.Contains("[popup CustomPopup]\n  CancelButton: Pay Health Diamonds\n  titleLbl: Result\n  textLbl: You need more health.\n  OKButton: Pay Health Cash", screen);
			screen = game.Do("call CustomPopup.OKClicked");
			// A NO result shows its details in a simple popup titled with the reply's
			// result_title.
			Assert.Contains("[popup SimplePopup]\n  titleLbl: Hospital\n  textLbl: Not enough cash.", screen);

			// The custom popup's cancel sends the diamond health refill, whose reply asks for a
			// captcha.
			screen = game.Do("call CustomPopup.CancelClick");
			Assert.NotNull(game.Sent("MUserStats/refill_health_rc"));
			// The captcha text ends in a sum such as "3 + 4 = ?". The part after the last textLbl
			// and before " = ?" is split on " + " and added up.
			string sum = screen.Split("textLbl: ").Last().Split(" = ?")[0];
			// A wrong answer keeps the captcha open and reports nothing.
			game.Do("call CaptchaPopup.SendResult 99");
			Assert.True(game.host.Find("CaptchaPopup"));
			Assert.Null(game.Sent("MUsers/are_you_human"));
			game.Do("call CaptchaPopup.SendResult " + sum.Split(" + ").Sum(int.Parse));
			Assert.False(game.host.Find("CaptchaPopup"));
			// The right sum closes the captcha and reports correct as 1.
			Assert.Equal("1", game.Sent("MUsers/are_you_human").Parameters["correct"]);
			// a later plain alert keeps none of the offer's buttons
			screen = game.Do("call PanelsManager.ShowPopup PopupTypeCustom \"{'title':'Daily bonus','text':'You got $500.'}\"", "call CustomPopup.OKClicked", "call CustomPopup.CancelClick");
			Assert.Contains("CancelButton: Cancel\n  titleLbl: Daily bonus\n  textLbl: You got $500.\n  OKButton: OK", screen);
			// Each refill was sent once, so the plain alert's OK and Cancel did not repeat the
			// offer's actions.
			Assert.Equal(1, game.host.server.Requests.Count(r => r.Event == "refill_health_cash"));
			Assert.Equal(1, game.host.server.Requests.Count(r => r.Event == "refill_health_rc"));

			screen = game.Do("call PanelsManager.ShowPopup PopupTypeHeaderHeat \"{}\"", "call HeaderHeatPopup.RechargeWithMoneyButtonPushed");
			// The first alert of the refill_heat_cash reply reuses the custom popup, with its
			// buy_rc button titled Buy diamonds.
			Assert.Contains("titleLbl: Broke\n  textLbl: Get diamonds.\n  OKButton: Buy diamonds", screen);
			// a second alert of the same list opens in a copy of the popup, which goes when it closes
			Assert.Contains("[popup CustomPopup(Clone)]\n  CancelButton: Cancel\n  titleLbl: Level up\n  textLbl: You reached level 2.", screen);
			// Hiding the copy leaves the first alert showing and removes the copy entirely,
			// inactive children included.
			screen = game.Do("call CustomPopup#2.HidePopup");
			Assert.DoesNotContain("Level up", screen);
			Assert.Contains("titleLbl: Broke", screen);
			Assert.Single(PanelsManager.instance.popupsParent.GetComponentsInChildren<CustomPopup>(true));
			// The tutorial alert opens its own popup with the tutorial text. Skipping it tells the
			// server and closes the popup.
			Assert.Contains("[popup TutorialPopup]\n  textLbl: Welcome!", screen);
			screen = game.Do("call TutorialPopup.SkipTutorial");
			Assert.NotNull(game.Sent("MTutorial/skip_tutorial"));
			Assert.DoesNotContain("TutorialPopup", screen);

			screen = game.Do("call PanelsManager.ShowPopup PopupTypeRateUs \"{}\"", "call RateUsPopup.StarPressed 3", "call RateUsPopup.IRateButtonPressed");
			// Rating with three stars sends option ok and the star count, then opens a mail link.
			Assert.Equal("ok", game.Sent("MUsers/save_rate_us").Parameters["option"]);
			Assert.Equal("3", game.Sent("MUsers/save_rate_us").Parameters["number_of_stars"]);
			Assert.Contains("[log] OpenURL: mailto:", screen);
			screen = game.Do("call PanelsManager.ShowPopup PopupTypeRateUs \"{}\"", "call RateUsPopup.IRateButtonPressed");
			// With no star pressed, the count sent is 5, the store page opens and the popup
			// closes.
			Assert.Equal("5", game.Sent("MUsers/save_rate_us").Parameters["number_of_stars"]);
			Assert.Contains("[log] OpenURL: https://example.com/store", screen);
			Assert.DoesNotContain("RateUsPopup", screen);
		}
	}

	[Fact]
	public void NetworkTroubleOffersRetry()
	{
		// The help answer is HTML, not JSON, and the client reports it as a server error.
		using (var game = new TestGame(("MHelp_Unity.get_help_for_page", "<html>Bad gateway</html>"))) {
			game.Do(Create);
			// With the network off, the services request is not sent and a Retry popup appears
			// instead.
			string screen = game.Do("network off", "call PanelsManager.ShowPanel PanelTypeHomeView_Services");
			Assert.Contains("textLbl: This game requires an internet connection. Please check your connection and press Retry.\n  OKButton: Retry", screen);
			Assert.Null(game.Sent("MHomeView/services_details"));
			// host.Do returns its failure to read a line, here an unknown panel type, as text
			// starting "can't read the line".
			Assert.StartsWith("can't read the line", game.host.Do("call PanelsManager.ShowPanel PanelTypeNowhere"));
			// Retry, once the network is back, sends the held request.
			game.Do("network on", "call SimplePopup.OKClicked");
			Assert.NotNull(game.Sent("MHomeView/services_details"));

			Assert.Contains("textLbl: Server error, please retry...", game.Do("call HeaderPanel.HelpButtonPressed"));
			game.Do("call SimplePopup.OKClicked");
			// Retry on the server error sends the help request again, for two in all.
			Assert.Equal(2, game.host.server.Requests.Count(r => r.Event == "get_help_for_page"));

			// Stopping the server makes later requests fail at the connection.
			game.host.server.Stop();
			game.Do("call SimplePopup.CancelClicked", "call HeaderPanel.HelpButtonPressed", "call SimplePopup.CancelClicked");
			Assert.Contains("textLbl: Server network error. Please check your connection and press Retry.", game.Do("call HeaderPanel.HelpButtonPressed"));
			// the failed request's loading view goes
			Assert.False(ServerManager.instance.loadingView.activeSelf);
		}
	}

	[Fact]
	public void QueuedRequestsGoOutInTurnAndRepliesReachTheirAsker()
	{
		using (var game = new TestGame(("MInfo.rules", "{\"text\": \"House rules\"}"))) {
			game.Do(Create);
			// Clearing the log lets the exact order of the next requests be checked.
			game.host.server.Clear();
			// Emptying the nickname lets the basic info reply visibly fill it back.
			UserManager.instance.nickname = "";
			UserManager.instance.UpdateUserBasicInfo();
			// Two requests start together: basic info from UserManager and the rules from a web
			// view popup.
			PanelsManager.instance.ShowPopup(PopupType.PopupTypeWebView, new JSONObject("{\"class\": \"MInfo\", \"event\": \"rules\"}"));
			game.Do("wait 0");
			// They leave in the order queued, and each reply reaches its own caller: the nickname
			// returns and the popup shows the rules.
			Assert.Equal(new[] { "get_user_basic_info", "rules" }, game.host.server.Requests.Select(r => r.Event));
			Assert.Equal("Tony", UserManager.instance.nickname);
			Assert.Equal("House rules", game.Active<WebViewPopup>().mainLabel.text);
		}
	}

	[Fact]
	public void ReplyNotOkOffersRetry()
	{
		// A reply whose response is ERROR shows data.error with a Retry button.
		using (var game = new TestGame(("MHomeView.services_details", "{\"data\": {\"error\": \"Server busy\"}, \"response\": \"ERROR\"}"))) {
			game.Do(Create);
			Assert.Contains("textLbl: Server busy\n  OKButton: Retry", game.Do("call PanelsManager.ShowPanel PanelTypeHomeView_Services"));
			game.Do("call SimplePopup.OKClicked");
			// Retry sends the same request a second time.
			Assert.Equal(2, game.host.server.Requests.Count(r => r.Event == "services_details"));
		}
	}

	[Fact]
	public void PauseSchedulesNotificationsAndResumeRefreshes()
	{
		using (var game = new TestGame()) {
			// Pausing tells the server the app closed and schedules local notifications, the first
			// one for full stamina in 3000 seconds.
			string screen = game.Do(Create, "call GameManager.OnApplicationPause true");
			Assert.NotNull(game.Sent("MUsers/player_closed_application_with_notifications"));
			Assert.Contains("[log] LocalNotification 1 in 3000 s: Stamina Full: Your Stamina is full.", screen);
			// A notification is scheduled for each of these delays, in seconds.
			foreach (long delay in new long[] { 6000, 18000, 259200, 604800, 2592000 })
				Assert.Contains(" in " + delay + " s: ", screen);
			game.host.server.Clear();
			game.Do("call GameManager.OnApplicationPause false");
			// Resuming cancels every scheduled notification.
			Assert.Empty(LocalNotification.scheduled);
			// After a short pause, only the basic info is fetched, not the full user info.
			Assert.NotNull(game.Sent("MUsers/get_user_basic_info"));
			Assert.Null(game.Sent("MUsers/get_user_info"));
			game.Do("call GameManager.OnApplicationPause true");
			// Moving the private close time six minutes back makes the next resume fetch the full
			// user info.
			typeof(GameManager).GetField("appClosedTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameManager.instance, DateTime.Now.AddMinutes(-6));
			game.Do("call GameManager.OnApplicationPause false");
			Assert.NotNull(game.Sent("MUsers/get_user_info"));
		}
	}

	[Fact]
	public void ResumeLeavesThePasswordScreenLocked()
	{
		// The transfer reply with auth_ask sends the player to the authentication screen for the
		// password.
		using (var game = new TestGame(("MGame.transfer_account_reloaded", "{\"data\": {\"transfer\": \"Yes\"}, \"remember\": {\"nickname\": \"Tony\", \"auth_ask\": \"1\"}}"))) {
			game.Do("call PanelsManager.ShowPanel PanelTypeTransferAccount", "call TransferAccountPanel.TransferAccountPushed tony@example.com secret");
			Assert.Contains("[panel AuthenticateAccount]", game.host.Screen());
			game.host.server.Clear();
			// Resuming while that screen is up fetches nothing and keeps the player on it.
			string screen = game.Do("call GameManager.OnApplicationPause true", "call GameManager.OnApplicationPause false");
			Assert.Null(game.Sent("MUsers/get_user_basic_info"));
			Assert.Contains("[panel AuthenticateAccount]", screen);
		}
	}
}
