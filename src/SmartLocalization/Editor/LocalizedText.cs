using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
	{
	/// <summary>
	/// Localized text component.
	/// </summary>
	[RequireComponent (typeof (Text))]
	public class LocalizedText : MonoBehaviour 
		{
		/// <summary>
		/// Localized key.
		/// </summary>
		public string localizedKey = "INSERT_KEY_HERE";

		//references
		Text textObject;

		/// <summary>
		/// Raises the start event.
		/// </summary>
		void Start () 
			{
			textObject = GetComponent<Text>();

			LanguageManager languageManager = LanguageManager.Instance;			
			// Subscribed here and removed in OnDestroy.
			languageManager.OnChangeLanguage += OnChangeLanguage;
			// Applied immediately so the text is set at start, not only after a later language
			// change.
			OnChangeLanguage(languageManager);
			}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		void OnDestroy()
			{
			// Checks HasInstance rather than reading Instance during teardown.
			if (LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}

		/// <summary>
		/// Raises the change language event.
		/// </summary>
		/// <param name="languageManager">Language manager.</param>
		void OnChangeLanguage (LanguageManager languageManager)
			{
			// Reads from LanguageManager.Instance rather than the passed argument.
			textObject.text = LanguageManager.Instance.GetTextValue (localizedKey);
			 }
		}
	}
