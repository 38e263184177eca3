using System;
using System.Collections.Generic;

/// <summary>
/// Tabbed crew panel. Each top-menu button id matches a subpanelID, and only the matching subpanel
/// stays active.
/// </summary>
public class MyCrew : GeneralPanel, IUserManager
{
	#region UI_DATA
	
	[System.Serializable]
	public class SubpanelObject
	{
		public UnityEngine.GameObject subpanelWidgetGO;
		public string subpanelID;
		
		public void ShowHideSubpanelForActiveID( string activeSubpanelID, bool withReloadData, UnityEngine.GameObject delegateRef )
		{
			if( subpanelID.Equals( activeSubpanelID ) )
			{
				subpanelWidgetGO.SetActive( true );
				if( withReloadData )
				{
					RefreshSubpanelData( delegateRef );
				}
			}
			else
			{
				subpanelWidgetGO.SetActive( false );
			}
		}

		public bool IsThisTheSubpanelID( string compareID )
		{
			if( subpanelID.Equals( compareID ) )
			{
				return true;
			}
			return false;
		}

		public void RefreshSubpanelData( UnityEngine.GameObject delegateRef )
		{
			// Delivered by SendMessage, so the subpanel component must have public RefreshData and
			// SetDelegateRef methods. The refresh is requested before the delegate is set.
			subpanelWidgetGO.SendMessage( "RefreshData" );
			subpanelWidgetGO.SendMessage( "SetDelegateRef", delegateRef );
		}
	}

	[UnityEngine.Header("MyCrew")]
	public UnityEngine.GameObject topMenu;	
	public List<SubpanelObject> subpanesGOList;

	#endregion
	#region LOCAL_DATA

	/// <summary>
	/// "-1" means no tab chosen yet, so the first build goes through ConstructTopMenu.
	/// </summary>
	string activeMenuID = "-1";
	JSONObject topMenuButtonsList;
	
	#endregion
	#region SUBCLASS_METHODS
	
	public override string GetPanelTitle()
	{
		return "My Crew";
	}
	

	public override PanelType GetPanelType()
	{
		return PanelType.PanelTypeMyCrew;
	}
	

	/// <summary>
	/// Called with "1", this only starts a user-info refresh; the UserInfoUpdated callback later
	/// calls back with "0" to build the menu. Any other value builds right away.
	/// </summary>
	public override void UpdateServerInfo( string withRefreshUserInfo = "0" )
	{
		if( withRefreshUserInfo.Equals( "1" ) )
		{
			UserManager.instance.registerDelegate( this );
			UserManager.instance.UpdateUserBasicInfo( false );
		}

		// a second call might happen with delegate success from the UserInfoUpdated
		if( !activeMenuID.Equals( "-1" ) && !withRefreshUserInfo.Equals( "1" ) )
		{
			ShowSubpanelWithID( activeMenuID, true );
			// for deep linking back to this panel, do not construct the top menu
			// from the delegate callback, save the UserManager refresh for this
			// scenario
			ConstructTopMenu();
		}
		else if( !withRefreshUserInfo.Equals( "1" ) )
		{
			ConstructTopMenu();
		}
	}
	
	#endregion

	#region USERMANAGER_DELEGATE
	
	public void UserInfoUpdated( JSONObject userData )
	{
		// this delegate gets called a lot, so only act on it if this is the
		// active panel
		if( PanelsManager.instance.GetActivePanelObject() == gameObject )
		{
			UpdateServerInfo( "0" );
		}
	}
	
	#endregion
	#region PRIVATE_METHODS
	void ConstructTopMenu()
	{
		// Construct a JSON object for the top menu data
		JSONObject theTopMenuButtonData = TopMenuActiveButtonList();

		// Rebuilds and resets to tab 0 only when the button set changed (first entry, or the
		// rights that add tabs 5 and 6 changed); otherwise the current tab is kept.
		if( topMenuButtonsList == null || !topMenuButtonsList.ToString().Equals( theTopMenuButtonData.ToString() ) )
		{
			topMenu.GetComponent<GeneralTopMenu>().UpdateTopMenu( theTopMenuButtonData, gameObject );
			topMenu.GetComponent<GeneralTopMenu>().PressButton( 0 );
			topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex( 0 );
			
			// Button 0 is already pressed upon entry into the panel
			ButtonClicked( "0" );
		}

		// Kept only once a tab is active: a redirect away leaves none, and the next entry rebuilds.
		if( !activeMenuID.Equals( "-1" ) )
			topMenuButtonsList = theTopMenuButtonData.Copy();
	}
	
	
	/// <summary>
	/// The order of the array is the order of the buttons, and the index 0 pressed above is the "My
	/// Crew" entry.
	/// </summary>
	public JSONObject TopMenuActiveButtonList()
	{
		JSONObject theTopMenuButtonData = new JSONObject( JSONObject.Type.ARRAY );

		//JSON array that is passed into the top menu, it will construct the
		//buttons in the order the array is

		//JSON dict for the active crew button
		JSONObject activeCrewButtonDict = new JSONObject( JSONObject.Type.OBJECT );
		activeCrewButtonDict.AddField( "id", "0" );
		activeCrewButtonDict.AddField( "title", "My Crew" );
		theTopMenuButtonData.Add( activeCrewButtonDict );

		JSONObject playersListButtonDict = new JSONObject( JSONObject.Type.OBJECT );
		playersListButtonDict.AddField( "id", "1" );
		playersListButtonDict.AddField( "title", "Players List" );
		theTopMenuButtonData.Add( playersListButtonDict );

		JSONObject crewBankButtonDict = new JSONObject( JSONObject.Type.OBJECT );
		crewBankButtonDict.AddField( "id", "2" );
		crewBankButtonDict.AddField( "title", "Crew Bank" );
		theTopMenuButtonData.Add( crewBankButtonDict );

		JSONObject forumButtonDict = new JSONObject( JSONObject.Type.OBJECT );
		forumButtonDict.AddField( "id", "3" );
		forumButtonDict.AddField( "title", "Forum" );
		theTopMenuButtonData.Add( forumButtonDict );

		JSONObject votingButtonDict = new JSONObject( JSONObject.Type.OBJECT );
		votingButtonDict.AddField( "id", "4" );
		votingButtonDict.AddField( "title", "Voting" );
		theTopMenuButtonData.Add( votingButtonDict );

		// level 2 people and Captains can see invitation requests
		if( UserManager.instance.playerLevel > 1 || UserManager.instance.canInvite )
		{
			JSONObject crewReqSentButtonDict = new JSONObject( JSONObject.Type.OBJECT );
			crewReqSentButtonDict.AddField( "id", "5" );
			crewReqSentButtonDict.AddField( "title", "Requests Sent" );
			theTopMenuButtonData.Add( crewReqSentButtonDict );

			JSONObject crewReqReceivedButtonDict = new JSONObject( JSONObject.Type.OBJECT );
			crewReqReceivedButtonDict.AddField( "id", "6" );
			crewReqReceivedButtonDict.AddField( "title", "Requests Received" );
			theTopMenuButtonData.Add( crewReqReceivedButtonDict );
		}
		return theTopMenuButtonData;
	}
	
	
	public void ButtonClicked( string typeID )
	{
		// only want to act on requests for panel changes
		if( !PanelsManager.instance.ShouldChangeMyCrewViewForActiveSelection( PanelType.PanelTypeMyCrew ) )
		{
			if( !activeMenuID.Equals( typeID ) )
			{
				activeMenuID = typeID;

				// Forum has no subpanel: the tab falls back to 0 and the Forum panel opens, so
				// coming back lands on My Crew.
				if( activeMenuID.Equals( "3" ) )
				{
					activeMenuID = "0";
					// forum (chat)
					topMenu.GetComponent<GeneralTopMenu>().MenuButtonClickedByIndex( 0 );
					
					ShowSubpanelWithID( activeMenuID, false );

					// ResetPositionToDefault
					topMenu.GetComponent<GeneralTopMenu>().ResetPositionToDefault();
				
					PanelsManager.instance.ShowPanel( PanelType.PanelTypeForum, "1", true );
				}
				else
				{
					if( activeMenuID.Equals( "2" ) )
					{
						// play the admin shut the vault door sound
						SoundManager.instance.PlayBankAccessSound();
					}

					// Update the subpane with the active button
					UpdateServerInfo( "0" );
				}
			}
		}
	}
	
	
	void ShowSubpanelWithID( string newSubPanelID, bool withReloadData )
	{
		for( int iCount = 0; iCount < subpanesGOList.Count; iCount++ )
		{
			SubpanelObject subpanelItem = subpanesGOList[iCount];
			subpanelItem.ShowHideSubpanelForActiveID( newSubPanelID, withReloadData, gameObject );
		}
	}
	
	#endregion
}
