/*
 * Hosts three crew subpanels (forming a crew, invitations sent and invitations received) behind a
 * top menu whose button ids match each SubpanelObject's subpanelID. The first normal call builds
 * the menu and selects id "0", and later calls show the active subpanel and make it reload through
 * SendMessage. With a refresh flag of "1" it asks UserManager for fresh user info instead. When
 * that info arrives while this panel is active, UserInfoUpdated runs the normal path again.
 * ButtonClicked switches subpanels only for a new id, and only when the panel manager does not ask
 * for a change of crew view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FormOrJoinCrew : GeneralPanel, IUserManager
{
    #region private_properties

    [Header("FormOrJoinCrew")]
    public GameObject   topMenu;
    public List<SubpanelObject> subpanesGOList;

    private JSONObject topMenuButtonsList;

    /// <summary>
    /// Stays "-1" until the top menu is built, which is how UpdateServerInfo knows it must build
    /// it.
    /// </summary>
    private String activeMenuID = "-1";

    #endregion

    #region public_methods

    public FormOrJoinCrew()
	{
	}

    public override string GetPanelTitle()
    {
        return "My Crew";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeCrewJoinOrForm;
    }

    public override void UpdateServerInfo(String withRefreshUserInfo = "0")
	{
		// refresh User Info when switching here
		if (withRefreshUserInfo.Equals("1")) {
            UserManager.instance.registerDelegate(this);
            UserManager.instance.UpdateUserBasicInfo(false);

            // if we have already been on this crew, but need to refresh data, select first segmented button
            if(StringToInt(this.activeMenuID) > 0)
            {
                activeMenuID = "0"; // to skip segmented button binding by index
                // ButtonClicked ignores an id equal to activeMenuID, so a resulting click on "0"
                // does not switch or reload a subpanel here.
                topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);
            }
		}

		// In refresh mode neither branch runs; the subpanel is shown later through
		// UserInfoUpdated.
		if (!activeMenuID.Equals ("-1") && !withRefreshUserInfo.Equals("1")) {
			ShowSubpanelWithID (activeMenuID, true);
		} else if(!withRefreshUserInfo.Equals("1")) {
			ConstructTopMenu();
		}
	}

    public void UserInfoUpdated(JSONObject userData)
    {
        // User info updates are ignored while another panel is active.
        if (PanelsManager.instance.GetActivePanelObject() == this.gameObject)
        {
            // to also update check for handling crew select disabled condition
            UpdateServerInfo();
        }
    }

    #endregion

    #region private_methods

    private void ConstructTopMenu()
    {
        JSONObject formingCrewButton = new JSONObject(JSONObject.Type.OBJECT);
        formingCrewButton.AddField("id", "0");
        formingCrewButton.AddField("title", "Forming a crew");

        JSONObject invitationsSentButton = new JSONObject(JSONObject.Type.OBJECT);
        invitationsSentButton.AddField("id", "1");
        invitationsSentButton.AddField("title", "Invitation Sent");

        JSONObject invitationsListButton = new JSONObject(JSONObject.Type.OBJECT);
        invitationsListButton.AddField("id", "2");
        invitationsListButton.AddField("title", "Invitation Received");

        topMenuButtonsList = new JSONObject(JSONObject.Type.ARRAY);
        topMenuButtonsList.Add(formingCrewButton);
        topMenuButtonsList.Add(invitationsSentButton);
        topMenuButtonsList.Add(invitationsListButton);

        topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu(topMenuButtonsList, this.gameObject);
        topMenu.GetComponent<GeneralTopMenu>().PressButton(0);

        // set button 0
        topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex(0);

        // Moves activeMenuID from "-1" to "0", which sends UpdateServerInfo down the path that
        // shows and reloads the first subpanel.
        ButtonClicked("0");
    }

    // GeneralTopMenu_Ref
    public void ButtonClicked(string typeID)
    {
        // A click on the current button is ignored, as is any click while the panel manager asks
        // for a change of crew view.
        if (!PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection(PanelType.PanelTypeCrewJoinOrForm) && !activeMenuID.Equals(typeID))
        {
            activeMenuID = typeID;
            UpdateServerInfo();
        }
    }

    #endregion

    #region subpanelHandler

    private void ShowSubpanelWithID(string newSubPanelID, bool withReloadData)
    {
        for (int i = 0; i < subpanesGOList.Count; i++)
        {
            SubpanelObject subpanelObj = subpanesGOList[i];
            // Every subpanel is visited, so the matching one is shown and all others hidden; an id
            // that matches none leaves all of them hidden.
            subpanelObj.ShowHideSubpanelForActiveID(newSubPanelID, withReloadData, this.gameObject);
        }
    }

    /// <summary>
    /// Pairs a widget with the menu id that shows it; the Serializable attribute lets Unity fill
    /// the list in the inspector.
    /// </summary>
    [System.Serializable]
    public class SubpanelObject
    {
        public GameObject subpanelWidgetGO;
        public string subpanelID;

        public void ShowHideSubpanelForActiveID(string activeSubpanelID, bool withReloadData, GameObject delegateRef)
        {
            if (this.subpanelID.Equals(activeSubpanelID))
            {
                this.subpanelWidgetGO.SetActive(true);
                if (withReloadData)
                {
                    RefreshSubpanelData(delegateRef);
                }
            }
            else
            {
                this.subpanelWidgetGO.SetActive(false);
            }
        }

        public bool IsThisTheSubpanelID(String compareID)
        {
            if (this.subpanelID.Equals(compareID))
            {
                return true;
            }
            return false;
        }

        public void RefreshSubpanelData(GameObject delegateRef)
        {
            // DontRequireReceiver lets widgets without these methods ignore the messages; the data
            // refresh is sent before the delegate reference.
            this.subpanelWidgetGO.SendMessage("RefreshDataForValues", SendMessageOptions.DontRequireReceiver);
            this.subpanelWidgetGO.SendMessage("SetDelegateRef", delegateRef, SendMessageOptions.DontRequireReceiver);
        }
    }

    #endregion
}
