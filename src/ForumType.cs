// Forum kinds; the number is what the server sends as forum_type.
public enum ForumType
{
	ForumTypeGeneral = 0,
	ForumTypeCrew = 1,
	ForumTypeCartel = 2,
	ForumType4Capos,
	ForumType4Mods
}
