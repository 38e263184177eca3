// What the player must do before an action can use an item.
public enum ActionsItemStatus
{
	ItemStatusOK,
	ItemStatusBuy,
	ItemStatusEquip,
	ItemStatusBuyAndEquip
}
