/*
 * Table view with no members of its own; all behaviour comes from GeneralTableWithArray.
 */
using UnityEngine;

public class TableView_InvReceivedFormCrew : GeneralTableWithArray {
}
