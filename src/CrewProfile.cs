/*
 * Shows a crew's profile: its member table, its avatar, and the join, invite and form-cartel
 * buttons the current user qualifies for. UpdateServerInfo stores the crew id in a shared request
 * and asks for the member list. A nonempty reply triggers a second request for crew details that
 * reuses the same request, and only that second reply fills the panel, avatar, buttons and table.
 * The three button handlers read the crew id back from the stored request, so they depend on
 * UpdateServerInfo having run. The avatar can be replaced later through ImageLoaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrewProfile : GeneralPanel, IDownloadImage
{
    #region public_properties

    [Header("CrewProfile")]
    public UITexture    avatarImageTexture;
    public GameObject   joinCrewButton;
    public GameObject   inviteCrewButton;
    public GameObject   formCartelButton;

    #endregion

    #region private_properties

    /// <summary>
    /// Member rows kept from the first reply until the details reply can show them in the table.
    /// </summary>
    private List<JSONObject> tableDataList;
    /// <summary>
    /// Holds the crew id for the details request and for every button action.
    /// </summary>
    private Dictionary<string, string> serverRequest;
    /// <summary>
    /// The first element of the details reply, read for the avatar and the crew's cartel id.
    /// </summary>
    private JSONObject crewDetailsData;

    #endregion

    #region public_methods

    public override string GetPanelTitle()
    {
        return "Crew Profile";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeCrewProfile;
    }

    public override void UpdateServerInfo(string newCrewID)
    {
        serverRequest = new Dictionary<string, string>();
        serverRequest.Add("crew_id", newCrewID);

        ServerManager.instance.DoRequest(this.gameObject, "MCrew_Unity", "list_crew_players", serverRequest, string.Empty);
    }

    public void MCrew_Unity_list_crew_players(JSONObject serverData)
    {
        tableDataList = serverData.list;
        // With no members the details are never requested, so the panel keeps what it showed
        // before.
        if (tableDataList.Count > 0)
        {
            GetCrewDetails();
        }
    }

    #endregion

    #region private_methods

    private void GetCrewDetails()
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCrew_Unity", "list_crew_details_cw", serverRequest, string.Empty);
    }

    public void MCrew_Unity_list_crew_details_cw(JSONObject serverData)
    {
        // Only the first element of the reply is used.
        crewDetailsData = serverData[0];
        UpdatePanel(crewDetailsData);
        UpdateAvatar();
        UpdateButtons();
        this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(tableDataList, this.gameObject);
    }

    // join crew

    private void DoJoinToCrew(Dictionary<string, string> serverRequestDict)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCrew_Unity", "invites_request_crew_cw", serverRequestDict, string.Empty);
    }

    public void MCrew_Unity_invites_request_crew_cw(JSONObject serverData)
    {
    }

    // invite crew

    private void DoInviteCrew(Dictionary<string, string> serverRequestDict)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCartel_Unity", "invites_request_cartel_cw", serverRequestDict, string.Empty);
    }

    public void MCartel_Unity_invites_request_cartel_cw(JSONObject serverData)
    {
    }

    // form cartel

    private void DoFormCartel(Dictionary<string, string> serverRequestDict)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCartel_Unity", "form_cartel", serverRequestDict, string.Empty);
    }

    public void MCartel_Unity_form_cartel(JSONObject serverData)
    {
    }

    #endregion

    #region updateMethods

    private void UpdateAvatar()
    {
        string avatarName = GetStringForKey(this.crewDetailsData, "avatar");

        // update crew image
        this.avatarImageTexture.mainTexture = GameManager.instance.GetImage(avatarName, this, true, "default");
    }

    private void UpdateButtons()
    {
        // A crew id that converts to zero or less means the user has no crew, and only then is
        // joining offered.
        double userCrewID = StringToDouble(UserManager.instance.crewID);
        if (userCrewID <= 0)
        {
            joinCrewButton.SetActive(true);
        }
        else
        {
            joinCrewButton.SetActive(false);
        }

        string playerCartelID = UserManager.instance.cartelID;
        string crewCartelID = GetStringForKey(this.crewDetailsData, "cartel_id");
        // Inviting is offered at player level 3 when the player's cartel id string differs from
        // the crew's, for example "4" against "0".
        if (UserManager.instance.playerLevel == 3 && !playerCartelID.Equals(crewCartelID))
        {
            inviteCrewButton.SetActive(true);
        }
        else
        {
            inviteCrewButton.SetActive(false);
        }

        double playerCartelIDDouble = StringToDouble(playerCartelID);
        double crewCartelIDDouble = StringToDouble(crewCartelID);
        // Forming a cartel needs level 2 with neither the player nor the crew in a cartel: level 2
        // with ids "0" and "0" shows the button, and a crew cartel of "7" hides it.
        if (UserManager.instance.playerLevel == 2 && playerCartelIDDouble <= 0 && crewCartelIDDouble <= 0)
        {
            formCartelButton.SetActive(true);
        }
        else
        {
            formCartelButton.SetActive(false);
        }
    }

    #endregion

    #region pushedMethods

    public void JoinCrewButtonPushed()
    {
        Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
        serverRequestDict.Add("crew_id", serverRequest["crew_id"]);
        // Sends "invite" as "0"; the cartel invite below sends "1" along with the player's cartel
        // id.
        serverRequestDict.Add("invite", "0");

        DoJoinToCrew(serverRequestDict);
    }

    public void InviteCrewButtonPushed()
    {
        Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
        serverRequestDict.Add("crew_id", serverRequest["crew_id"]);
        serverRequestDict.Add("cartel_id", UserManager.instance.cartelID);
        serverRequestDict.Add("invite", "1");

        DoInviteCrew(serverRequestDict);
    }

    public void FormCartelButtonPushed()
    {
        Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
        serverRequestDict.Add("crew_id", serverRequest["crew_id"]);
        // Sends both the viewed crew's id and the user's own crew id.
        serverRequestDict.Add("request_crew_id", UserManager.instance.crewID);

        DoFormCartel(serverRequestDict);
    }

    #endregion

    #region delegate_methods

    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        // Replaces the avatar with the loaded texture whatever the identifier is.
        this.avatarImageTexture.mainTexture = tmpTexture;
    }

    #endregion    
}
