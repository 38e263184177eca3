using System.Collections.Generic;

// Receives a popup's OK (okClicked true) or Cancel; sender.identifier tells the popups apart.
public interface IPopup
{
	void ConfirmButtonClicked(GeneralPopup sender, bool okClicked, Dictionary<string, string> paramsDict = null);
}
