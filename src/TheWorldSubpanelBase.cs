/*
 * Base for paged world tables. When the table panel is active and its vertical slider reaches the
 * end, Update advances currentPage and calls MakeServerRequest, which subclasses override.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheWorldSubpanelBase : GeneralPanel {

	// Variables
	public GameObject parentReference;

	public UIScrollView playersTableScrollView;
	public UIPanel playerTablePanel;
	public UISlider tableVerticalSlider;
	[HideInInspector]
	public bool showNext;
	public int currentPage;
	[HideInInspector]
	public JSONObject searchParamsJSON;
    [HideInInspector]
    public Dictionary<string, string> searchParamsDict;

    // Methods

    void Awake () {
		searchParamsJSON = new JSONObject (JSONObject.Type.OBJECT);
        searchParamsDict = new Dictionary<string, string>();
		currentPage = 1;
	}

	void Update()
	{
		if (playerTablePanel.isActiveAndEnabled && showNext && tableVerticalSlider.value >= 1.0f)
		{
			GeneralScript.Log ("Load next page");
			// Clearing showNext first allows one request per arrival at the end; it stays false
			// until something sets it again.
			showNext = false;
			currentPage++;
			MakeServerRequest ();
		}
	}

	public virtual void MakeServerRequest() {
	}
}
