// Whose avatar an upload replaces.
public enum AvatarType
{
	AvatarTypePlayer,
	AvatarTypeCrew,
	AvatarTypeCartel
}
