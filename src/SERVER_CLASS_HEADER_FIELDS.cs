// Request parameter names.
public class SERVER_CLASS_HEADER_FIELDS
{
	/// <summary>
	/// Each value is spelled as sent, in lower case with underscores, like the "pages" and
	/// "player_id" keys the panels add.
	/// </summary>
	public const string kCARTEL_ID = "cartel_id";
	public const string kCREW_ID = "crew_id";
	public const string kREQUEST_ID = "request_id";
	public const string kREQUEST_CREW_ID = "request_crew_id";
	public const string kAMOUNT = "amount";
	public const string kEMAIL = "email";
	public const string kNAME = "name";
}
