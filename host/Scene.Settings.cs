// The settings area in the scene: the settings and authentication settings panels.
using UnityEngine;

public static partial class Scene
{
	static partial void AddSettings(GameObject panels, GameObject popups)
	{
		SettingsPanel settings = Add<SettingsPanel>(panels, "Settings");
		// There is one label per settings key, each showing the reply field of that name under the
		// settings panel.
		foreach (string key in new[] { "turnOnOffAvatar", "sound", "forumFontSize", "push_enabled", "news_generic_enabled", "pm_enabled" })
			ServerLabel(settings.gameObject, key);
		AutenticationPanel auth = Add<AutenticationPanel>(panels, "Authentication");
		// The email field gets a UILabel child. Two reply-field labels show the authentication
		// options.
		Add<UILabel>(auth.emailTextfield.gameObject, "emailText");
		ServerLabel(auth.gameObject, "auth_opt_in");
		ServerLabel(auth.gameObject, "ask_for_pass");
	}
}
