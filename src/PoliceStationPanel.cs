/*
 * Drives the police station screen, where the player picks a number of heat units to pay off with
 * a slider or with plus and minus buttons, and sees the running cost. Each jail_details_unity
 * reply does three things: it resets the selection, records the unit price and current heat, and
 * enables or disables the controls. Paying bail or going to jail sends a request, and the reply to
 * either triggers that same refresh. unitsPayed is the shared state that the slider, buttons, cost
 * label and bail request all read.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoliceStationPanel : GeneralPanel
{
    public UILabel costLbl, infoLbl, goToJailText;
    public UISlider heatSlider;
    public UIButton sliderThumb, minusButton, plusButton, bribeButton;

    public GameObject inJailGroup;
    public UILabel inJailLabel;

    /// <summary>
    /// The buttons keep unitsPayed between 0 and maxHeat, and the slider scales into that same
    /// range.
    /// </summary>
    private int unitPrice, maxHeat, unitsPayed;

    void Start()
    {
        this.unitPrice = 0;
        this.unitsPayed = 0;
    }

    public override string GetPanelTitle()
    {
        return "Police Station";
    }

    public override PanelType GetPanelType()
    {
        return PanelType.PanelTypePoliceStation;
    }

    public override void UpdateServerInfo(bool isBackBtn = false)
    {
        ServerManager.instance.DoRequest(gameObject, "MUtils", "jail_details_unity");
    }

    public void MUtils_jail_details_unity(JSONObject serverData)
    {
        // A busted user sees only the jail label; otherwise the pay and jail controls are shown
        // instead.
        if(UserManager.instance.isBusted)
        {
            inJailGroup.SetActive(false);
            inJailLabel.gameObject.SetActive(true);
        }
        else
        {
            inJailGroup.SetActive(true);
            inJailLabel.gameObject.SetActive(false);
        }
        UpdatePanel(serverData);

        unitPrice = GetIntegerForKey(serverData, "Unit Heat Price");
        // The slider range runs up to the current heat. For example, Heat 30 gives maxHeat 30.
        this.maxHeat = GetIntegerForKey(serverData, "Heat");

        heatSlider.value = 0;

        SetupPanelDependingOnServerValues();
    }

    public void PayHeat() //this has to be string so it can be serialized
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("heat_units", unitsPayed.ToString());

        ServerManager.instance.DoRequest(gameObject, "MUtils", "user_pay_bail", parameters);
    }

    public void MUtils_user_pay_bail(JSONObject serverData)
    {
        UpdateServerInfo();
    }

    public void GoToJail()
    {
        ServerManager.instance.DoRequest(gameObject, "MUtils", "get_in_jail_do");
    }

    public void MUtils_get_in_jail_do(JSONObject serverData)
    {
        UpdateServerInfo();
    }

    void SetupPanelDependingOnServerValues()
    {
        heatSlider.value = 0;
        DisableButton(minusButton);
        DisableButton(bribeButton);
        UpdateCost();

        // With no heat (maxHeat 0) and nothing selected, this branch locks the slider, its thumb
        // and the plus button.
        if (unitsPayed >= maxHeat)
        {
            DisableButton(heatSlider.GetComponent<UIButton>());
            DisableButton(sliderThumb);
            DisableButton(plusButton);
        }
        else
        {
            EnableButton(heatSlider.GetComponent<UIButton>());
            EnableButton(sliderThumb);
            EnableButton(plusButton);
        }

        //deve ser maior q 0 para dar menos 1 na div no setslider...
        if (this.maxHeat > 0)
        {
            heatSlider.Set(1, true); //tem que deixar o slider acima do mínimo pra habilitar o arrastar
        }
    }

    void UpdateUIObjects()
    {
        UpdateCost();
        EnableAllUIButtons();

        // At zero units there is nothing to remove or pay, and at the maximum nothing more can be
        // added.
        if (unitsPayed == 0)
        {
            DisableButton(minusButton);
            DisableButton(bribeButton);
        }
        else if (unitsPayed == maxHeat)
        {
            DisableButton(plusButton);
        }
    }

    void EnableAllUIButtons()
    {
        EnableButton(minusButton);
        EnableButton(plusButton);
        EnableButton(bribeButton);
    }

    void UpdateCost()
    {
        // Cost is units times unit price, so 5 units at 200 each shows $1000.
        costLbl.text = "$" + (unitsPayed * unitPrice);
    }

    void UpdateSlider()
    {
        // Maps units back to a 0 to 1 fraction, so 3 units of 30 heat sets the slider to 0.1.
        heatSlider.Set((float)unitsPayed / (float)maxHeat, false);
    }

    public void SliderMoved(float value)
    {
        // The cast truncates toward zero, so value 0.55 with maxHeat 30 gives 16 units rather than
        // 17.
        unitsPayed = (int)(value * maxHeat);

        UpdateUIObjects();
    }

    public void MinusPushed()
    {
        if(unitsPayed > 0) unitsPayed--;

        UpdateUIObjects();
        UpdateSlider();
    }

    public void PlusPushed()
    {
        if (unitsPayed < maxHeat) unitsPayed++;

        UpdateUIObjects();
        UpdateSlider();
    }
}
