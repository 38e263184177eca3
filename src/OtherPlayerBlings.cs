/*
 * Shows another player's four bling categories, each as one group made of an image, a name label
 * and a has/has-not background. UpdateServerInfo parses the incoming JSON string, keeps it for the
 * player's name and asks the server for that player's blings. The response fills the groups and
 * then the title. Image downloads report back through ImageLoaded, which every group receives and
 * each keeps only for its own download key.
 */
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

public class OtherPlayerBlings : GeneralPanel, IDownloadImage {

	[UnityEngine.Header("OtherPlayerBlings")]
	public UILabel panelTitleLabel;

	[UnityEngine.Header("Groups")]
	public List<OPPBlingGroupObject> groupsList;

	/// <summary>
	/// Parsed panel input, read for other_users_id when requesting and for name when setting the
	/// title.
	/// </summary>
	private JSONObject receivedDataJSON;


	public override string GetPanelTitle(){
		return "Player Blings";
	}

	public override PanelType GetPanelType(){
		return PanelType.PanelTypeOtherPlayerBlings;
	}
	
	public override void UpdateServerInfo(string receivedData){
		receivedDataJSON = new JSONObject(receivedData, -2, false, false);
		Dictionary<string, string> serverRequestDict = new Dictionary<string, string>();
		serverRequestDict.Add("other_users_id", GetStringForKey(receivedDataJSON, "other_users_id"));
		ServerManager.instance.DoRequest(gameObject, "MBling_Unity", "user_blings", serverRequestDict, string.Empty, true);
	}

	public void UpdateImageTexture(string imageName, UITexture imageTexture, string iDownloadKey){
		imageTexture.mainTexture = GameManager.instance.GetImage(imageName, this, false, iDownloadKey);
	}

	public void MBling_Unity_user_blings(JSONObject serverData){
		JSONObject houseData = serverData.GetField("1");
		JSONObject carData = serverData.GetField("2");
		JSONObject watchData = serverData.GetField("3");
		JSONObject businessData = serverData.GetField("4");
		// Response fields "1" to "4" hold house, car, watch and business. The groups take them in
		// the order watch, car, house, business, each under its own download key.
		groupsList[0].UpdateGroup(watchData, "watch_image", this);
		groupsList[1].UpdateGroup(carData, "car_image", this);
		groupsList[2].UpdateGroup(houseData, "house_image", this);
		groupsList[3].UpdateGroup(businessData, "business_image", this);
		UpdateLabels();
	}

	private void UpdateLabels(){
		panelTitleLabel.text = GetStringForKey(receivedDataJSON, "name") + " Blings";
	}

	#region file downloader delegate
	public void ImageLoaded(Texture2D tmpTexture, string identifier){
		foreach (OPPBlingGroupObject groupObject in groupsList) {
			groupObject.ImageLoaded(tmpTexture, identifier);
		}
	}
	#endregion

	/// <summary>
	/// One bling category on screen; only the first entry of its blings array is shown.
	/// </summary>
	[System.Serializable]
	public class OPPBlingGroupObject {

		public UITexture imageTexture;
		public UILabel blingOwnLabel;
		public UnityEngine.GameObject noBlingBackground;
		public UnityEngine.GameObject hasBlingBackground;

		/// <summary>
		/// Set by UpdateGroup and compared in ImageLoaded, so a texture reaches only the group that
		/// asked for it.
		/// </summary>
		private string iDownloadKey;

		public void UpdateGroup(JSONObject dataJSON, string newIDownloadKey, OtherPlayerBlings parentRef){
			iDownloadKey = newIDownloadKey;
			System.Collections.ArrayList blingsArray = parentRef.GetArrayForKey(dataJSON, "blings");
			if (blingsArray.Count > 0) {
				imageTexture.gameObject.SetActive(true);
				blingOwnLabel.gameObject.SetActive(true);
				noBlingBackground.SetActive(false);
				hasBlingBackground.SetActive(true);
				JSONObject tmpJSON = (JSONObject)blingsArray[0];
				string imageName = parentRef.GetStringForKey(tmpJSON, "image_name");
				blingOwnLabel.text = parentRef.GetStringForKey(tmpJSON, "name");
				if (!parentRef.IsNullOrEmpty(imageName)) {
					parentRef.UpdateImageTexture(imageName, imageTexture, iDownloadKey);
				} else {
					// An empty image name gets a fresh 1x1 texture instead of a download,
					// replacing any earlier image.
					imageTexture.mainTexture = new Texture2D(1, 1);
				}
			} else {
				imageTexture.gameObject.SetActive(false);
				blingOwnLabel.gameObject.SetActive(false);
				hasBlingBackground.SetActive(false);
				noBlingBackground.SetActive(true);
			}
		}

		public void ImageLoaded(Texture2D tmpTexture, string identifier){
			if (identifier.Equals(iDownloadKey)) {
				imageTexture.mainTexture = tmpTexture;
			}
		}
	}
}
