// Told by UserManager each time the user's data has been loaded.
public interface IUserManager
{
	void UserInfoUpdated(JSONObject userData);
}
