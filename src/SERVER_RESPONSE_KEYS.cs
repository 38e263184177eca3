// Reply field names and values.
public class SERVER_RESPONSE_KEYS
{
	/// <summary>
	/// The digits are strings, for comparing with what GetStringForKey returns; numeric flags
	/// elsewhere are read with GetIntegerForKey and compared with 1.
	/// </summary>
	public const string kZERO = "0";
	public const string kONE = "1";
	public const string kTWO = "2";
	public const string kACCEPTED = "accepted";
	public const string kQUESTS = "quests";
	public const string kAVATAR = "avatar";
	public const string kCREATED = "created";
	public const string kOK = "ok";
	public const string kYes = "Yes";
}
