// Receives a weapon configuration row's change: the attack, defence and slots it adds and its new amount.
public interface IWepConfigEditCell {
	void ItemValuesChanged(int deltaAtt, int deltaDef, int deltaSlots, int amount, int totalAmount, string itemID);
}
