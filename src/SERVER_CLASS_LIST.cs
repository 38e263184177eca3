// Server class names (the "class" of a request).
public class SERVER_CLASS_LIST
{
	public const string kClass_MCartel_Unity = "MCartel_Unity";
	public const string kClass_MUsers = "MUsers";
	public const string kClass_MQuestsNew = "MQuestsNew";
}
