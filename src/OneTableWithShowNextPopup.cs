/*
 * Holds references to a scroll view and a panel for a single table, adding no behaviour of its own
 * to GeneralPopup.
 */
using UnityEngine;

public class OneTableWithShowNextPopup : GeneralPopup
{
	public UIScrollView tableScrollView;
	public UIPanel playerTablePanel;
}
