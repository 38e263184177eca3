// The trades area in the scene: pending trades, the trade popups with their player picker, and the item-trade popup.
using UnityEngine;

public static partial class Scene
{
	static partial void AddTrades(GameObject panels, GameObject popups)
	{
		TradesPending pending = Add<TradesPending>(panels, "TradesPending");
		ItmTopMenu(pending.topMenu);
		ItmTopMenu(pending.pagesScrolableMenu);
		pending.noDataAvailableLabel.AddComponent<UILabel>().text = "No pending trades.";
		Table<TableView_TradesPending>(new GameObject("Table").ItmUnder(pending.pendingTradesTable),
			ItmCell<TableViewCell_TradesPendingSent>("Sent"), ItmCell<TableViewCell_TradesPendingReceived>("Received"),
			ItmCell<TableViewCell_TPBlingSent>("BlingSent", "name", "nickname", "money"), ItmCell<TableViewCell_TPBlingReceived>("BlingReceived", "name", "nickname", "money"));

		TradeType1Popup trade1 = Add<TradeType1Popup>(popups, "TradeType1Popup");
		Link(trade1, "tradePlayersListTableController", TrdPlayers(trade1.gameObject));
		foreach (UIInput input in new[] { trade1.quantityTextField, trade1.valuePerItemTextField })
			input.onChange.Add(new EventDelegate(() => trade1.TextFieldValueChanged(trade1.quantityTextField.value, trade1.valuePerItemTextField.value)));
		trade1.searchTextField.onChange.Add(new EventDelegate(() => trade1.SearchTextFieldValueChanged(trade1.searchTextField.value)));
		trade1.friendsCheckbox.onChange.Add(new EventDelegate(() => trade1.FriendsCheckboxStateChanged(trade1.friendsCheckbox.value)));

		TradeType2Popup trade2 = Add<TradeType2Popup>(popups, "TradeType2Popup");
		Link(trade2, "tradePlayersListTableController", TrdPlayers(trade2.gameObject));
		trade2.valuePerItemTextField.onChange.Add(new EventDelegate(() => trade2.TextFieldValueChanged(trade2.valuePerItemTextField.value)));
		trade2.searchTextField.onChange.Add(new EventDelegate(() => trade2.SearchTextFieldValueChanged(trade2.searchTextField.value)));
		trade2.friendsCheckbox.onChange.Add(new EventDelegate(() => trade2.FriendsCheckboxStateChanged(trade2.friendsCheckbox.value)));

		TradeItemPopup tradeItem = Add<TradeItemPopup>(popups, "TradeItemPopup");
		ItmTopMenu(tradeItem.tradeItemTopMenu);
		GameObject scroll = new GameObject("ScrollView").ItmUnder(tradeItem.gameObject);
		scroll.AddComponent<UIScrollView>();
		GameObject item = ItmCell<TableViewCell_Item_Trade>("ItemTrade");
		Table<TableView_Equipment>(new GameObject("Table").ItmUnder(scroll), item, item);
	}

	/// <summary>The player picker of a trade popup: its table view sits on its scroll view's object.</summary>
	static TradePlayersListTableController TrdPlayers(GameObject popup)
	{
		TradePlayersListTableController players = Add<TradePlayersListTableController>(popup, "Players");
		TableView_PlayerListType1 table = Table<TableView_PlayerListType1>(players.playersTableScrollView.gameObject, ItmCell<TableViewCell_PlayerListType1>("Player", "nickname"));
		Link(table, "scrollView", players.playersTableScrollView);
		return players;
	}
}
