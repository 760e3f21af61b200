/// <summary>
/// Lists entity kinds; Player is the only value and the zero default.
/// </summary>
public enum EntityType
{
	Player
}
