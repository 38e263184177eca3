/// <summary>
/// Row showing a commodity's name, quantity and image. The image is requested through GameManager
/// with this row as the IDownloadImage target, and ImageLoaded swaps in the texture it is given.
/// </summary>
public class TableViewCell_Commodities : TableViewCell_General, IDownloadImage
{
    public UITexture commodityImageTexture;
    
    public override void UpdateCell(JSONObject detObj)
    {
        cellDetails = detObj;
        
        titleText.text = GetStringForKey(cellDetails, "name");
        subTitleText.text = "Qty: " + GetStringForKey(cellDetails, "quantity");
        
        cellID = GetStringForKey(cellDetails, "id");

        commodityImageTexture.mainTexture = GameManager.instance.GetImage(GetStringForKey(cellDetails, "image"), this, false, "default");
    }
    
    public void CellClicked()
    {
        // Hands this row to the table object's CellClicked method through Unity's SendMessage.
        parentTable.gameObject.SendMessage("CellClicked", this);
    }
    
    public void ImageLoaded(UnityEngine.Texture2D tmpTexture, string identifier)
    {
        commodityImageTexture.mainTexture = tmpTexture;
    }
}
