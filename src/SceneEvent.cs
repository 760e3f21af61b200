/// <summary>
/// Scene changes handed to each SceneEventInterface's OnSceneEvent.
/// </summary>
public enum SceneEvent
{
	BackToMenu,
	JoinGame
}
