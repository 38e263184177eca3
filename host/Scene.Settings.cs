// The settings area in the scene: the settings and authentication settings panels.
using UnityEngine;

public static partial class Scene
{
	static partial void AddSettings(GameObject panels, GameObject popups)
	{
		// a UILabel that GeneralPanel.UpdatePanel fills from the reply field of that name
		void Label(GameObject parent, string serverKey)
		{
			GeneralLabel label = Add<GeneralLabel>(parent, serverKey);
			label.serverKey = serverKey;
			label.gameObject.AddComponent<UILabel>();
		}

		SettingsPanel settings = Add<SettingsPanel>(panels, "Settings");
		foreach (string key in new[] { "turnOnOffAvatar", "sound", "forumFontSize", "push_enabled", "news_generic_enabled", "pm_enabled" })
			Label(settings.gameObject, key);
		AutenticationPanel auth = Add<AutenticationPanel>(panels, "Authentication");
		Add<UILabel>(auth.emailTextfield.gameObject, "emailText");
		Label(auth.gameObject, "auth_opt_in");
		Label(auth.gameObject, "ask_for_pass");
	}
}
