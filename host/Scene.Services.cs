// The services area in the scene: bank, hospital, police station, street cred, calculator and notepad.
using UnityEngine;

public static partial class Scene
{
	static partial void AddServices(GameObject panels, GameObject popups)
	{
		// a UILabel that GeneralPanel.UpdatePanel fills from the reply field of that name
		void Label(GameObject parent, string serverKey)
		{
			GeneralLabel label = Add<GeneralLabel>(parent, serverKey);
			label.serverKey = serverKey;
			label.gameObject.AddComponent<UILabel>();
		}

		BankPanel bank = Add<BankPanel>(panels, "Bank");
		Label(bank.gameObject, "Cash");
		Label(bank.gameObject, "Bank");
		Add<UILabel>(bank.depositTextField.gameObject, "depositText");
		Add<UILabel>(bank.withdrawTextField.gameObject, "withdrawText");

		HospitalPanel hospital = Add<HospitalPanel>(panels, "Hospital");
		Label(hospital.gameObject, "Unit Health Price");
		hospital.healthSlider.gameObject.AddComponent<UIButton>();
		hospital.healthSlider.onChange.Add(new EventDelegate(() => hospital.SliderMoved(hospital.healthSlider.value)));

		PoliceStationPanel police = Add<PoliceStationPanel>(panels, "PoliceStation");
		Label(police.inJailGroup, "Heat");
		Label(police.inJailGroup, "Unit Heat Price");
		police.costLbl.transform.SetParent(police.inJailGroup.transform, false);
		police.inJailLabel.text = "You are in jail: the police station can't help you until you are out.";
		police.heatSlider.gameObject.AddComponent<UIButton>();
		police.heatSlider.onChange.Add(new EventDelegate(() => police.SliderMoved(police.heatSlider.value)));

		StreetCredPanel cred = Add<StreetCredPanel>(panels, "StreetCred");
		foreach (string key in new[] { "street_cred", "collect_all_bonuses_text", "collect_login_bonus_text" })
			Label(cred.gameObject, key);

		Add<Calculator>(panels, "Calculator");

		Notepad notepad = Add<Notepad>(panels, "Notepad");
		Add<UILabel>(notepad.notesTextField.gameObject, "notesText");
		notepad.notesTextField.onChange.Add(new EventDelegate(notepad, "TextFieldChanged"));
	}
}
