/*
 * Backs the marketplace filter view: an owner-name field, a commodity table and pairs of mutually
 * exclusive checkboxes whose chosen values make up the sort order. Search and cancel call back
 * into parentReference by method name through SendMessage, so those names must match public
 * methods on the parent, as FilterSearchButtonPushed and ShowMainView do on
 * CommoditiesMarketplace. When the parent asks for values, UpdateTheServerValues rebuilds a JSON
 * object and a string dictionary with the same five fields, and each getter returns one of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommoditiesMarketplaceFilter : GeneralScript {
	
	/// <summary>
	/// Receives the SendMessage calls made by the search and cancel buttons.
	/// </summary>
	public GameObject parentReference;
	
	public UIInput ownerNameTextField;
	public UILabel selectedProductValueLabel;
	public TableView_CommoditiesMarketplaceFilter commoditiesMarketplaceFilterTableScript;
	
	/**
	 * Checkboxes
	 */
	public OppositeCheckboxGroupObjects[] oppositeCheckboxGroupObjects;

	private JSONObject paramsJSON;
	/// <summary>
	/// Created in Awake and reused: each rebuild clears and refills this same object, and
	/// ServerValuesContainerAsDict returns it rather than a copy.
	/// </summary>
	private Dictionary<string, string> paramsDictionary;
	
	#region Lifecycle

	void Awake() {
		
		paramsDictionary = new Dictionary<string, string>();
	}
	
	#endregion
	
	#region Updating Server Request Values
	
	public void UpdateCommoditiesSelectionTable(List<JSONObject> commoditiesTableList) {

		// The checkbox groups and the owner name go back to defaults every time the view opens,
		// before the table is filled with the current choices.
		ResetToDefaultsBase();
		gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(commoditiesTableList, this.gameObject);
	}

	public void UpdateSelectedroductValueLable(string labelText) {
		
		selectedProductValueLabel.text = labelText;
	}
	#endregion
	
	#region Reset
	
	public void ResetToDefaultsBase() {
		
		foreach(OppositeCheckboxGroupObjects objects in oppositeCheckboxGroupObjects) {
			
			objects.ResetToDefaults();
		}
		
		ownerNameTextField.value = string.Empty;
	}
	
	public void ResetToDefaultsIncludingSelectionTable() {

		ResetToDefaultsBase();

		// Also selects id "0" in the table, which is the "All" choice built by the marketplace.
		commoditiesMarketplaceFilterTableScript.CellSelected("0");
	}

	#endregion

	#region Opposite Checboxes Management
	
	public void CheckboxSelected(UIToggle sender) {
		
		// Only the first group that holds the toggle is updated.
		foreach(OppositeCheckboxGroupObjects objects in oppositeCheckboxGroupObjects) {

			if(objects.IsMemberOfGroup(sender)) {
				
				objects.UpdateObjectsForCheckbox(sender);
				
				// Exit loop and function after first match of opposite group
				return;
			}	
		}
		
	}
	#endregion

	#region Actions
	
	/**
	 * Gets called from subview
	 */
	public void SearchButtonPushed() {
		
		parentReference.SendMessage("FilterSearchButtonPushed");
	}
	
	/**
	 * Gets called from subview
	 */
	public void ClearButtonPushed() {
		
		ResetToDefaultsIncludingSelectionTable();
	}
	
	/**
	 * Gets called from subview
	 */
	public void CancelButtonPushed() {
		
		parentReference.SendMessage("ShowMainView");
	}
	#endregion
	
	#region Request Filter Results Container for server

	private void UpdateTheServerValues() {
		
		paramsJSON = new JSONObject(JSONObject.Type.OBJECT);
		paramsJSON.AddField("owner_name", ownerNameTextField.value);

		string orderBy = string.Empty;
		int paramsCounter = 0;
		// Joins each group's selected value in array order with single spaces; for example, values
		// "price" and "DESC" give "price DESC", and an empty array gives an empty string.
		foreach(OppositeCheckboxGroupObjects objects in oppositeCheckboxGroupObjects) {
			
			if(paramsCounter == 0) {

				orderBy = objects.GetGroupSelectedValue();
				
			} else {

				orderBy += " " + objects.GetGroupSelectedValue();
			}
			
			paramsCounter++;
		}
		
		paramsJSON.AddField("order_by", orderBy);

		// Pages is always "1" here; the marketplace substitutes its own page number when it sends
		// the request.
		paramsJSON.AddField("pages", "1");
		paramsJSON.AddField("filter_type", "2");
		paramsJSON.AddField("commodities_id", commoditiesMarketplaceFilterTableScript.GetActiveSelectionID());
		
		// With strings
		paramsDictionary.Clear();
		
		paramsDictionary.Add("owner_name", ownerNameTextField.value);
		paramsDictionary.Add("order_by", orderBy);
		paramsDictionary.Add("pages", "1");
		paramsDictionary.Add("filter_type", "2");
		paramsDictionary.Add("commodities_id", commoditiesMarketplaceFilterTableScript.GetActiveSelectionID());
	}
	
	public JSONObject ServerValuesContainerAsJSON () {
		
		UpdateTheServerValues();
		
		return paramsJSON;
	}
	
	public Dictionary<string, string> ServerValuesContainerAsDict () {
				
		UpdateTheServerValues();
		
		return paramsDictionary;
	}
	#endregion

	#region Opposite Checkboxes Management Class
	
	/// <summary>
	/// One pair of toggles acting as a two-way choice, each side carrying the request value it
	/// stands for; it is serializable so pairs can be set up in the inspector.
	/// </summary>
	[System.Serializable]
	public class OppositeCheckboxGroupObjects {
		
		public UIToggle leftCheckboxGO;
		public string leftCheckboxValue;
		
		public UIToggle rightCheckboxGO;
		public string rightCheckboxValue;
		
		/// <summary>
		/// Value of whichever toggle is on; empty until the group is first updated or reset.
		/// </summary>
		private string requestValue = string.Empty;
		
		public bool IsMemberOfGroup(UIToggle selectedCheckbox) {
			
			if(leftCheckboxGO == selectedCheckbox || rightCheckboxGO == selectedCheckbox) {
				
				return true;
			}
			
			return false;	
		}

		/// <summary>
		/// Keeps at most one toggle of the pair on: turning one on turns the other off and takes
		/// its value, and turning off the only active one falls back to the left toggle.
		/// </summary>
		public void UpdateObjectsForCheckbox(UIToggle selectedCheckbox) {
			
			requestValue = string.Empty;
			
			if(!leftCheckboxGO.value && !rightCheckboxGO.value) {
				
				// Reset in case both are off
				ResetToDefaults();
				
			} else if(leftCheckboxGO == selectedCheckbox) {
				
				rightCheckboxGO.value = false;
				
				if(leftCheckboxGO.value) {
				
					requestValue = leftCheckboxValue;
				}	
			} else {
				
				
				leftCheckboxGO.value = false;
				
				if(rightCheckboxGO.value) {
						
					requestValue = rightCheckboxValue;
				}
			}
			
		}	
		
		public void ResetToDefaults() {
			
			// The left toggle is the default choice.
			leftCheckboxGO.value = true;
			rightCheckboxGO.value = false;
			
			requestValue = leftCheckboxValue;
		}
		
		public string GetGroupSelectedValue() {
			
			// A group never reports an empty value; it falls back to the left value and sets the
			// toggles to match.
			if (requestValue.Equals(string.Empty)) {
				
				// In case
				ResetToDefaults();
			}

			return requestValue;
		}
	}
	#endregion 
	

}
