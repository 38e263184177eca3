/*
 * Drives the services panels (bank, hospital, police station, street cred, calculator and notepad)
 * with scripted commands, checking the screen text and the recorded requests. Keys presses
 * calculator buttons one at a time and returns the screen after the last. Start and Services are
 * the login and services-menu commands reused by most tests. Slider tests set a slider to 0.5 and
 * press plus or minus once; each expected cost is then units times the unit price.
 */
using UnityEngine;
using Xunit;

public class ServicesTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";
	const string Services = "call PanelsManager.ShowPanel PanelTypeHomeView_Services";

	[Fact]
	public void BankDepositsAndWithdrawsAfterConfirming()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Services, "call HomeViewPanel_Services.BankButtonPushed");
			Assert.NotNull(game.Sent("MUtils/bank_details_unity"));
			Assert.Contains("Cash: 15000", screen);
			// The deposit field is prefilled with the whole cash, 15000.
			Assert.Contains("depositText: 15000", screen);
			screen = game.Do("call BankPanel.DepositCash 15000");
			Assert.Contains("bodyTextLabel: Are you sure you want to deposit $15000 ?", screen);
			// The confirm popup is showing, but no deposit request has gone out yet.
			Assert.Null(game.Sent("MUtils/bank_deposit"));
			screen = game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("15000", game.Sent("MUtils/bank_deposit").Parameters["amount"]);
			// After the deposit, the bank shows 15000.
			Assert.Contains("Bank: 15000", screen);
			screen = game.Do("call BankPanel.WithdrawCash 500", "call ConfirmPopup.OKClicked");
			Assert.Equal("500", game.Sent("MUtils/bank_withdraw").Parameters["amount"]);
			// Withdrawing 500 leaves cash at 500.
			Assert.Contains("Cash: 500", screen);
		}
	}

	[Fact]
	public void HospitalChoosesUnitsAndPays()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Services, "call HomeViewPanel_Services.HospitalButtonPushed");
			// 80 of 100 health at 25 per unit opens at 20 units: 20 × 25 = $500, and health after
			// is 100.
			Assert.Contains("currentHealthLbl: 80/100", screen);
			Assert.Contains("Unit Health Price: 25", screen);
			Assert.Contains("costLbl: $500", screen);
			Assert.Contains("healthAfterLbl: 100", screen);
			// Half the slider is 10 units and minus makes 9: 9 × 25 = $225, and 80 + 9 = 89
			// health.
			screen = game.Do("type HospitalPanel.healthSlider 0.5", "call HospitalPanel.MinusPushed");
			Assert.Contains("costLbl: $225", screen);
			Assert.Contains("healthAfterLbl: 89", screen);
			game.Do("call HospitalPanel.PayHealth");
			Assert.Equal("9", game.Sent("MUtils/user_healing_unity").Parameters["health_units"]);
		}
	}

	[Fact]
	public void HospitalUnitsStayBetweenNoneAndFullHealth()
	{
		// 98 of 100 health allows at most 2 units.
		using (var game = new TestGame(("MUtils.hospital_details_unity", "{\"Health\": \"98\", \"Maximum User Health\": \"100\", \"Unit Health Price\": \"25\"}"))) {
			// Starting from 2 units, minus then plus returns to 2.
			game.Do(Start, Services, "call HomeViewPanel_Services.HospitalButtonPushed", "call HospitalPanel.MinusPushed", "call HospitalPanel.PlusPushed");
			HospitalPanel hospital = game.Active<HospitalPanel>();
			// A further plus stays at 2: $50 = 2 × 25, and plus is disabled at the limit.
			Assert.Contains("costLbl: $50", game.Do("call HospitalPanel.PlusPushed"));
			Assert.False(hospital.plusButton.isEnabled);
			// Two minuses reach 0 units, where pay is disabled.
			game.Do("call HospitalPanel.MinusPushed", "call HospitalPanel.MinusPushed");
			Assert.False(hospital.payButton.isEnabled);
		}
	}

	[Fact]
	public void PoliceStationPaysHeatAndGoesToJail()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, Services, "call HomeViewPanel_Services.PoliceButtonPushed");
			Assert.Contains("Heat: 10", screen);
			Assert.Contains("Unit Heat Price: 40", screen);
			// Heat 10 at 40 per unit opens at 10 units: 10 × 40 = $400.
			Assert.Contains("costLbl: $400", screen);
			// Half the slider is 5 units and plus makes 6: 6 × 40 = $240.
			screen = game.Do("type PoliceStationPanel.heatSlider 0.5", "call PoliceStationPanel.PlusPushed");
			Assert.Contains("costLbl: $240", screen);
			game.Do("call PoliceStationPanel.PayHeat");
			Assert.Equal("6", game.Sent("MUtils/user_pay_bail").Parameters["heat_units"]);
			screen = game.Do("call PoliceStationPanel.GoToJail");
			Assert.NotNull(game.Sent("MUtils/get_in_jail_do"));
			Assert.Contains("inJailLabel: You are in jail", screen);
			// Once the player is in jail, the cost label is gone from the screen.
			Assert.DoesNotContain("costLbl", screen);
			Assert.Contains("bustedLabel: BUSTED", game.Do("call PanelsManager.ShowPanel PanelTypeHomeView"));
		}
	}

	[Fact]
	public void StreetCredCollectsAndRefreshesThePlayer()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeStreetCred");
			Assert.NotNull(game.Sent("MCred/index"));
			Assert.Contains("street_cred: 1250", screen);
			// Request count before collecting; the three requests that follow must come in this
			// order.
			int before = game.host.server.Requests.Count;
			game.Do("call StreetCredPanel.CalculateCredButtonPushed");
			// Collect, then refresh the player's basic info, then reload the cred index.
			Assert.Equal(new[] { "MCred/collect", "MUsers/get_user_basic_info", "MCred/index" }, game.host.server.Requests.GetRange(before, 3).ConvertAll(r => r.Class + "/" + r.Event));
			Assert.Contains("[panel RareBling]", game.Do("call StreetCredPanel.RareBlingButtonPushed"));
			Assert.Contains("[panel BlingUpgrades]", game.Do("swipe", "call StreetCredPanel.BuyBlingButtonPushed"));
		}
	}

	[Fact]
	public void StreetCredButtonFollowsTheServerFlags()
	{
		// With these flags the button sends collect_weekly instead of collect and stays enabled.
		using (var game = new TestGame(("MCred.index", "{\"can_run_collect_all_bonuses\": \"{all|0}\", \"can_run_collect_login_bonus\": \"{login|1}\"}"))) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeStreetCred", "call StreetCredPanel.CalculateCredButtonPushed");
			Assert.NotNull(game.Sent("MCred/collect_weekly"));
			Assert.Null(game.Sent("MCred/collect"));
			Assert.True(game.Active<StreetCredPanel>().calculateCredButton.isEnabled);
		}
		// With both flags at 0 the button starts disabled.
		using (var game = new TestGame(("MCred.index", "{\"can_run_collect_all_bonuses\": \"0\", \"can_run_collect_login_bonus\": \"0\"}"))) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeStreetCred");
			Assert.False(game.Active<StreetCredPanel>().calculateCredButton.isEnabled);
		}
	}

	/// <summary>
	/// Presses each key in order through CalcButtonPressed and reads the screen only once, after
	/// the last key.
	/// </summary>
	static string Keys(TestGame game, params string[] keys)
	{
		foreach (string key in keys)
			game.Do("call Calculator.CalcButtonPressed " + key);
		return game.host.Screen();
	}

	[Fact]
	public void CalculatorComputesOnScreen()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInfoLinksCalculator");
			// 12 + 3 followed by neg shows 12+ on the first row and -3 below; = then gives 12 +
			// (-3) = 9.
			Assert.Contains("firstRowLbl: 12+\n  secondRowLbl: -3", Keys(game, "1", "2", "+", "3", "neg"));
			Assert.Contains("firstRowLbl: 9", Keys(game, "="));
			// Results carry over: 9 × 2.5 = 22.5, then / 5 = 4.5, then − 4 = 0.5.
			Assert.Contains("firstRowLbl: 22.5", Keys(game, "*", "2", ".", "5", "="));
			Assert.Contains("firstRowLbl: 4.5", Keys(game, "/", "5", "="));
			Assert.Contains("firstRowLbl: 0.5", Keys(game, "-", "4", "="));
			// Dividing by 0 puts a message on the second row.
			Assert.Contains("secondRowLbl: Can not divide by 0", Keys(game, "/", "0", "="));
			// clr drops the first 7, so only the second 7 remains.
			Assert.Contains("firstRowLbl: 7", Keys(game, "7", "clr", "7"));
		}
	}

	[Fact]
	public void CalculatorKeepsLongResultsAndTheSignOfSmallOnes()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInfoLinksCalculator");
			string nines = "9 9 9 9 9 9 9 9 9 9 9 9 9 9";
			// 14 nines plus 14 nines gives 199999999999998.
			Keys(game, (nines + " + " + nines + " =").Split(' '));
			// Adding 1 makes 199999999999999; the appended newline makes the match exact, so a
			// longer or rounded value fails.
			Assert.Contains("firstRowLbl: 199999999999999\n", Keys(game, "+", "1", "=") + "\n");
			// 1 / 100000 = 0.00001, and negating it shows -1E-05 with the sign kept.
			Assert.Contains("firstRowLbl: -1E-05", Keys(game, "clr", "1", "/", "1", "0", "0", "0", "0", "0", "=", "neg"));
		}
	}

	[Fact]
	public void NotepadLoadsAndSavesTheNotes()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInfoLinksNotepad");
			Assert.NotNull(game.Sent("MUtils/get_notepad"));
			Assert.Contains("notesText: Meet Vinnie at the docks on Friday.", screen);
			screen = game.Do("type Notepad.notesTextField Pay Vinnie 500/week", "call Notepad.SaveNotesButtonPressed x");
			Assert.Contains("notesText: Pay Vinnie 500/week", screen);
			Assert.Equal("Pay Vinnie 500/week", game.Sent("MUtils/save_notepad").Parameters["notes"]);
			// Saving sends the typed notes and reloads them, so get_notepad is seen twice.
			Assert.Equal(2, game.host.server.Requests.FindAll(r => r.Event == "get_notepad").Count);
			// a server that escapes the slash
			game.Answer("MUtils.get_notepad", "{\"notes\": \"Rent 500\\/week\"}");
			// \/ is a valid JSON escape for /, so the label shows a plain slash.
			Assert.Contains("notesText: Rent 500/week", game.Do("call PanelsManager.ShowPanel PanelTypeInfoLinksNotepad"));
		}
	}
}
