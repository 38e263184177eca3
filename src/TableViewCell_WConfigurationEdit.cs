/*
 * Shows one owned item while a weapon configuration is being edited, and lets the user change how
 * many of it are used. The row's JSON is copied into integer fields first, and the labels,
 * buttons, slider and icon are drawn from those fields. The slider and the plus and minus buttons
 * change only the new used count, which stays between 0 and the owned total. Each change works out
 * the attack, defence and slot differences for that one step and reports them to the edit
 * interface.
 */
using UnityEngine;

public class TableViewCell_WConfigurationEdit : TableViewCell_General, IDownloadImage
{
    [Header("TableViewCell_WConfigurationEdit")]
    public UILabel attackDefenceValueLabel;
    public UILabel newUsedValueLabel;
	public UILabel currentSlotsUsedLabel;
	public UILabel newSlotsUsedLabel;
	public UITexture itemImageTexture;
    public UISlider itemsNumberSlider;
    public UIButton sliderThumb;
    public UIButton minusButton;
    public UIButton plusButton;

    /// <summary>
    /// Per-item values and counts are copied from the row's JSON by UpdateUtilsVariables; after
    /// that, the controls change only newUsedItems.
    /// </summary>
    private int slotsPerItem;
    private int totalOwnItems;
    private int currentUsedItems;
    private int newUsedItems;
    private int attackValue;
    private int defenceValue;
    private string itemID;

    /// <summary>
    /// These hold the differences from the most recent change, not running totals: going from 4 to
    /// 3 with attack 10 leaves deltaAttack at -10.
    /// </summary>
    private int deltaAttack;
    private int deltaDefence;
    private int deltaSlots;

    protected IWepConfigEditCell m_wepConfigEditCellInterface;
    public IWepConfigEditCell wepConfigEditCellInterface { get { return m_wepConfigEditCellInterface; } set { m_wepConfigEditCellInterface = value; } }
	/// <summary>
	/// Passes the latest differences, the new count, the owned total and the item id to the
	/// interface, which must be assigned before any control is used.
	/// </summary>
	public void ItemValuesChanged()
	{
        m_wepConfigEditCellInterface.ItemValuesChanged(deltaAttack, deltaDefence, deltaSlots, newUsedItems, totalOwnItems, itemID);
	}

	public override void UpdateCell(JSONObject detObj,GameObject parentObj)
	{
        base.UpdateCell(detObj, parentObj);

        // Values are read first because the labels, buttons and slider are all worked out from
        // them.
        UpdateUtilsVariables();
        UpdateLabels();
        UpdateIcons();
        UpdateButtons();
        UpdateSlider();
	}

    private void UpdateLabels()
    {
        // Slots for the stored count: 3 slots per item with 4 used shows 12.
        var tmpSlotsUsed = slotsPerItem * currentUsedItems;
        currentSlotsUsedLabel.text = tmpSlotsUsed.ToString("n0");
        attackDefenceValueLabel.text = attackValue.ToString("n0") + "/" + defenceValue.ToString("n0");
        UpdateNewUsedValueLabel();
        UpdateNewSlotsUsedValueLabel();
    }

    private void UpdateNewUsedValueLabel()
    {
        newUsedValueLabel.text = newUsedItems.ToString("n0");
    }

    private void UpdateNewSlotsUsedValueLabel()
    {
        var tmpSlotsUsed = slotsPerItem * newUsedItems;
        newSlotsUsedLabel.text = tmpSlotsUsed.ToString("n0");
    }

    private void UpdateIcons()
    {
        var url = GetStringForKey(cellDetails, "image");
        itemImageTexture.mainTexture = GameManager.instance.GetImage(url, this,false);
    }

    private void UpdateButtons()
    {
        // Zero is checked first, so minus is off; plus stays on unless none are owned.
        if (newUsedItems == 0)
        {
            DisableButton(minusButton);
            if (totalOwnItems > 0)
                EnableButton(plusButton);
            else
                DisableButton(plusButton);
        }
        else if (newUsedItems == totalOwnItems)
        {
            EnableButton(minusButton);
            DisableButton(plusButton);
        }
        else
        {
            EnableButton(minusButton);
            EnableButton(plusButton);
        }
    }

    private void UpdateSlider() 
    {
        // Shows the count as a fraction, so 2 of 5 gives 0.4; false keeps this from being reported
        // back as a slider move.
        itemsNumberSlider.Set((float)newUsedItems / totalOwnItems,false);
    }

    public void SliderMoved(float value)
    {
        // Truncates to a whole count: 0.5 with 5 owned gives 2, and only 1.0 reaches the full
        // total.
        var tmpValue = (int)(value * totalOwnItems);
        if (tmpValue - newUsedItems != 0)
        {
            // Stores the new count first, as plus and minus do, then reports the difference:
            // moving from 3 to 7 reports +4 times each per-item value.
            int difference = tmpValue - newUsedItems;
            newUsedItems = tmpValue;
            CalculatingInterfaceValues(difference);
        }
        UpdateNewUsedValueLabel();
        UpdateNewSlotsUsedValueLabel();
        UpdateButtons();
    }

    public void MinusPushed()
    {
        // At zero nothing is reported, but the labels, buttons and slider are still refreshed.
        if (newUsedItems > 0)
        {
            newUsedItems--;
            CalculatingInterfaceValues(-1);
        }
        UpdateNewUsedValueLabel();
        UpdateNewSlotsUsedValueLabel();
        UpdateButtons();
        UpdateSlider();
    }

    public void PlusPushed()
    {
        if (newUsedItems < totalOwnItems)
        {
            newUsedItems++;
            CalculatingInterfaceValues(1);
        }
        UpdateNewUsedValueLabel();
        UpdateNewSlotsUsedValueLabel();
        UpdateButtons();
        UpdateSlider();
    }

    public void ShowItemDescription()
    {
        PanelsManager.instance.ShowPopup(PopupType.PopupTypeItemDescriptionType1, cellDetails);
    }

    private void UpdateUtilsVariables()
    {
        itemID = GetStringForKey(cellDetails, "items_id");
        slotsPerItem = GetIntegerForKey(cellDetails, "slots");
        totalOwnItems = GetIntegerForKey(cellDetails, "total_amount");
        currentUsedItems = GetIntegerForKey(cellDetails, "amount");
        // The edit starts from the stored count, so no difference is reported until a control
        // moves it.
        newUsedItems = currentUsedItems;
        attackValue = GetIntegerForKey(cellDetails, "attack");
        defenceValue = GetIntegerForKey(cellDetails, "defence");
    }

    private void CalculatingInterfaceValues(int multiplierValue)
    {
        deltaAttack = multiplierValue * attackValue;
        deltaDefence = multiplierValue * defenceValue;
        deltaSlots = multiplierValue * slotsPerItem;
        
        ItemValuesChanged();
    }

    public void ImageLoaded(Texture2D tmpTexture,string identifier)
    {
        itemImageTexture.mainTexture = tmpTexture;
    }
}
