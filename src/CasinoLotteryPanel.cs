/*
 * Lists the active lotteries in a child table view and lets the player buy a ticket for one of
 * them. A request for the list is answered by the handler whose name pairs the same module and
 * action strings. Buying runs in order: the pressed cell's id is stored, a confirmation popup
 * reports back to this panel, an OK sends the purchase, and its reply reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CasinoLotteryPanel : GeneralPanel, IPopup {
	
	/// <summary>
	/// Carries the lottery id from the button press to the confirmation, since the popup callback
	/// does not pass it back.
	/// </summary>
	private string cellClickedID;

	void Start () {
		
	}
	
	#region Panel methods
	
	public override string GetPanelTitle() {
		return "Lottery";
	}
	
	public override PanelType GetPanelType() {
		return PanelType.PanelTypeCasinoLottery;
	}
	
	public override void UpdateServerInfo(bool isBackBtn = false) {
		ServerManager.instance.DoRequest(this.gameObject, "MLotteryPrizes", "list_active_lotteries");
	}
	
	public void MLotteryPrizes_list_active_lotteries (JSONObject serverData) {
		this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTable (serverData.list);
	}	
	
	public void BuyTicketPressed(string cellID) {
		// An empty or null id shows no popup and keeps any earlier stored id.
		if (!IsNullOrEmpty (cellID)) {
			this.cellClickedID = cellID;
			ConfirmPopup popup = PanelsManager.instance.ShowPopup (PopupType.PopupTypeConfirm, "Are you sure you want to buy a ticket?", "buy", "OK", "Cancel", "Result") as ConfirmPopup;
			popup.popupInterface = this;
		}
	}
	
	private void BuyTicket() {
		Dictionary<string, string> ticketParams = new Dictionary<string, string>();
		ticketParams.Add("lottery_id", cellClickedID);
		ServerManager.instance.DoRequest(this.gameObject, "MLotteryPrizes", "buy_ticket", ticketParams);
	}
	
	/// <summary>
	/// Reloads the lottery list after a purchase so the table reflects the new state.
	/// </summary>
	public void MLotteryPrizes_buy_ticket(JSONObject serverData) {
		UpdateServerInfo();
	}

	#endregion
	
	#region IPopup implementation
	
	/// <summary>
	/// Cancel only closes the flow; the stored id stays until the next press overwrites it.
	/// </summary>
	public void ConfirmButtonClicked (GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict) {
		if (okClicked) {
			BuyTicket();
		}
	}
	
	#endregion
	
}
