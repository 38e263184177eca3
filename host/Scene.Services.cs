// The services area in the scene: bank, hospital, police station, street cred, calculator and notepad.
using UnityEngine;

public static partial class Scene
{
	static partial void AddServices(GameObject panels, GameObject popups)
	{
		BankPanel bank = Add<BankPanel>(panels, "Bank");
		// The keys "Cash" and "Bank" are capitalised, and each label shows the reply field of
		// exactly that name.
		ServerLabel(bank.gameObject, "Cash");
		ServerLabel(bank.gameObject, "Bank");
		// The deposit and withdraw fields each get a named UILabel child.
		Add<UILabel>(bank.depositTextField.gameObject, "depositText");
		Add<UILabel>(bank.withdrawTextField.gameObject, "withdrawText");

		HospitalPanel hospital = Add<HospitalPanel>(panels, "Hospital");
		// The key contains spaces and is matched as written.
		ServerLabel(hospital.gameObject, "Unit Health Price");
		// The slider object gets a UIButton. Moving the slider calls the hospital's SliderMoved
		// with its value.
		hospital.healthSlider.gameObject.AddComponent<UIButton>();
		Slides(hospital.healthSlider, hospital, "SliderMoved");

		PoliceStationPanel police = Add<PoliceStationPanel>(panels, "PoliceStation");
		// The heat values and the cost label all sit inside inJailGroup, so they belong to that
		// group's object.
		ServerLabel(police.inJailGroup, "Heat");
		ServerLabel(police.inJailGroup, "Unit Heat Price");
		police.costLbl.transform.SetParent(police.inJailGroup.transform, false);
		// This fixed text is shown instead of the heat purchase while the player is jailed.
		police.inJailLabel.text = "You are in jail: the police station can't help you until you are out.";
		police.heatSlider.gameObject.AddComponent<UIButton>();
		Slides(police.heatSlider, police, "SliderMoved");

		StreetCredPanel cred = Add<StreetCredPanel>(panels, "StreetCred");
		// Three reply fields for street cred and its bonus texts are each shown by a label.
		foreach (string key in new[] { "street_cred", "collect_all_bonuses_text", "collect_login_bonus_text" })
			ServerLabel(cred.gameObject, key);

		Add<Calculator>(panels, "Calculator");

		Notepad notepad = Add<Notepad>(panels, "Notepad");
		Add<UILabel>(notepad.notesTextField.gameObject, "notesText");
		// Each edit calls TextFieldChanged with no arguments.
		notepad.notesTextField.onChange.Add(new EventDelegate(notepad, "TextFieldChanged"));
	}
}
