/*
 * Shared base for the crew invitation list widgets. A refresh runs the subclass's
 * GetDataFromServer, and each loaded list is offered to every ContainerObject, where only the one
 * with a matching containerID fills its table or shows its no-data label.
 */
using System;
using System.Collections.Generic;

public class JoinFormCrewInvBase : GeneralScript
{
	#region UI_DATA

	[System.Serializable]
	public class ContainerObject
	{
		public UnityEngine.GameObject containerWidgetGO;
		public UnityEngine.GameObject containerTableGO;
		public UnityEngine.GameObject noDataFoundLabelGO;
		public string containerID;
		
		/// <summary>
		/// Only the container whose containerID equals selContainerID changes. A list with zero
		/// rows hides the table and shows the no-data label instead.
		/// </summary>
		public void UpdateContainer( string selContainerID, List<JSONObject> tableData, JoinFormCrewInvBase tableDelegate )
		{
			if( containerID.Equals( selContainerID ) )
			{
				if( tableData.Count > 0 )
				{
					noDataFoundLabelGO.SetActive( false );
					containerTableGO.SetActive( true );
					containerTableGO.GetComponentInChildren<GeneralTableView>().TableView_UpdatTableWithOwnerRef( tableData, tableDelegate.gameObject );
				}
				else
				{
					noDataFoundLabelGO.SetActive( true );
					containerTableGO.SetActive( false );
				}
			}
		}
	}

	[UnityEngine.Header("JoinFormCrewInvBase")]
	public List<ContainerObject> containersGOList;

	#endregion

	#region LOCAL_DATA

	UnityEngine.GameObject delegateReference;

	#endregion
	
	#region PARENT_METHODS

	public void RefreshDataForValues()
	{
		GetDataFromServer();
	}

	public void SetDelegateRef( UnityEngine.GameObject newDelegateRef )
	{
		delegateReference = newDelegateRef;
	}

	// IMPLEMENT IN CHILD CLASS
	public virtual void GetDataFromServer()
	{
		// Reached through RefreshDataForValues; the base only logs, so nothing is requested unless
		// a subclass overrides this.
		Log( "JoinFormCrewInvBase -> GetDataFromServer" );
	}

	#endregion
}
