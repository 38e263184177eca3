/*
 * Drives one map block tile: it shows the block's income and ownership and sends buy, abandon,
 * attack, spy and detail requests for it. UpdateBlock stores the block JSON that every later
 * request reads its id and hood_id from, so it must run before any button handler. The tile has
 * one of three states, tested in the same order in UpdateBlock and AttackBuyButtonPressed:
 * unowned, owned by the current user, or owned by someone else. After spy, attack, buy or abandon
 * replies, the parent MapPanel reloads the hood's blocks and, when present, the user's war stats.
 * An attack reply with choose_buy set to 1 opens a confirm popup whose OK leads to DoBuyBlock.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockTile : GeneralScript,IPopup {
    public UILabel incomeLbl;
    public UILabel ownerLbl;
    public UIButton attackBuyButton;
    public MapPanel mapPanel;

    private JSONObject blockDetails;

	void Start () {
	    // Found once in Start among the parents; every response handler below calls through it.
	    mapPanel = GetComponentInParent<MapPanel>();
	}

    public string GetBlockID()
    {
        return GetStringForKey(blockDetails, "id");
    }
	
	public void UpdateBlock (JSONObject blockDetailsTmp) 
    {
        blockDetails = blockDetailsTmp;

        // C0 formats as currency with no decimals under the current culture, for example 1500 as
        // $1,500 in en-US.
        incomeLbl.text = GetIntegerForKey(blockDetails, "cash_bonus").ToString("C0");

        // Branch order matters: owned equal to 0 is tested before the owner check, so an unowned
        // block shows Buy whatever its owner_id holds.
        if (GetIntegerForKey(blockDetails, "owned") == 0)
        {
            attackBuyButton.GetComponentInChildren<UILabel>().text = "Buy";
            ownerLbl.color = Color.white;
            ownerLbl.text = Translate("FREE: $" + GetIntegerForKey(blockDetails, "buy_price").ToString("N0"));
        }
        else if (GetIntegerForKey(blockDetails, "owner_id") == UserManager.instance.GetUserID())
        {
            attackBuyButton.GetComponentInChildren<UILabel>().text = "Abandon";
            ownerLbl.color = Color.white;
            ownerLbl.text = Translate("Block is YOURS");
        }
        else
        {
            attackBuyButton.GetComponentInChildren<UILabel>().text = "Attack";
            ownerLbl.color = Color.white;
            ownerLbl.text = Translate("Owner: ") + GetStringForKey(blockDetails, "nickname");
        }
	}

    public void SpyButtonPressed()
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        paramsDict.Add("blocks_id",GetStringForKey(blockDetails, "id"));
        ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "spy_block", paramsDict);
    }

    public void MWarsHoodsBlocks_spy_block(JSONObject serverData)
    {
        mapPanel.UpdateBlocks(GetStringForKey(blockDetails, "hood_id"));
        if (serverData.HasField("user_wars_stats"))
        {
            mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
        }
    }

    public void AttackBuyButtonPressed()
    {
        // Uses the same tests in the same order as UpdateBlock, so the request sent matches the
        // label shown as long as blockDetails has not changed since.
        if (GetIntegerForKey(blockDetails, "owned") == 0)
        {
            Dictionary<string, string> paramsDict = new Dictionary<string, string>();
            paramsDict.Add("blocks_id", GetStringForKey(blockDetails, "id"));
            ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "buy_block", paramsDict);
        }
        else if (GetIntegerForKey(blockDetails, "owner_id") == UserManager.instance.GetUserID())
        {
            Dictionary<string, string> paramsDict = new Dictionary<string, string>();
            paramsDict.Add("blocks_id", GetStringForKey(blockDetails, "id"));
            ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "abandon_block", paramsDict);
        }
        else
        {
            Dictionary<string, string> paramsDict = new Dictionary<string, string>();
            paramsDict.Add("blocks_id", GetStringForKey(blockDetails, "id"));
            ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "attack_block_unity", paramsDict);
        }
    }
    public void MWarsHoodsBlocks_attack_block_unity(JSONObject serverData)
    {
        mapPanel.UpdateBlocks(GetStringForKey(blockDetails, "hood_id"));
        if (serverData.HasField("user_wars_stats"))
        {
            mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
        }
        if (GetIntegerForKey(serverData, "choose_buy") == 1)
        {
            // The identifier buy_block is what ConfirmButtonClicked matches, and assigning
            // popupInterface routes the answer back to this tile.
            ConfirmPopup popupConfirm = (ConfirmPopup)PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm,
                                                GetStringForKey(serverData, "details"), "buy_block", 
                                                Translate("Buy Block"), Translate("No Thanks"), "Result");

            popupConfirm.popupInterface = this;

        }
    }
    public void MWarsHoodsBlocks_buy_block(JSONObject serverData)
    {
        mapPanel.UpdateBlocks(GetStringForKey(blockDetails, "hood_id"));
        if (serverData.HasField("user_wars_stats"))
        {
            mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
        }
    }

    public void MWarsHoodsBlocks_abandon_block(JSONObject serverData)
    {
        mapPanel.UpdateBlocks(GetStringForKey(blockDetails, "hood_id"));
        if (serverData.HasField("user_wars_stats"))
        {
            mapPanel.UpdateUserStats(serverData.GetField("user_wars_stats"));
        }
    }

    public void DoBuyBlock()
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        paramsDict.Add("blocks_id", GetStringForKey(blockDetails, "id"));
        // special is set to 1 only on this path, the buy offered after an attack; the plain Buy
        // button sends blocks_id alone. Both replies reach the same buy_block handler.
        paramsDict.Add("special", "1");
        ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "buy_block", paramsDict);
    }

    public void BlockClicked()
    {
        Dictionary<string, string> paramsDict = new Dictionary<string, string>();
        paramsDict.Add("blocks_id", GetStringForKey(blockDetails, "id"));
        ServerManager.instance.DoRequest(gameObject, "MWarsHoodsBlocks", "get_block_details_unity", paramsDict);
    }

    public void MWarsHoodsBlocks_get_block_details_unity(JSONObject serverData)
    {
        PanelsManager.instance.ShowPopup(PopupType.PopupTypeHoodBlockDetails, serverData, "default");
    }



    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, System.Collections.Generic.Dictionary<string, string> paramsDict)
    {
        // Cancel, and any identifier other than buy_block, do nothing.
        if(okClicked)
        {
            if(sender.identifier == "buy_block")
            {
                DoBuyBlock();
            }
        }
    }
}
