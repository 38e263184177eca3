using UnityEngine;

/// <summary>
/// Unity lifecycle hooks are left empty, so this component adds no behaviour.
/// </summary>
public class BlockDetailsPopup : MonoBehaviour {
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
