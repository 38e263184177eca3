/*
 * Adds no members, so it behaves exactly as TableViewCell_MyCrewInvSentHeader.
 */
using UnityEngine;

public class TableViewCell_MyCrewlInvReceivedHeader : TableViewCell_MyCrewInvSentHeader
{

}
