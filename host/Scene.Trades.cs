// The trades area in the scene: pending trades, the trade popups with their player picker, and the item-trade popup.
using UnityEngine;

public static partial class Scene
{
	static partial void AddTrades(GameObject panels, GameObject popups)
	{
		TradesPending pending = Add<TradesPending>(panels, "TradesPending");
		TopMenu(pending.topMenu);
		TopMenu(pending.pagesScrolableMenu);
		pending.noDataAvailableLabel.AddComponent<UILabel>().text = "No pending trades.";
		// The table sits on a new "Table" child and gets four row prefabs: sent and received
		// trades, and sent and received bling. The bling rows show the name, nickname and money
		// fields.
		Table<TableView_TradesPending>(Child(pending.pendingTradesTable, "Table"),
			Cell<TableViewCell_TradesPendingSent>(), Cell<TableViewCell_TradesPendingReceived>(),
			Cell<TableViewCell_TPBlingSent>("name", "nickname", "money"), Cell<TableViewCell_TPBlingReceived>("name", "nickname", "money"));

		TradeType1Popup trade1 = Add<TradeType1Popup>(popups, "TradeType1Popup");
		// The popup's tradePlayersListTableController field is set by reflection to its own player
		// picker.
		Link(trade1, "tradePlayersListTableController", PlayerPicker(trade1.gameObject));
		// Both inputs call the same handler with the current quantity and the current value per
		// item, so editing either one passes both values.
		foreach (UIInput input in new[] { trade1.quantityTextField, trade1.valuePerItemTextField })
			input.onChange.Add(new EventDelegate(() => trade1.TextFieldValueChanged(trade1.quantityTextField.value, trade1.valuePerItemTextField.value)));
		trade1.searchTextField.onChange.Add(new EventDelegate(() => trade1.SearchTextFieldValueChanged(trade1.searchTextField.value)));
		// The friends checkbox passes its ticked state.
		trade1.friendsCheckbox.onChange.Add(new EventDelegate(() => trade1.FriendsCheckboxStateChanged(trade1.friendsCheckbox.value)));

		TradeType2Popup trade2 = Add<TradeType2Popup>(popups, "TradeType2Popup");
		Link(trade2, "tradePlayersListTableController", PlayerPicker(trade2.gameObject));
		// This popup has only a value-per-item field, so its handler takes one value.
		trade2.valuePerItemTextField.onChange.Add(new EventDelegate(() => trade2.TextFieldValueChanged(trade2.valuePerItemTextField.value)));
		trade2.searchTextField.onChange.Add(new EventDelegate(() => trade2.SearchTextFieldValueChanged(trade2.searchTextField.value)));
		trade2.friendsCheckbox.onChange.Add(new EventDelegate(() => trade2.FriendsCheckboxStateChanged(trade2.friendsCheckbox.value)));

		TradeItemPopup tradeItem = Add<TradeItemPopup>(popups, "TradeItemPopup");
		TopMenu(tradeItem.tradeItemTopMenu);
		// The item table sits on a "Table" child of a "ScrollView" child, and a UIScrollView is
		// added to that child.
		GameObject scroll = Child(tradeItem.gameObject, "ScrollView");
		scroll.AddComponent<UIScrollView>();
		GameObject item = Cell<TableViewCell_Item_Trade>();
		// The same row prefab is passed twice as the table's cell prefabs.
		Table<TableView_Equipment>(Child(scroll, "Table"), item, item);
	}

	/// <summary>The player picker of a trade popup: its table view sits on its scroll view's object.</summary>
	static TradePlayersListTableController PlayerPicker(GameObject popup)
	{
		// Add fills the controller's fields, creating playersTableScrollView. The table view is
		// then placed on that scroll view's object.
		TradePlayersListTableController players = Add<TradePlayersListTableController>(popup, "Players");
		TableView_PlayerListType1 table = Table<TableView_PlayerListType1>(players.playersTableScrollView.gameObject, Cell<TableViewCell_PlayerListType1>("nickname"));
		// The table's scrollView field is set by reflection to the controller's scroll view.
		Link(table, "scrollView", players.playersTableScrollView);
		return players;
	}
}
