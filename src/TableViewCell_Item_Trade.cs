/// <summary>
/// Trade row showing an item's name, image and how many are not equipped. The main button checks
/// that the price field holds an integer before passing this row to the table's CellClicked, and
/// otherwise shows an error popup.
/// </summary>
public class TableViewCell_Item_Trade : TableViewCell_General, IDownloadImage
{
    public UITexture avatarImage;
    public UIInput priceTextfield;
    public UILabel availableLbl;
    
    void Awake()
    {
        
    }
    
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;
		
		cellID = GetStringForKey(cellDetails, "id");
        
        titleText.text = GetStringForKey(cellDetails, "name");
        
        // Available is total minus equipped, so 5 total and 2 equipped shows 3; only the prefix is
        // translated.
        availableLbl.text = Translate("Available: ") + (GetIntegerForKey(cellDetails, "total_amount") - GetIntegerForKey(cellDetails, "equiped_amount"));
		
        avatarImage.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails, "image"), this, false, "default");
    }
    
    public void ImageLoaded(UnityEngine.Texture2D tmpTexture, string identifier)
    {
        Log("GOT IMAGE " + GetStringForKey(cellDetails, "image") + ": " + tmpTexture);
        
        avatarImage.mainTexture = tmpTexture;
    }
    
    public override void MainButtonClicked()
    {
        int tmpPrice = 0;
        // int.TryParse accepts "-5" but rejects "12.5", empty text or values beyond int range.
        if(int.TryParse(priceTextfield.value, out tmpPrice))
        {
            parentTable.gameObject.SendMessage("CellClicked", this);
        }
        else
        {
            PanelsManager.instance.ShowPopup(PopupType.PopupTypeSimple, "Invalid price value.");
        }
    }
    
    public void MUsers_trade_item(JSONObject serverData)
    {
    }
    
}
