/*
 * Lets the player pick a bet in cash or diamonds from value lists fetched with MCasino
 * list_bet_values. UpdatePopup starts the request, and MCasino_list_bet_values fills both arrays
 * and resets the slider. The slider position is then mapped to an index into whichever list is
 * selected, and GetBetType and GetBetValue expose the choice.
 */
using UnityEngine;
using System.Collections;

public class CasinoPlaceBetPopup : ConfirmPopup {
    public UIButton selectCashBtn;
    public UIButton selectRCBtn;

    public UISlider betSlider;

    private bool isRCSelected;

    int[] cashValues;
    int[] rcValues;

    int selectedValue;

    float sliderStep = 0.1f;

    #region init

    private void Awake()
    {
        // Empty arrays keep the length checks in UpdateLabel valid before the server lists arrive.
        cashValues = new int[0];
        rcValues = new int[0];
    }
    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeCasinoPlaceBet;
    }

    public void UpdatePopup()
    {
        ServerManager.instance.DoRequest(this.gameObject, "MCasino", "list_bet_values");
    }
    public void MCasino_list_bet_values(JSONObject serverData)
    {
        System.Collections.ArrayList valuesArray = GetArrayForKey(serverData, "cash");
        cashValues = GetIntArrayFromArrayList(valuesArray);
        valuesArray = GetArrayForKey(serverData, "rc");
        rcValues = GetIntArrayFromArrayList(valuesArray);
        ResetSlider();
    }
    #endregion


    #region property

    public int GetBetType()
    {
        if (isRCSelected)
        {
            // 2 means the diamonds (rc) list and 1 means cash.
            return 2;
        }
        else
        {
            return 1;
        }
    }

    public int GetBetValue()
    {
        return selectedValue;
    }

    private void ResetSlider()
    {
        betSlider.value = 0;
        UpdateLabel(0);
        ComputeSliderStep();
    }

    private void ComputeSliderStep()
    {
        if (isRCSelected)
        {
            // There is one slider step per value, so 4 values give a step of 0.25. With an empty
            // list the step is infinity, and SliderMoved then always yields index 0.
            sliderStep = 1f / rcValues.Length;
        }
        else
        {
            sliderStep = 1f / cashValues.Length;
        }
    }

    private void UpdateLabel(int i)
    {
        // Both lists must be non-empty even though only one is read; otherwise the label and
        // selectedValue keep their previous content.
        if (rcValues.Length>0 && cashValues.Length>0)
        {
            if (isRCSelected)
            {
                if (i > rcValues.Length-1)
                {
                    i = rcValues.Length - 1;
                }
                titleLbl.GetComponent<UILabel>().text = rcValues[i].ToString()+" Diamonds";
                selectedValue = rcValues[i];
            }
            else
            {
                if (i > cashValues.Length - 1)
                {
                    i = cashValues.Length - 1;
                }
                titleLbl.GetComponent<UILabel>().text = cashValues[i].ToString("C0");
                selectedValue = cashValues[i];
            }
        }
    }
    #endregion

    public void SelectCashPressed() {
        isRCSelected = false;
        selectCashBtn.normalSprite = selectCashBtn.pressedSprite;
        selectRCBtn.normalSprite = selectRCBtn.disabledSprite;
        ResetSlider();
    }

    public void SelectRCPressed()
    {
        isRCSelected = true;
        selectRCBtn.normalSprite = selectRCBtn.pressedSprite;
        selectCashBtn.normalSprite = selectCashBtn.disabledSprite;
        ResetSlider();
    }

    public void SliderMoved(float value)
    {
        // Example with a step of 0.25: a value of 0.6 gives index 2, and a value of 1.0 gives 4,
        // which UpdateLabel clamps to the last index, 3.
        int i = (int)(value / sliderStep);
        UpdateLabel(i);
    }
}
