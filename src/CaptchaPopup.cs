/*
 * Asks the player to add two random numbers; on a right answer it tells the server through MUsers
 * are_you_human and then hides.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class CaptchaPopup : SimplePopup {

    public UIInput mainTextField;
    private ObscuredInt mathSolution;

    #region Init
    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeCaptcha;
    }
    #endregion

    #region GeneralPopup Functions
    public override void UpdatePopup(JSONObject data)
    {
        // Random.Range with int arguments excludes the upper bound, so each number is 1 to 9 and
        // the sum is 2 to 18.
        int firstNumber = Random.Range(1, 10);
        int secondNumber = Random.Range(1, 10);
        textLbl.GetComponent<UILabel>().text = firstNumber + " + " + secondNumber + " = ?";
        mainTextField.value = "0";
        mathSolution = firstNumber + secondNumber;
        titleLbl.GetComponent<UILabel>().text = "Are you human ?";
        OKButton.GetComponentInChildren<UILabel>().text = "Send";
        GameManager.instance.restartApp = false;
    }
    #endregion

    #region Server Functions
    public void SendResult(string result)
    {
        int resultInt = 0;
        string correctString = "0";
        // A non-numeric or wrong answer does nothing: no request is sent and the popup stays open,
        // so correctString only ever goes out as "1".
        if (int.TryParse(result, out resultInt))
        {
            if (resultInt == mathSolution)
            {
                correctString = "1";
                // Call the server
                Dictionary<string, string> serverObject = new Dictionary<string, string>();
                serverObject.Add("correct", correctString);
                ServerManager.instance.DoRequest(this.gameObject, "MUsers", "are_you_human", serverObject, string.Empty, true);
                HidePopup();
            }
        }
        
    }
    #endregion
}
