/*
 * Shows an item's icon and name with counts of how many are unequipped, equipped and required, all
 * taken from server JSON. Confirmation is reported to whatever IPopup is assigned. The icon comes
 * from GameManager.GetImage and is replaced when ImageLoaded delivers the downloaded texture.
 */
using UnityEngine;

public class EquipItemsType1Popup : GeneralPopup, IDownloadImage
{
	[Header("EquipItemsType1Popup")]

	public UITexture itemIconTexture;

	public UILabel itemNameLabel;

	public UILabel unequippedValueLabel;
	public UILabel equippedValueLabel;
	public UILabel neededValueLabel;

	/// <summary>
	/// OKClicked calls this before hiding the popup, so it has to be assigned before the OK button
	/// can be used.
	/// </summary>
	protected IPopup m_popupInterface;

	public override PopupType GetPopupType()
	{
		return (PopupType.PopupTypeEquipItemsType1);
	}
	
	public IPopup popupInterface
	{
		set{m_popupInterface = value;}
		get{return m_popupInterface;}
	}
	
	public void OKClicked()
	{
		m_popupInterface.ConfirmButtonClicked(this, true);
		HidePopup();
	}
	
	public override void UpdatePopup(JSONObject data)
	{
		string iconPath = GetStringForKey(data, "item_image");
		string itemName = GetStringForKey(data, "item_name");

		itemIconTexture.mainTexture = GameManager.instance.GetImage(iconPath, this, false, "default");

		itemNameLabel.text = itemName;

		string equipNo = GetStringForKey(data, "equiped");
		string requiredNo = GetStringForKey(data, "required");
		// The unequipped count is total minus equiped; for example, total 5 and equiped 2 shows 3.
		// The other two labels take the raw strings.
		int unequipNo = GetIntegerForKey(data, "total") - GetIntegerForKey(data, "equiped");

		unequippedValueLabel.text = unequipNo.ToString();
		equippedValueLabel.text = equipNo;
		neededValueLabel.text = requiredNo;
	}

	public void ImageLoaded(Texture2D tmpTexture, string identifier)
	{
		itemIconTexture.mainTexture = tmpTexture;
	}
}
