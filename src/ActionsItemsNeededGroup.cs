/*
 * Spreads server lists of needed items and commodities over fixed pools of prebuilt group objects
 * set in the inspector. For each list, the first slots, up to the pool size, are activated and
 * filled with one JSON entry each plus the table delegate. Every remaining slot is hidden, and
 * entries beyond the pool size are not shown.
 */
using UnityEngine;
using System.Collections;

public class ActionsItemsNeededGroup : GeneralScript {

	public GameObject[] availableItemsGroupArray;
	public GameObject[] availableCommoditiesGroupArray;

	GameObject tableDelegate;

	ArrayList serverItemsList;	// "needs" - from server
	ArrayList serverCommoditiesList; // "commodities_needed" - from server

	void Awake()
	{
		serverItemsList = new ArrayList();
		serverCommoditiesList = new ArrayList();
	}

	/// <summary>
	/// Refreshes only the item slots; the commodity slots keep whatever state they had before.
	/// </summary>
	public void UpdateUIAndData(ArrayList itemsList, GameObject tableDelegate)
	{
		this.tableDelegate = tableDelegate;

		serverItemsList = itemsList;
		ShowActiveItemGroups();
	}

	public void UpdateUIAndData(ArrayList itemsList, ArrayList commoditiesList, GameObject tableDelegate)
	{
		this.tableDelegate = tableDelegate;

		serverItemsList = itemsList;
		ShowActiveItemGroups();

		serverCommoditiesList = commoditiesList;
		ShowActiveCommodityGroups();
	}

	void ShowActiveItemGroups()
	{
		int numberOfItems = serverItemsList.Count;
		// Example: 5 entries and 3 slots show 3 entries; the other 2 are dropped.
		if (availableItemsGroupArray.Length < serverItemsList.Count) 
		{
			numberOfItems = availableItemsGroupArray.Length; // this shouldn't happen
		}

		for (int index = 0; index < numberOfItems; index++) 
		{
			ShowHideAndUpdateItemGroup(index, true);
		}

		// Hides slots left over from a longer earlier list; for example, 2 entries with 4 slots
		// hide slots 2 and 3.
		for (int index = numberOfItems; index < availableItemsGroupArray.Length; index++) 
		{
			ShowHideAndUpdateItemGroup(index, false);	
		}
	}

	void ShowActiveCommodityGroups()
	{
		int numberOfItems = serverCommoditiesList.Count;
		if (availableCommoditiesGroupArray.Length < serverCommoditiesList.Count) 
		{
			numberOfItems = availableCommoditiesGroupArray.Length; // this shouldn't happen
		}
		
		for (int index = 0; index < numberOfItems; index++) 
		{
			ShowHideAndUpdateCommodityGroup(index, true);
		}
		
		for (int index = numberOfItems; index < availableCommoditiesGroupArray.Length; index++) 
		{
			ShowHideAndUpdateCommodityGroup(index, false);	
		}
	}

	void ShowHideAndUpdateItemGroup(int itemIndex, bool show)
	{
		GameObject currentItemGroup = availableItemsGroupArray[itemIndex];
		currentItemGroup.gameObject.SetActive(show); // show/hide
		if(show)
		{
			// Each list entry is cast to JSONObject, so the list must hold only JSONObject
			// entries.
			JSONObject currentItemData = (JSONObject)serverItemsList[itemIndex];
			// Passing the delegate lets the item group send its buy and equip requests back to
			// that object.
			currentItemGroup.gameObject.GetComponent<ActionsItemGroup>().UpdateUIAndData(currentItemData, tableDelegate);
		}
	}

	void ShowHideAndUpdateCommodityGroup(int itemIndex, bool show)
	{
		GameObject currentItemGroup = availableCommoditiesGroupArray[itemIndex];
		currentItemGroup.gameObject.SetActive(show); // show/hide
		if(show)
		{
			JSONObject currentItemData = (JSONObject)serverCommoditiesList[itemIndex];
			currentItemGroup.gameObject.GetComponent<ActionsCommodityGroup>().UpdateUIAndData(currentItemData, tableDelegate);
		}
	}
}
