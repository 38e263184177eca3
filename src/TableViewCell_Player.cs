/*
 * A player row with an avatar Image and a details button that stores user and game ids. Its click
 * handlers only log those ids. LoadPictureEnumerator fetches a URL and hands the resulting texture
 * to a callback such as MyPictureCallback, which turns it into the avatar sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TableViewCell_Player : TableViewCell_General 
{
	public Image avatarImg;
	public GameObject DetailsBtn;
	
	/// <summary>
	/// Protected, so subclasses can read the id set through SetUserID.
	/// </summary>
	protected string UserID =string.Empty;
	string GameID = string.Empty;
	[HideInInspector]
	public string FacebookID = string.Empty;


	void Awake ()
	{
		
	}
	
	void Start () 
	{
		
	}

	public void HideDetailsBtn ()
	{
		DetailsBtn.gameObject.SetActive(false);
	}
	
	public void SetFacebookID(string fbID)
	{
	}
	
	public void SetUserID(string userID)
	{
		UserID = userID;
	}

	public void SetGameID (string gameID)
	{
		GameID = gameID;
	}

	
	/// <summary>
	/// A coroutine that must be started with StartCoroutine. The yield waits until the WWW request
	/// finishes, and only then does the callback receive the texture.
	/// </summary>
	IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		yield return www;
		callback(www.texture);
	}

	private delegate void LoadPictureCallback(Texture2D texture);

	void LoadPictureAPI(string url, LoadPictureCallback callback)
	{
	}

	void MyPictureCallback(Texture2D texture)
	{	
		GeneralScript.Log("TableViewCell_Player/ MyPictureCallback");

		// A null texture, or one narrower than 10 pixels, is rejected with a warning and leaves
		// the current avatar as it is.
		if(texture == null || texture.width < 10)
		{
			LogWarning("TableViewCell_Player/ LoadFBAvatar texture null");
			return;
		}
		
		GeneralScript.Log("TableViewCell_Player/ GOT AVATAR: " + texture);
		
		// The sprite takes up to 128x128 of the texture, so a smaller avatar is shown whole.
		Sprite avatarSprite = Sprite.Create(texture, new Rect(0, 0, Mathf.Min(128, texture.width), Mathf.Min(128, texture.height)), Vector2.zero);
		// The zero pivot anchors the sprite at its bottom-left corner.
		avatarImg.sprite = avatarSprite;
	}

	/// <summary>
	/// Only logs the ids; it opens nothing.
	/// </summary>
	public void CellClicked()
	{
		Debug.Log("Cell clicked, GameID: " + GameID);
		Debug.Log("Cell clicked, CellID: " + cellID);
		Debug.Log("Cell clicked,  FacebookID: " + FacebookID);
	}

	public void AvatarClicked()
	{
		Debug.Log("Cell Avatar clicked, UserID: " + UserID);
		Debug.Log("Cell Avatar clicked,  FacebookID: " + FacebookID);
	}


}
