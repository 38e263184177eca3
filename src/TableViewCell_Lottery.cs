/*
 * Writes one lottery entry's title, dates, ticket price, grand prize, tickets owned and extra
 * prize into labels, all taken from the row JSON.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableViewCell_Lottery : TableViewCell_General
{
	public UILabel startDateLbl;
	public UILabel drawDateLbl;
	public UILabel ticketPriceLbl;
	public UILabel grandPrizeLbl;
	public UILabel ticketsNoLbl;
	public UILabel extraInfoLbl;

	void Awake ()
	{
		
	}

	public override void UpdateCell (JSONObject detObj)
	{
		cellDetails = detObj; 
		cellID = GetStringForKey(cellDetails, "id");


		titleText.text = GetStringForKey(cellDetails, "title");
		startDateLbl.text = "Start Date: " + GetStringForKey(cellDetails, "start_date");
		drawDateLbl.text = "Draw Date: " + GetStringForKey(cellDetails, "end_date");

		// "C0" formats the fee as currency with no decimals in the current culture; for example,
		// 1500 reads "$1,500" under en-US.
		ticketPriceLbl.text = "Ticket Price: " + GetIntegerForKey(cellDetails, "entry_fee").ToString("C0");

		// Prize type 1 shows the prize as a raw diamond count. Any other type formats the prize as
		// currency.
		if (GetIntegerForKey(cellDetails, "prize_type") == 1)
		{
			grandPrizeLbl.text = "Grand Prize:" + GetStringForKey(cellDetails, "prize") + " Diamonds";
		}
		else
		{
			grandPrizeLbl.text = "Grand Prize:" + GetIntegerForKey(cellDetails, "prize").ToString("C0");
		}

		ticketsNoLbl.text = "Tickets Bought: " + GetStringForKey(cellDetails, "my_tickets");
		extraInfoLbl.text = GetStringForKey(cellDetails, "extra_prize");
	}
}
