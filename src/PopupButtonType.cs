// Where a custom popup's OK button leads.
public enum PopupButtonType
{
	PopupButtonTypeNone,
	PopupButtonTypeGoToBuyRC,
	PopupButtonTypeGoToSpendRC
}
