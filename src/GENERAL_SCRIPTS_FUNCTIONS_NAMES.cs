// Method names used with SendMessage.
public class GENERAL_SCRIPTS_FUNCTIONS_NAMES
{
	public const string kSetDelegateRef = "SetDelegateRef";
}
