/*
 * Shows the player's reputation in two steps: the details request fills the progress bar and its
 * label, and only its reply sends the second request for won items. That second reply is regrouped
 * into blocks of five rows, each led by a generated header row, before it goes to the child table
 * view. The details reply is kept in a field so the bar code can read it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ReputationPanel : GeneralPanel
{
	[Header("ReputationPanel")]
    public UIWidget repStatusRedBkSprite;
    public UIWidget repStatusGrayBkSprite;
    public UILabel repStatusValueLabel;
    
    private JSONObject serverDataJSONObject;
    
	public override string GetPanelTitle()
    {
        return "Reputation";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypeReputation;
    }
    
	public override void UpdateServerInfo (bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(this.gameObject, "MUserReputations", "get_reputation_details", null, string.Empty, true);
    }
	
	public void MUserReputations_get_reputation_details (JSONObject serverData)
	{
        this.UpdatePanel(serverData);
        
        // Stored before UpdateLabelsAndSprites, which reads this field rather than taking a
        // parameter.
        this.serverDataJSONObject = serverData;
        this.UpdateLabelsAndSprites();
        
        this.GetItemsListStatusFromServer();
    }
    
    private void GetItemsListStatusFromServer()
    {
        ServerManager.instance.DoRequest(this.gameObject, "MUserReputations", "get_user_items_won_unity", null, string.Empty, true);
    }
    public void MUserReputations_get_user_items_won_unity (JSONObject serverData)
	{
        this.gameObject.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef(this.ConstructTheTableArrayFromServerData(serverData), this.gameObject);
    }
    
    private void UpdateLabelsAndSprites()
    {
        int repPoints = this.GetIntegerForKey(this.serverDataJSONObject, "rep_points");
        int nextRankPoints = this.GetIntegerForKey(this.serverDataJSONObject, "next_rank_points");
        
        // "n0" gives whole numbers with the culture's group separators, e.g. 12345 and 20000 show
        // as "12,345/20,000" under an English culture.
        this.repStatusValueLabel.text = repPoints.ToString("n0") + "/" + nextRankPoints.ToString("n0");
        
        int gapSpriteWidth = this.repStatusGrayBkSprite.width;
        // Integer math cuts off the fraction before the float conversion: 7 of 30 points gives 23,
        // not 23.33. A zero next_rank_points (no next rank) shows a full bar.
        float repPercentFloatVal = nextRankPoints > 0 ? repPoints*100/nextRankPoints : 100;
        // The red bar is a share of the gray bar's width: a 200-wide gray bar at 23 percent gives
        // a red width of 46.
        int actualSpriteGetWidth = (int)(gapSpriteWidth*repPercentFloatVal/100f);
        
        this.repStatusRedBkSprite.width = actualSpriteGetWidth;
    }
    
    /// <summary>
    /// A header goes in before items 0, 5, 10 and so on, numbered from 0, e.g. 12 items give
    /// headers 0, 1 and 2 and a 15-row table; no items give an empty list.
    /// </summary>
    private List<JSONObject> ConstructTheTableArrayFromServerData(JSONObject serverData)
    {
        ArrayList tmpArray = new ArrayList();
        
        int categoryIndex = 0;
        int rankTitleIndex = 0;
        
        List<JSONObject> dataArray = serverData.list;
        for(int i = 0; i < dataArray.Count; i++)
        {
            if(categoryIndex == 0)
            {
                JSONObject tmpJSON = new JSONObject(JSONObject.Type.OBJECT);
                tmpJSON.AddField("cell_type", "header");
                
                string reputationString = this.Translate("Reputation Level");
                string rewardsString = this.Translate("Rewards");
                
                tmpJSON.AddField("text", reputationString + " " + rankTitleIndex.ToString("n0") + " " + rewardsString);
                
                tmpArray.Add(tmpJSON);
                rankTitleIndex++;
            }
            
            tmpArray.Add(dataArray[i]);
            
            if(categoryIndex == 4)
            {
                categoryIndex = 0;
            }
            else
            {
                categoryIndex++;
            }
        }
        
        // Copies the untyped list into the typed list the table view takes.
        List<JSONObject> updatedArray = new List<JSONObject>();
        foreach (JSONObject tmpJSONObject in tmpArray)
        {
            updatedArray.Add(tmpJSONObject);
        }
        
        return updatedArray;
    }
}
