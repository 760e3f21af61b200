/// <summary>
/// Implemented by behaviours that react to scene changes. Raised through GameManager.RaiseSceneEvent.
/// </summary>
public interface SceneEventInterface
{
	void OnSceneEvent(SceneEvent sceneEvent);
}
