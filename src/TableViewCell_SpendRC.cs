/*
 * Shows one purchasable stat upgrade and sends its purchase to the server. When increment_value is
 * 0 the main button opens a confirm popup at once, and OK calls the cell's "Function Name" with no
 * parameters. When increment_value is positive, a slider and the plus and minus buttons choose an
 * amount, and the main button asks the server for a confirmation text. The reply opens a popup,
 * and OK sends that amount to the same function. A successful purchase reloads the owning
 * SpendRCPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

public class TableViewCell_SpendRC : TableViewCell_General, IPopup, IDownloadImage
{
    [Header("TableViewCell_SpendRC")]
    public SpendRCPanel spendRCPanel;
    public UILabel sliderValueLbl;
    public UISlider mainSlider;
    public UITexture cellIcon;
    public UILabel diamondsCostLbl;
    
    
    /// <summary>
    /// Amount the player has picked, kept between 0 and maxValue - currentValue; SliderMoved snaps
    /// it to a multiple of incrementValue.
    /// </summary>
    private int sliderInt;
    private int maxValue;
    private int currentValue;
    private int incrementValue;
    
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;

        titleText.text = GetStringForKey(cellDetails, "Title");
        subTitleText.text = GetStringForKey(cellDetails, "Description");

		if(diamondsCostLbl)
			diamondsCostLbl.text = GetStringForKey(cellDetails, "cost");
		
        string iconName = GetStringForKey(cellDetails, "icon_name");
        if(cellIcon && !IsNullOrEmpty(iconName))
        {
            cellIcon.mainTexture = GameManager.instance.GetImage(iconName, this, false, "default");
        }
        
        // A positive increment_value turns on the slider mode; 0 leaves the slider fields unset
        // and the cell works as a single confirm-and-buy button.
        incrementValue = GetIntegerForKey(cellDetails, "increment_value");
        if(incrementValue > 0)
        {
            maxValue = GetIntegerForKey(cellDetails, "max_value");
            currentValue = GetIntegerForKey(cellDetails, "current_value");
            // Only values still below the cap get a slider, which starts at an amount of 1; at or
            // above the cap the slider and every child button are hidden and the subtitle says no
            // more can be added.
            if(currentValue < maxValue)
            {
                sliderInt = 1;
                if(mainSlider)
                {
                    UpdateSlider();
                }
            }
            else
            {
                mainSlider.gameObject.SetActive(false);
                foreach(UIButton button in this.gameObject.GetComponentsInChildren<UIButton>())
                {
                    button.gameObject.SetActive(false);
                    subTitleText.text = this.Translate("You can not increase this any more!");
                }
            }
        }
    }
    
    public override void MainButtonClicked()
    {
        // The mode is read again from cellDetails rather than from incrementValue, so it always
        // matches the last data passed to UpdateCell.
        if(GetIntegerForKey(cellDetails, "increment_value") == 0)
        {
            ConfirmPopup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(cellDetails, "confirm_message"), GetStringForKey(cellDetails, "Function Name"), "OK", "Cancel", "Result") as ConfirmPopup;
            popup.popupInterface = this;
        }
        else
        {
            Dictionary<string, string> paramsDict = new Dictionary<string, string>();
            paramsDict.Add("stats", GetStringForKey(cellDetails, "stat_name"));
            // The amount is the current sliderInt as text, not the raw slider position.
            paramsDict.Add("amount", GetSliderValue());
            // Send server request
            ServerManager.instance.DoRequest(gameObject, "MUsers", "confirm_buy_stats_unity", paramsDict, string.Empty, true);
        }
    }
    
    public void MUsers_confirm_buy_stats_unity(JSONObject serverData)
    {
        // The popup identifier is the cell's "Function Name", which ConfirmButtonClicked later
        // uses as the server function to call.
        ConfirmPopup popup = PanelsManager.instance.ShowPopup(PopupType.PopupTypeConfirm, GetStringForKey(serverData, "confirm_result"), GetStringForKey(cellDetails, "Function Name"), "OK", "Cancel", "Result") as ConfirmPopup;
        popup.popupInterface = this;
    }
    
    string GetSliderValue()
    {
        return sliderInt.ToString();
    }
    
    void UpdateValue()
    {
        sliderValueLbl.text = sliderInt.ToString();
    }
    
    void UpdateSlider()
    {
        if(mainSlider)
        {
            // Converts the amount back to a 0..1 slider position; with max 100 and current 40 the
            // range is 60, so an amount of 1 sets the slider to 1/60.
            mainSlider.Set((float)sliderInt/(float)(maxValue - currentValue), true);
        }
    }
    
    public void SliderMoved(float value)
    {
        // Example: max 100, current 40, increment 5 and slider 0.37 give 0.37 × 60 = 22.2,
        // truncated to 22; 22 / 5 = 4.4 rounds to 4 steps, so the amount becomes 20.
        sliderInt = (int)(value * (maxValue - currentValue));
        float steps = Mathf.Round(((float)sliderInt / (float)incrementValue));
        sliderInt = (int)(steps)*incrementValue;
        UpdateValue();
    }
    
    public void MinusPushed()
    {
        if(sliderInt > 0)
        {
            sliderInt -= incrementValue;
        }
        // Stepping down can pass zero (10 - 25 = -15), so the amount is clamped back to 0.
        if(sliderInt < 0)
        {
            sliderInt = 0;
        }
        UpdateValue();
        UpdateSlider();
    }
    
    public void PlusPushed()
    {
        if(sliderInt < (maxValue - currentValue))
        {
            sliderInt += incrementValue;
        }
        // Stepping up can pass the range (with a range of 60 and an increment of 25, 50 becomes
        // 75), so the amount is clamped to 60.
        if(sliderInt > (maxValue - currentValue))
        {
            sliderInt = maxValue - currentValue;
        }
        UpdateValue();
        UpdateSlider();
    }
    
    public void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict)
    {
        if(okClicked)
        {
            if(GetIntegerForKey(cellDetails, "increment_value") == 0)
            {
                // Send server request
                ServerManager.instance.DoRequest(gameObject, "MUsers", GetStringForKey(cellDetails, "Function Name")  , null, "MUsers_did_buy_stats_unity", true);
            }
            else
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("amount", GetSliderValue());
                // Send server request
                ServerManager.instance.DoRequest(gameObject, "MUsers", sender.identifier, parameters, "MUsers_did_buy_stats_unity", true);
            }
        }
    }

    public void MUsers_did_buy_stats_unity(JSONObject serverData)
    {
        if(spendRCPanel)
        {
            spendRCPanel.ReloadTable();
        }
    }
    
    public void ImageLoaded(Texture2D tmpTexture, string identifier)
    {
        cellIcon.mainTexture = tmpTexture;
    }
    
}
