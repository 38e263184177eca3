// The objects a Unity scene holds for this game, in plain code. One rule fills every NGUI widget field (and
// UnityEngine.UI Text) with a child object holding that widget, and every GameObject field with a child object;
// every other link is written out below, one line each, only where the code looks it up.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
	/// <summary>Builds the scene under one root, inactive while it is wired, then activates it (Awake, OnEnable).</summary>
	public static GameObject Build()
	{
		var root = new GameObject("Scene");
		root.SetActive(false);

		// managers
		GameManager game = Add<GameManager>(root, "GameManager");
		ServerManager server = Add<ServerManager>(root, "ServerManager");
		Add<UserManager>(root, "UserManager");
		Add<SoundManager>(root, "SoundManager");
		Add<TutorialManager>(root, "TutorialManager");

		// header (with the news, chat and crew badges) and footer
		HeaderPanel header = Add<HeaderPanel>(root, "Header");
		Link(game, "headerPanel", header);
		foreach (string badge in new[] { "newsNotification", "chatNotification", "crewNotification" }) {
			NotificationsNo number = Add<NotificationsNo>(header.gameObject, badge);
			number.numberLabel.name = badge;
			Link(server, badge, number);
		}
		header.bustedLabel.text = "BUSTED";
		Add<UILabel>(header.backButton.gameObject, "label").text = "Back";
		Add<FooterPanel>(root, "Footer");

		// main view, panels and popups
		PanelsManager panels = Add<PanelsManager>(root, "PanelsManager");
		panels.mainScrollView.transform.SetParent(panels.mainView.transform, false);
		panels.mainScrollView.AddComponent<UIScrollView>();
		Link(panels, "annoucementPanel", Add<AnnoucementPanel>(panels.mainView, "AnnoucementPanel"));
		GameObject p = panels.panelsParent;
		Add<LoadingViewPanel>(p, "LoadingView");
		Add<CreateAccountScript>(p, "CreateAccount");
		Add<TransferAccountPanel>(p, "TransferAccount");
		Add<AuthenticateAccountPanel>(p, "AuthenticateAccount");
		Add<HomeViewPanel>(p, "HomeView");
		Add<HomeViewPanel_Economy>(p, "HomeView_Economy");
		Add<HomeViewPanel_Casino>(p, "HomeView_Casino");
		Add<HomeViewPanel_People>(p, "HomeView_People");
		HomeViewPanel_Services services = Add<HomeViewPanel_Services>(p, "HomeView_Services");
		Add<UILabel>(services.capoFotumBtn.gameObject, "label").text = "Capo forum";
		Add<UILabel>(services.moderatorsForumBtn.gameObject, "label").text = "Moderators forum";
		Add<HomeViewPanel_InfoLinks>(p, "HomeView_InfoLinks");
		Add<HomeViewPanel_CartelWars>(p, "HomeView_CartelWars");
		Add<HomeViewPanel_Assignments>(p, "HomeView_Assignments");
		GameObject q = panels.popupsParent;
		Add<SimplePopup>(q, "SimplePopup");
		Add<SimpleWithTitlePopup>(q, "SimpleWithTitlePopup");
		Add<SimpleWithTimerPopup>(q, "SimpleWithTimerPopup");
		Add<ConfirmPopup>(q, "ConfirmPopup");
		Add<CustomPopup>(q, "CustomPopup");
		Add<CaptchaPopup>(q, "CaptchaPopup");
		Add<TutorialPopup>(q, "TutorialPopup");
		Add<WebViewPopup>(q, "WebViewPopup");
		Add<RateUsPopup>(q, "RateUsPopup");
		TextFieldPopup field = Add<TextFieldPopup>(q, "TextFieldPopup");
		field.mainTextField.onChange.Add(new EventDelegate(() => field.TextFieldChanged(field.mainTextField.value)));
		TextFieldType2Popup field2 = Add<TextFieldType2Popup>(q, "TextFieldType2Popup");
		Add<UILabel>(field2.valueTextField.gameObject, "valueText");
		field2.valueTextField.onChange.Add(new EventDelegate(() => field2.TextFieldValueChanged(field2.valueTextField.value)));
		TextFieldType3Popup field3 = Add<TextFieldType3Popup>(q, "TextFieldType3Popup");
		field3.valueTextField.onChange.Add(new EventDelegate(() => field3.TextFieldValueChanged(field3.valueTextField.value)));
		TextFieldType4Popup field4 = Add<TextFieldType4Popup>(q, "TextFieldType4Popup");
		Add<UILabel>(field4.valueTextField.gameObject, "valueText");
		field4.valueTextField.onChange.Add(new EventDelegate(field4, "TextFieldValueChanged"));
		Add<HeaderHealthPopup>(q, "HeaderHealthPopup");
		Add<HeaderHeatPopup>(q, "HeaderHeatPopup");
		Add<HeaderStaminaPopup>(q, "HeaderStaminaPopup");
		foreach (ConfirmPopup confirm in q.GetComponentsInChildren<ConfirmPopup>(true)) {
			Link(confirm, "titleLbl", confirm.titleLabel.gameObject);
			Link(confirm, "textLbl", confirm.bodyTextLabel.gameObject);
		}
		foreach (GeneralPopup popup in q.GetComponentsInChildren<GeneralPopup>(true))
			Labels(popup, "titleLbl", "textLbl", "OKButton", "CancelButton");
		CustomPopup custom = q.GetComponentInChildren<CustomPopup>(true);
		custom.OKButton.AddComponent<GeneralButton>();
		custom.CancelButton.AddComponent<GeneralButton>();
		TutorialPopup tutorial = q.GetComponentInChildren<TutorialPopup>(true);
		tutorial.gameObject.AddComponent<TweenPosition>();
		tutorial.textLbl.AddComponent<BoxCollider2D>();
		RateUsPopup rate = q.GetComponentInChildren<RateUsPopup>(true);
		rate.allStars = new UISprite[5];
		for (int i = 0; i < 5; i++)
			rate.allStars[i] = Add<UISprite>(rate.gameObject, "star" + (i + 1));

		// each area's panels, popups and links (Scene.<Area>.cs)
		AddSettings(p, q);
		AddServices(p, q);
		AddDiamonds(p, q);
		AddStorage(p, q);
		AddMarketplace(p, q);
		AddItems(p, q);
		AddTrades(p, q);
		AddBling(p, q);
		AddActions(p, q);
		AddAssignments(p, q);
		AddProfiles(p, q);
		AddPeople(p, q);
		AddMessages(p, q);
		AddForum(p, q);
		AddCrew(p, q);
		AddCartel(p, q);
		AddCasino(p, q);
		AddCartelWars(p, q);
		AddPvp(p, q);

		root.SetActive(true);
		return root;
	}

	static partial void AddSettings(GameObject panels, GameObject popups);
	static partial void AddServices(GameObject panels, GameObject popups);
	static partial void AddDiamonds(GameObject panels, GameObject popups);
	static partial void AddStorage(GameObject panels, GameObject popups);
	static partial void AddMarketplace(GameObject panels, GameObject popups);
	static partial void AddItems(GameObject panels, GameObject popups);
	static partial void AddTrades(GameObject panels, GameObject popups);
	static partial void AddBling(GameObject panels, GameObject popups);
	static partial void AddActions(GameObject panels, GameObject popups);
	static partial void AddAssignments(GameObject panels, GameObject popups);
	static partial void AddProfiles(GameObject panels, GameObject popups);
	static partial void AddPeople(GameObject panels, GameObject popups);
	static partial void AddMessages(GameObject panels, GameObject popups);
	static partial void AddForum(GameObject panels, GameObject popups);
	static partial void AddCrew(GameObject panels, GameObject popups);
	static partial void AddCartel(GameObject panels, GameObject popups);
	static partial void AddCasino(GameObject panels, GameObject popups);
	static partial void AddCartelWars(GameObject panels, GameObject popups);
	static partial void AddPvp(GameObject panels, GameObject popups);

	/// <summary>A child object holding T, its widget and GameObject fields filled by the rule.</summary>
	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		T c = go.AddComponent<T>();
		Fill(c);
		return c;
	}

	/// <summary>A prefab (an asset: no lifecycle until cloned) holding T, filled by the rule.</summary>
	public static GameObject Prefab<T>(string name) where T : Component
	{
		var go = EngineLoop.AsPrefab(new GameObject(name));
		Fill(go.AddComponent<T>());
		return go;
	}

	/// <summary>Puts a table view on the object, its widgets filled by the rule, with these cell prefabs.</summary>
	public static T Table<T>(GameObject go, params GameObject[] cellPrefabs) where T : GeneralTableView
	{
		T table = go.AddComponent<T>();
		Fill(table);
		table.m_cellPrefabs = cellPrefabs;
		return table;
	}

	/// <summary>A UILabel on each named GameObject field of the popup that has none (on a child, for a button).</summary>
	static void Labels(Component c, params string[] fields)
	{
		foreach (string f in fields)
			if (c.GetType().GetField(f)?.GetValue(c) is GameObject go && go.GetComponentInChildren<UILabel>(true) == null) {
				if (f.EndsWith("Button"))
					Add<UILabel>(go, f);
				else
					go.AddComponent<UILabel>();
			}
	}

	/// <summary>A child object of the parent.</summary>
	public static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>T on an object already in the scene (such as a field's object), filled by the rule.</summary>
	public static T On<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		Fill(c);
		return c;
	}

	/// <summary>A UILabel child showing fixed text.</summary>
	public static UILabel Label(GameObject parent, string text)
	{
		UILabel label = Child(parent, "label").AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>A UILabel child whose GeneralLabel shows the reply field of that name.</summary>
	public static UILabel ServerLabel(GameObject parent, string key)
	{
		GameObject go = Child(parent, key);
		go.AddComponent<GeneralLabel>().serverKey = key;
		return go.AddComponent<UILabel>();
	}

	/// <summary>A row prefab: T and its UIWidget, filled by the rule, with a ServerLabel for each reply field named.</summary>
	public static GameObject Cell<T>(params string[] keys) where T : Component
	{
		GameObject prefab = Prefab<T>(typeof(T).Name);
		prefab.AddComponent<UIWidget>();
		foreach (string key in keys)
			ServerLabel(prefab, key);
		return prefab;
	}

	/// <summary>A GeneralTopMenu on the object (with its UIPanel and scroll view); its button prefab's tap runs
	/// GeneralTopMenuButton.ButtonClicked and its label shows the entry's title.</summary>
	public static GeneralTopMenu TopMenu(GameObject go)
	{
		go.AddComponent<UIPanel>();
		go.AddComponent<UIScrollView>();
		GeneralTopMenu menu = On<GeneralTopMenu>(go);
		GameObject button = Prefab<GeneralTopMenuButton>("MenuButton");
		button.AddComponent<UIWidget>();
		button.AddComponent<UIButton>().onClick.Add(new EventDelegate(button.GetComponent<GeneralTopMenuButton>(), "ButtonClicked"));
		Add<UILabel>(button, "title");
		menu.leftButtonPref = menu.centerButtonPref = menu.rightButtonPref = button;
		return menu;
	}

	/// <summary>A table view on its own scroll view object (with the UIPanel the rows measure) under the parent.</summary>
	public static T ScrollTable<T>(GameObject parent, params GameObject[] cells) where T : GeneralTableView
	{
		var go = new GameObject(typeof(T).Name);
		go.transform.SetParent(parent.transform, false);
		go.AddComponent<UIPanel>();
		T table = go.AddComponent<T>();
		if (table is GeneralTableWithArray withArray)
			withArray.scrollView = go.AddComponent<UIScrollView>();
		Fill(table);
		table.m_cellPrefabs = cells;
		return table;
	}

	/// <summary>A ranked-player row prefab; its busted mark shows on busted players.</summary>
	public static GameObject TopRow<T>() where T : TableViewCell_Top
	{
		GameObject prefab = Cell<T>();
		prefab.GetComponent<T>().textBusted.text = "BUSTED";
		return prefab;
	}

	/// <summary>Moving the slider calls the target's method with the slider's value (in a prefab, the clone's).</summary>
	public static void Slides(UISlider slider, MonoBehaviour target, string method)
	{
		slider.onChange.Add(new EventDelegate(target, method) { parameters = new object[] { new EventDelegate.Parameter(slider, "value") } });
	}

	/// <summary>Ticking each toggle calls the target's method with that toggle (in a prefab, the clone's).</summary>
	public static void Ticks(MonoBehaviour target, string method, params UIToggle[] toggles)
	{
		foreach (UIToggle t in toggles)
			t.onChange.Add(new EventDelegate(target, method) { parameters = new object[] { t } });
	}

	public static void Link(Component owner, string field, object value)
	{
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(owner, value);
	}

	public static void Fill(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(c) != null)
					continue;
				if (f.FieldType == typeof(GameObject)) {
					var child = new GameObject(f.Name);
					child.transform.SetParent(c.transform, false);
					f.SetValue(c, child);
				} else if (typeof(Component).IsAssignableFrom(f.FieldType) && (f.FieldType.Assembly == typeof(UILabel).Assembly && f.FieldType.Namespace == null || f.FieldType == typeof(UnityEngine.UI.Text))) {
					var child = new GameObject(f.Name);
					child.transform.SetParent(c.transform, false);
					f.SetValue(c, child.AddComponent(f.FieldType));
				}
			}
	}
}
