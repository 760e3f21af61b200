/// <summary>
/// Mode of play; GameManager.GameMode starts as Normal, the other choice being Creative.
/// </summary>
public enum GameMode
{
	Normal,
	Creative
}
