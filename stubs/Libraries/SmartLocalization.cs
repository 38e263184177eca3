// Stands in for SmartLocalization's LanguageManager: no language data, so a key is its own text.
namespace SmartLocalization {
	public class LanguageManager {
		public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

		static LanguageManager instance;

		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static LanguageManager Instance {
			get {
				if (instance == null)
					instance = new LanguageManager();
				return instance;
			}
		}

		public static bool HasInstance {
			get { return instance != null; }
		}

		public string GetTextValue(string key) {
			return key;
		}
	}
}
