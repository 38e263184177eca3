// The actions area in the scene: the actions panel with its top menu and its cash, reputation and jail lists.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static partial class Scene
{
	static partial void AddActions(GameObject panels, GameObject popups)
	{
		TheActionsPanel actions = Add<TheActionsPanel>(panels, "Actions");
		TopMenu(actions.topMenu);

		TheActionPanelEarnCash cash = On<TheActionPanelEarnCash>(actions.theActionEarnCashPanel);
		GameObject cashCell = Prefab<TableViewCell_TheActionsEarnCash>("CashActionCell");
		SlotGroups(cashCell.GetComponent<TableViewCell_TheActionsEarnCash>(), "actionItemsGroupList", "ActionItemsGroupOverlayButtonPushed", 3);
		ServerLabel(cashCell, "action_name");
		ServerLabel(cashCell, "action_stamina");
		Table<TableView_TheActionsEarnCash>(ScrollTableObject(cash.gameObject), WidgetCell(cashCell));

		TheActionPanelEarnReputation rep = On<TheActionPanelEarnReputation>(actions.theActionEarnReputationPanel);
		Link(rep, "actionsEarnRepStatusPanel", Add<ActionsEarnRepStatusPanel>(rep.gameObject, "actionsEarnRepStatusPanel"));
		GameObject repCell = Prefab<TableViewCell_TheActionsEarnRep>("RepActionCell");
		SlotGroups(repCell.GetComponent<TableViewCell_TheActionsEarnRep>(), "actionItemsGroupList", "ActionItemsGroupOverlayButtonPushed", 3);
		ServerLabel(repCell, "action_name");
		GameObject repTable = ScrollTableObject(rep.gameObject);
		Link(Table<TableView_TheActionsEarnReputation>(repTable, WidgetCell(repCell), WidgetCell(Prefab<TableViewCell_TheActionsEarnRepHeader>("RepHeaderCell"))), "scrollView", repTable.GetComponent<UIScrollView>());

		JailActionsPanelEarnCash jail = On<JailActionsPanelEarnCash>(actions.jailActionsEarnCashPanel);
		GameObject jailCell = Prefab<TableViewCell_JailActionsEarnCash>("JailActionCell");
		SlotGroups(jailCell.GetComponent<TableViewCell_JailActionsEarnCash>(), "actionItemsGroupList", "ActionItemsGroupOverlayButtonPushed", 3);
		SlotGroups(jailCell.GetComponent<TableViewCell_JailActionsEarnCash>(), "actionCommoditiesGroupList", "ActionCommoditiesGroupOverlayButtonPushed", 2);
		ServerLabel(jailCell, "action_name");
		GameObject jailTable = ScrollTableObject(jail.gameObject);
		Link(Table<TableView_JailActionsEarnCash>(jailTable, WidgetCell(jailCell)), "scrollView", jailTable.GetComponent<UIScrollView>());
	}

	/// <summary>A child "Table" with a scroll view and a panel (the cells' parentTable is read from it).</summary>
	static GameObject ScrollTableObject(GameObject parent)
	{
		var go = new GameObject("Table");
		go.transform.SetParent(parent.transform, false);
		go.AddComponent<UIPanel>();
		go.AddComponent<UIScrollView>();
		return go;
	}

	/// <summary>A cell prefab gets its root widget (table views anchor it).</summary>
	static GameObject WidgetCell(GameObject prefab)
	{
		prefab.AddComponent<UIWidget>();
		return prefab;
	}

	/// <summary>Fills the cell's list of serializable slot groups: each field gets a child (widgets under groupContainerGO),
	/// and each slot's overlayButton calls the cell's method with itself.</summary>
	static void SlotGroups(Component cell, string listField, string method, int count)
	{
		FieldInfo lf = cell.GetType().GetField(listField);
		var list = (IList)Activator.CreateInstance(lf.FieldType);
		Type type = lf.FieldType.GetGenericArguments()[0];
		for (int i = 0; i < count; i++) {
			object g = Activator.CreateInstance(type);
			var box = new GameObject(listField + i);
			box.transform.SetParent(cell.transform, false);
			foreach (FieldInfo f in type.GetFields())
				if (f.FieldType == typeof(GameObject))
					f.SetValue(g, f.Name == "groupContainerGO" ? box : Child(box, f.Name));
				else if (typeof(Component).IsAssignableFrom(f.FieldType)) {
					Component w = Child(box, f.Name).AddComponent(f.FieldType);
					f.SetValue(g, w);
					if (w is UIButton b)
						b.onClick.Add(new EventDelegate((MonoBehaviour)cell, method) { parameters = new object[] { b } });
				}
			list.Add(g);
		}
		lf.SetValue(cell, list);
	}
}
