/*
 * Drives the inventory and equipment-shop panels with scripted TestGame commands. Each test checks
 * two things: the screen text returned by Do, and the requests the fake server recorded, looked up
 * by Sent under a "Class/event" key. Every test logs in with the Start command before opening a
 * panel, and its using block disposes the game. Counts of host.server.Requests taken before and
 * after an action show how many list reloads that action caused.
 */
using System.Collections.Generic;
using Xunit;

public class ItemsTests
{
	/// <summary>
	/// Account-creation command that every test here issues before opening any panel.
	/// </summary>
	const string Start = "call CreateAccountScript.CreateAccountPushed Tony";

	[Fact]
	public void InventoryListsItemsByType()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory");
			Assert.NotNull(game.Sent("MUtils/list_item_types"));
			// The inventory opens on item type 1, so the first by-types request carries
			// item_types_id 1 before any tab is pressed.
			Assert.Equal("1", game.Sent("MUsers/user_items_by_types").Parameters["item_types_id"]);
			Assert.Contains("title: Vehicles", screen);
			Assert.Contains("name: Glock", screen);
			Assert.Contains("equipedValueLabel: 3/12", screen);
			Assert.Contains("priceValueLabel: $1,200", screen);
			// A row without a price shows N/A instead of a money value.
			Assert.Contains("priceValueLabel: N/A", screen);
			// The equip-all bar is shown on the first tab, so the false check below proves that
			// switching tabs hides it.
			Assert.True(game.Active<InventoryPanel>().equipUnequipAllContainer.activeSelf);
			// vehicles get the second row kind and no equip-all bar
			game.Do("call GeneralTopMenuButton#3.ButtonClicked");
			Assert.Equal("3", game.Sent("MUsers/user_items_by_types").Parameters["item_types_id"]);
			Assert.NotNull(game.Active<TableViewCell_InventoryType2>());
			Assert.Null(game.Active<TableViewCell_InventoryType1>());
			Assert.False(game.Active<InventoryPanel>().equipUnequipAllContainer.activeSelf);
			// the fourth type gets the third row kind
			game.Do("call GeneralTopMenuButton#4.ButtonClicked");
			Assert.Equal("4", game.Sent("MUsers/user_items_by_types").Parameters["item_types_id"]);
			Assert.NotNull(game.Active<TableViewCell_InventoryType3>());
			Assert.Null(game.Active<TableViewCell_InventoryType2>());
		}
	}

	[Fact]
	public void SellDirectlyOrOnTheWeaponsMarket()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.SellButtonPushed");
			// $6,000 for 5 is 5 × $1,200, the Glock price; $14,400 is 12 × $1,200, matching the 12
			// in the Glock's 3/12 label.
			Assert.Contains("text: Sell 5 Glocks for $6,000", screen);
			Assert.Contains("text: Sell ALL Glocks for $14,400", screen);
			// Reload count taken before the sale, so the check below proves the sale causes
			// exactly one new by-types request.
			int before = game.host.server.Requests.FindAll(r => r.Event == "user_items_by_types").Count;
			game.Do("call TableViewCell_TitleWithSimpleTable#4.CellClicked");
			// The fourth option of the sell list sends amount 0 for item 11.
			Assert.Equal("0", game.Sent("MUsers/sell_item").Parameters["amount"]);
			Assert.Equal("11", game.Sent("MUsers/sell_item").Parameters["items_id"]);
			Assert.Equal(before + 1, game.host.server.Requests.FindAll(r => r.Event == "user_items_by_types").Count);
			// no sale price: a price for the weapons market
			screen = game.Do("call TableViewCell_InventoryType1#2.SellButtonPushed");
			Assert.Contains("Sell Bazooka on Weapons Market", screen);
			// The typed 5000 is sent unchanged as the market price for item 12, the Bazooka row.
			game.Do("type TextFieldType2Popup.valueTextField 5000", "call TextFieldType2Popup.OKClicked");
			Assert.Equal("5000", game.Sent("MWeaponsMarketplace/place_item_on_market").Parameters["price"]);
			Assert.Equal("12", game.Sent("MWeaponsMarketplace/place_item_on_market").Parameters["item_id"]);
		}
	}

	[Fact]
	public void EquipAndUnequipOneAllOrTheCategory()
	{
		using (var game = new TestGame()) {
			game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.EquipButtonPushed", "call TableViewCell_TitleWithSimpleTable#1.CellClicked");
			// The first option of the equip list sends amount 1.
			Assert.Equal("1", game.Sent("MUsers/equip_item").Parameters["amount"]);
			game.Do("call TableViewCell_InventoryType1#1.UnequipButtonPushed", "call TableViewCell_TitleWithSimpleTable#2.CellClicked");
			Assert.Equal("11", game.Sent("MUsers/unequip_item_all").Parameters["items_id"]);
			// Unequip-all sends only the item id, so the amount key must be absent, not just zero.
			Assert.False(game.Sent("MUsers/unequip_item_all").Parameters.ContainsKey("amount"));
			string screen = game.Do("call InventoryPanel.UnequipAllItemsFromActiveCategory");
			Assert.Contains("unequip all items from Weapons category", screen);
			// Opening the category unequip only shows the confirm popup; the request waits for OK.
			Assert.Null(game.Sent("MUsers/unequip_item_type"));
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("1", game.Sent("MUsers/unequip_item_type").Parameters["item_types_id"]);
		}
	}

	[Fact]
	public void ItemRowShowsItsDescription()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTypeInventory", "call TableViewCell_InventoryType1#1.ShowItemDescription");
			Assert.Contains("[popup ItemDescriptionType1Popup]", screen);
			Assert.Contains("itemNameLabel: Glock", screen);
			Assert.Contains("itemDescriptionLabel: A light pistol.", screen);
			// A non-null mainTexture shows that the icon was loaded, not only the labels filled.
			Assert.NotNull(game.Active<ItemDescriptionType1Popup>().itemIconTexture.mainTexture);
		}
	}

	[Fact]
	public void EquipmentShopBuysAndOffersToEquip()
	{
		using (var game = new TestGame()) {
			string screen = game.Do(Start, "call PanelsManager.ShowPanel PanelTheEquipment");
			// The shop, like the inventory, opens on item type 1.
			Assert.Equal("1", game.Sent("MUtils/list_items_by_type_unity").Parameters["item_types_id"]);
			Assert.Contains("titleText: Shotgun", screen);
			Assert.Contains("subTitleText: $2,500", screen);
			Assert.Contains("titleRightLbl: Equipped: 1/2", screen);
			screen = game.Do("call TableViewCell_Item#1.MainButtonClicked");
			Assert.Equal("21", game.Sent("MUsers/buy_item_unity").Parameters["item_id"]);
			Assert.Contains("You bought 1 item(s). Equip them now?", screen);
			// Counted before confirming, so the check below proves that accepting the equip offer
			// also reloads the shop list once.
			int before = game.host.server.Requests.FindAll(r => r.Event == "list_items_by_type_unity").Count;
			game.Do("call ConfirmPopup.OKClicked");
			Assert.Equal("21", game.Sent("MUsers/equip_item").Parameters["items_id"]);
			Assert.Equal(before + 1, game.host.server.Requests.FindAll(r => r.Event == "list_items_by_type_unity").Count);
			// a weapon master buys the amount on the slider
			UserManager.instance.isWeaponMaster = true;
			game.Do("call GeneralTopMenuButton#2.ButtonClicked", "type TableViewCell_ItemSlider#2.mainSlider 0.5", "call TableViewCell_ItemSlider#2.PlusPushed", "call TableViewCell_ItemSlider#2.MainButtonClicked");
			// With the slider at 0.5 and then one PlusPushed, the amount sent is 6.
			Assert.Equal("6", game.Sent("MUsers/buy_item_unity").Parameters["amount"]);
			Assert.Equal("22", game.Sent("MUsers/buy_item_unity").Parameters["item_id"]);
		}
	}
}
