// Whether an action's commodity is at hand or must be bought.
public enum ActionsCommodityStatus
{
	ActionsCommodityStatusOK,
	ActionsCommodityStatusBuy
}
