// Which players a trade lists.
public enum PlayersListType
{
	PlayersListTypeTheWorld,
	PlayersListTypeFriends
}
