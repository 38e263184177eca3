/*
 * Shows an achievement row's progress as "current/next", each value formatted with group
 * separators, after the base class fills the shared cell fields.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TableViewCell_Achievements : TableViewCell_General {

	[Header ("TableViewCell_Achievements")]
	public UILabel achievementsStatusLabel;
	
	public override void UpdateCell(JSONObject detObj)
	{
		base.UpdateCell(detObj);
		UpdateLabels();
	}
	
	void UpdateLabels()
	{
		string currentValueText;
		ObscuredInt tmpValue = GetIntegerForKey(cellDetails,"current_value");
		// Format n0 rounds to a whole number and adds group separators, so 12345 shows as 12,345
		// under an English culture.
		currentValueText = tmpValue.ToString ("n0");
		string totalValueText = GetIntegerForKey(cellDetails,"next_value").ToString("n0");
		achievementsStatusLabel.text = currentValueText + "/" + totalValueText;
	}
}
