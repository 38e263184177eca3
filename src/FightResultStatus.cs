// A fight's outcome; Message (0) is the default, never set from a reply.
public enum FightResultStatus
{
	FightResultStatusMessage,
	FightResultStatusDead,
	FightResultStatusWon,
	FightResultStatusLost
}
