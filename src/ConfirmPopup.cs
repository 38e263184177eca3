/*
 * A SimplePopup with a settable title and body text, whose OK and Cancel button captions can be
 * changed.
 */
using UnityEngine;

public class ConfirmPopup : SimplePopup {
	[Header("ConfirmPopup")]
	public UILabel titleLabel;
	public UILabel bodyTextLabel;

    public GameObject CancelButton;

    #region Init
    public override PopupType GetPopupType()
    {
        return PopupType.PopupTypeConfirm;
    }
	#endregion

	#region Other functions
	public void UpdateTitleLabel(string newTitle) {
		titleLabel.text = newTitle;
	}

	public void UpdateBodyTextLabel(string newBodyText) {
		bodyTextLabel.text = newBodyText;
	}

    public override void UpdatePopupButtons(string btnOKTitle, string btnCancelTitle)
    {
        // Update OK button
        if (OKButton && OKButton.GetComponentInChildren<UILabel>()!=null) {
            OKButton.GetComponentInChildren<UILabel>().text = btnOKTitle;
        }
        if (CancelButton && CancelButton.GetComponentInChildren<UILabel>() != null)
        {
            CancelButton.GetComponentInChildren<UILabel>().text = btnCancelTitle;
        }
        // Cancel
        if (btnCancelTitle=="hide") {
			CancelButton.gameObject.SetActive(false);
		} else {
			CancelButton.gameObject.SetActive(true);
		}
    }
  #endregion
}
