/*
 * Walks the fight-competition panels: joining, attacking registered players, the fights log, the
 * hall of fame, competition equipment, and saved weapon configurations that can be used, edited,
 * saved and reset. Each test logs in with Start, then reads the formatted screen text and the
 * parameters of the last request of each kind. Equip and unequip requests here go to
 * MFightCompetitions rather than MUsers, so the checks name that class.
 */
using Xunit;

public class PvpTests
{
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void CompetitionJoinPlayersAndAttack()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePVPCompetition");
			// The timer shows four colon-separated fields.
			Assert.Contains("competitionTimerLabel: 01:02:03:4", screen);
			Assert.Contains("title: December Brawl", screen);
			screen = game.Do("call PVP_Competition_Panel.JoinCompetitionButton");
			Assert.NotNull(game.Sent("MFightCompetitions/add_new_user"));
			// After joining, the same time appears on the user-in timer label.
			Assert.Contains("competitionTimerUserInLabel: 01:02:03:4", screen);
			screen = game.Do("call PVP_Competition_Panel.PlayersRegisteredButton");
			Assert.Contains("titleText: ElJefe", screen);
			screen = game.Do("call TableViewCell_PVPPlayer#2.AttackButton");
			// Row 2 is ElJefe, id 44.
			Assert.Equal("44", game.Sent("MFightCompetitions/attack_player").Parameters["other_player_id"]);
			Assert.Contains("textLbl: You beat ElJefe and earned 3 points!", screen);
			// The 3 points earned appear in total_points, and no Exception text may reach the
			// screen.
			Assert.Contains("total_points: 3", screen);
			Assert.DoesNotContain("Exception", screen);
		}
	}

	[Fact]
	public void FightsLogAndHallOfFame()
	{
		using (var game = new TestGame()) {
			// ShowAttacksLog with 1 asks for the log of competition 9.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePVPCompetition", "call PVP_Competition_Panel.ShowAttacksLog 1");
			Assert.Equal("9", game.Sent("MFightCompetitions/fights_log").Parameters["competition_id"]);
			Assert.Contains("subTitleText: Tony beat ElJefe (+3 points)", screen);
			Assert.Contains("title2Text: ElJefe", screen);
			screen = game.Do("call PVPAttacksLogPopup.HidePopup", "call PanelsManager.ShowPanel PanelTypePVPHallOfFame");
			Assert.Contains("titleText: November Brawl", screen);
			Assert.Contains("pointsLabel: 41", screen);
		}
	}

	[Fact]
	public void PvpEquipmentByType()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypePVPWeaponsConfiguration");
			Assert.Equal("1", game.Sent("MFightCompetitions/user_items_by_types").Parameters["item_types_id"]);
			Assert.Contains("name: Glock", screen);
			// The second option of the equip list sends equip_item_all for item 11.
			game.Do("call TableViewCell_InventoryType1#1.EquipButtonPushed", "call TableViewCell_TitleWithSimpleTable#2.CellClicked");
			Assert.Equal("11", game.Sent("MFightCompetitions/equip_item_all").Parameters["items_id"]);
			game.Do("call PVP_Configuration.UnequipAllItemsFromActiveCategory", "call ConfirmPopup.OKClicked");
			Assert.Equal("1", game.Sent("MFightCompetitions/unequip_item_type").Parameters["item_types_id"]);
		}
	}

	[Fact]
	public void WeaponConfigurationsListEditSaveAndReset()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeWeaponsConfigurationList", "call TableViewCell_WConfigurationList#2.UseButtonPushed");
			Assert.Equal("2", game.Sent("MSetupConfig/set_user_config").Parameters["config_id"]);
			// Using configuration 2 hides the active label on the first row found.
			Assert.False(game.Active<TableViewCell_WConfigurationList>().activeConfigurationLabel.gameObject.activeSelf);
			// Editing configuration 1 and moving row 2's slider to half gives totals of 1,290/810
			// and 43 slots.
			string screen = game.Do("call TableViewCell_WConfigurationList#1.EditButtonPushed", "type TableViewCell_WConfigurationEdit#2.itemsNumberSlider 0.5");
			Assert.Equal("1", game.Sent("MSetupConfig/user_all_items_on_config_unity").Parameters["config_id"]);
			Assert.Contains("attDefValueLabel: 1,290/810", screen);
			Assert.Contains("slotsValueLabel: 43/", screen);
			screen = game.Do("call WeaponsConfigurationEditPanel.SaveConfigurationButtonPushed", "call TextFieldType3Popup.OKClicked");
			GameServer.Request save = game.Sent("MSetupConfig/save_user_config_unity");
			Assert.Equal("Street", save.Parameters["config_name"]);
			// One entry is saved: amount 1 of total 2 for item 12.
			Assert.Equal("[{\"amount\":1,\"total_amount\":2,\"items_id\":\"12\"}]", save.Parameters["config_details"]);
			// After saving, the slots read 46.
			Assert.Contains("slotsValueLabel: 46/", screen);
			game.Do("call TableViewCell_WConfigurationList#1.EditButtonPushed", "call WeaponsConfigurationEditPanel.ResetButtonPushed", "call ConfirmPopup.OKClicked");
			Assert.Equal("1", game.Sent("MSetupConfig/reset_configuration").Parameters["config_id"]);
			// Reset, once confirmed, returns to the list panel.
			Assert.Contains("[panel WeaponsConfigurationList]", game.host.Screen());
		}
	}

	[Fact]
	public void JailWeaponsChangeTheJailTotals()
	{
		using (var game = new TestGame()) {
			// Button 5 loads items of type 5; plus on row 2 then changes both the normal and the
			// jail totals.
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeWeaponsConfigurationList", "call TableViewCell_WConfigurationList#1.EditButtonPushed",
				"call WeaponsConfigurationEditPanel.ButtonClicked 5", "call TableViewCell_WConfigurationEdit#2.PlusPushed");
			Assert.Equal("5", game.Sent("MSetupConfig/user_all_items_on_config_unity").Parameters["items_type_id"]);
			Assert.Contains("attDefValueLabel: 1,200/800", screen);
			Assert.Contains("inJailAttDefValueLabel: 390/160", screen);
		}
	}
}
