/*
 * Adds no members, so it behaves exactly as GeneralTableWithArray.
 */
using UnityEngine;

public class TableView_ConversationsList : GeneralTableWithArray
{
	
}
