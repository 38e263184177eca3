// Server event names (the "event" of a request).
public class SERVER_COMMAND_LIST
{
	/// <summary>
	/// Each value is an event as sent; in the shown panels a reply lands in the method named after
	/// class and event, as MUsers_list_cartels for MUsers/list_cartels.
	/// </summary>
	public const string kList_cartel_crews = "list_cartel_crews";
	public const string kList_cartel_details = "list_cartel_details";
	public const string kInvites_request_cartel_cw = "invites_request_cartel_cw";
	public const string kList_user_cartel_received = "list_user_cartel_received";
	public const string kList_user_cartel_request = "list_user_cartel_request";
	public const string kDeny_form_cartel_request_id = "deny_form_cartel_request_id";
	public const string kCreate_Cartel = "create_cartel";
}
