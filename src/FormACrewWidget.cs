/*
 * Lets a user form a new crew once enough invited players have accepted. A refresh clears the name
 * field, disables the form button and requests the user's crew requests. The reply keeps only
 * accepted entries and shows them in a table, and the requirements-met container appears when
 * there are at least two. Typing in the name field toggles the form button. Pressing it sends the
 * name unless the panel manager asks for a change of crew view, and a reply whose "created" value
 * is not "0" opens the My Crew panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FormACrewWidget : GeneralScript
{
    [Header ("FormACrewWidget")]
    public GameObject   formACrewTableGO;
    public GameObject   noDataFoundLabelGO;
    public GameObject   reqNotMetContainerGO;
    public GameObject   reqMetContainerGO;
    public UIInput      crewNameTextField;
    public UIButton     formCrewButton;

    #region private_properties

    private GameObject delegateReference;
    /// <summary>
    /// Only the accepted requests from the last reply.
    /// </summary>
    private List<JSONObject> formNewCrewTableData;

    #endregion

    #region public_methods

    public FormACrewWidget()
	{
	}

    public void RefreshDataForValues()
    {
        crewNameTextField.value = string.Empty;
        // Runs after the field is cleared, so the button starts out disabled.
        UpdateFormCrewButtonState();
        GetDataFromServer();
    }

    public void SetDelegateRef(GameObject newDelegateRef)
    {
        delegateReference = newDelegateRef;
    }

    #endregion

    #region private_methods

    private void GetDataFromServer()
    {
        Dictionary<string, string> serverRequestDict = new Dictionary<string,string>();
        serverRequestDict.Add("request_users_id",UserManager.instance.GetUserID().ToString());

        ServerManager.instance.DoRequest(this.gameObject, "MCrew_Unity", "list_user_crew_request", serverRequestDict, string.Empty);
    }

    public void MCrew_Unity_list_user_crew_request(JSONObject serverData)
    {
        string jsonStr = serverData.ToString();
        // A JSON null reply becomes the text "null" and is treated as having no requests.
        if (jsonStr.Equals("null"))
        {
            formNewCrewTableData = new List<JSONObject>();
        }
        else
        {
            // use only these with "accepted" = "1" ("accepted" = "0" -> invitations sent that aren't available yet)
            formNewCrewTableData = GetListFromListForKeyValue(serverData.list, "accepted", "1");
        }

        if (formNewCrewTableData.Count > 0)
        {
            formACrewTableGO.SetActive(true);
            noDataFoundLabelGO.SetActive(false);

            // Two or more accepted players meet the requirement; with one, the not-met container
            // shows, but that player is still listed.
            if (formNewCrewTableData.Count >= 2)
            {
                reqNotMetContainerGO.SetActive(false);
                reqMetContainerGO.SetActive(true);
            }
            else
            {
                reqNotMetContainerGO.SetActive(true);
                reqMetContainerGO.SetActive(false);
            }
            this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(formNewCrewTableData, this.gameObject);
        }
        else
        {
            // With no accepted players the requirement notice shows and the no-data label takes
            // the table's place.
            reqNotMetContainerGO.SetActive(true);
            reqMetContainerGO.SetActive(false);
            formACrewTableGO.SetActive(false);
            noDataFoundLabelGO.SetActive(true);
        }
    }

	private void DoCreateCrew()
	{
        // The create request is sent only when this check returns false.
        if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeCrewJoinOrForm))
        {
            Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
            serverRequestDict.Add("name", crewNameTextField.value);

            ServerManager.instance.DoRequest(this.gameObject, "MCrew_Unity", "create_crew", serverRequestDict, string.Empty);
        }
	}

    public void MCrew_Unity_create_crew(JSONObject serverData)
    {
        String createdCrew = GetStringForKey(serverData, "created");
 
        // Any value other than "0" counts as a created crew.
        if (!createdCrew.Equals("0"))
        {
            PanelsManager.instance.ShowPanel(PanelType.PanelTypeMyCrew, "1");
        }
    }

    #endregion

    #region updateMethods

    private void UpdateFormCrewButtonState()
    {
        // Any name that is not empty enables the button, including a name made only of spaces.
        if (crewNameTextField.value.Length > 0)
        {
            EnableButton(formCrewButton);
        }
        else
        {
            DisableButton(formCrewButton);
        }
    }

    #endregion

    #region pushed_methods

    public void GoToTheWorldButtonPushed()
    {
        PanelsManager.instance.ShowPanel(PanelType.PanelTypeTheWorld);
    }

	public void FormCrewButtonPushed()
	{
		DoCreateCrew ();
	}

    public void CrewNameTextFieldChanged()
    {
        UpdateFormCrewButtonState();
    }

    #endregion

}
