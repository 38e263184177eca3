/*
 * Collects player search filters: a name field plus groups of two mutually exclusive toggles, each
 * group giving one request key and value. Toggle events go to CheckboxSelected, which lets the
 * owning group uncheck the partner toggle and record the value. ServerValuesContainerAsJSON and
 * ServerValuesContainerAsDict rebuild the parameters from the current state on each call. Search
 * and cancel are forwarded to parentReference with SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TheWorldPanelPlayersFilter : GeneralPanel {

	// Variables
	public GameObject parentReference;

	public UIInput nameTextField;

	[Serializable]
	public class OppositeCheckboxGroupObjects {
		public UIToggle leftCheckboxGO;
		public string leftCheckboxValue;
		public UIToggle rightCheckboxGO;
		public string rightCheckboxValue;
		public string requestKey;
		private string requestValue = "0"; 

		public bool IsMemberOfGroup(UIToggle selectedCheckbox) {
			if (leftCheckboxGO == selectedCheckbox || rightCheckboxGO == selectedCheckbox) {
				return true;
			} else {
				return false;
			}
		}

		/// <summary>
		/// Any toggle other than the left one is handled as the right one, so callers check
		/// IsMemberOfGroup first. Example: ticking left sets requestValue to leftCheckboxValue and
		/// clears the right toggle, while unticking left gives "0".
		/// </summary>
		public void UpdateObjectsForCheckbox(UIToggle selectedCheckbox) {
			requestValue = "0";
			if (leftCheckboxGO == selectedCheckbox) {
				rightCheckboxGO.value = false;
				if (leftCheckboxGO.value) {
					requestValue = leftCheckboxValue;
				}
			} else {
				leftCheckboxGO.value = false;
				if (rightCheckboxGO.value) {
					requestValue = rightCheckboxValue;
				}
			}
		}

		public void ResetToDefaults() {
			leftCheckboxGO.value = false;
			rightCheckboxGO.value = false;
			requestValue = "0";
		}

		public JSONObject ServerRequestValuesAsJSON(){
			JSONObject newObject = new JSONObject (JSONObject.Type.OBJECT);
			newObject.AddField (requestKey, requestValue);
			return newObject;
		}

        public Dictionary<string, string> ServerRequestValuesAsDictionary()
        {
            Dictionary<string, string> newObject = new Dictionary<string, string>();
            newObject.Add(requestKey, requestValue);
            return newObject;
        }
    }

	public OppositeCheckboxGroupObjects[] oppositeCheckboxGroupObjects;

  	private JSONObject paramsJSON;

    private Dictionary<string, string> paramsDictionary;

	// Methods

    void Awake()
    {
        paramsDictionary = new Dictionary<string, string>();
        
        nameTextField.clearInput = true;
    }

	public void CheckboxSelected(UIToggle sender) {
		foreach (OppositeCheckboxGroupObjects group in oppositeCheckboxGroupObjects) {
			if (group.IsMemberOfGroup (sender)) {
				group.UpdateObjectsForCheckbox (sender);
				// Only the first group that contains the toggle is updated.
				return;
			}
		}
	}

	public void SearchButtonPushed() {
        // parentReference must have a method with this name to receive the search.
        parentReference.SendMessage("PlayerFilterSearchButtonPushed");
	}

	public void ClearButtonPushed() {
		foreach (OppositeCheckboxGroupObjects group in oppositeCheckboxGroupObjects) {
			group.ResetToDefaults ();
		}
		nameTextField.value = string.Empty;
	}

	public void CancelButtonPushed() {
		parentReference.SendMessage ("ShowPanelByIDWithoutUpdate", "0");
	}

	private void UpdateTheServerValues() {
		JSONObject newObject = new JSONObject (JSONObject.Type.OBJECT);

  
        // "player name" is treated as the field's placeholder: the JSON leaves out searchString,
        // while the dictionary below sends it empty.
        if (!nameTextField.value.Equals("player name")) {
            newObject.AddField("searchString", nameTextField.value);
		}
		foreach (OppositeCheckboxGroupObjects group in oppositeCheckboxGroupObjects) {
			JSONObject groupValuesObject = group.ServerRequestValuesAsJSON ();

			// Each group object holds exactly one field, so keys[0] is its requestKey.
			newObject.AddField (groupValuesObject.keys[0], GetStringForKey (groupValuesObject, groupValuesObject.keys[0]));
		}
		paramsJSON = newObject;


        // The same dictionary instance is cleared and refilled, so a dictionary returned earlier
        // by ServerValuesContainerAsDict changes with each later call.
        paramsDictionary.Clear();

        if (!nameTextField.value.Equals("player name"))
        {
            paramsDictionary.Add("searchString", nameTextField.value);
        } else
        {
            paramsDictionary.Add("searchString", string.Empty);
        }
        

        foreach (OppositeCheckboxGroupObjects group in oppositeCheckboxGroupObjects)
        {
            Dictionary<string, string> groupValuesObject = group.ServerRequestValuesAsDictionary();

            foreach (KeyValuePair<string, string> pair in groupValuesObject)
            {
                // Dictionary.Add throws on a repeated key, so every requestKey must be distinct
                // and must differ from "searchString".
                paramsDictionary.Add(pair.Key, pair.Value);
            }
            
        }
    }

	public JSONObject ServerValuesContainerAsJSON() {
		UpdateTheServerValues ();
		return paramsJSON;
	}

    public Dictionary<string, string> ServerValuesContainerAsDict()
    {
        UpdateTheServerValues();
        return paramsDictionary;
    }
}
