using UltimateWater;
using UnityEngine;

/// <summary>
/// Holds the game scene's shared raft transforms and game-wide flags, starts the raft's world and
/// raises scene events.
/// </summary>
public class GameManager : SingletonGeneric<GameManager>
{
	public static bool UseCheats;

	public static GameMode GameMode = GameMode.Normal;

	/// <summary>Height of the sea floor; anchors that reach it are placed at this y.</summary>
	public static float OceanBottom = -10f;

	/// <summary>True for a new world, false when the world is loaded from a save.</summary>
	public static bool IsInNewGame = true;

	/// <summary>Parent of blocks and of players standing on the raft.</summary>
	[Header("Raft")]
	public Transform lockedPivot;

	public Transform buoyancyPivot;

	public Buoyancy buoyancy;

	public Transform raftFollowParent;

	public Water water;

	[SerializeField]
	private RaftBounds raftBounds;

	[Header("UI")]
	[SerializeField]
	private GameObject ui;

	private void Start()
	{
		raftBounds.Initialize();
		ComponentManager<RaftCollisionManager>.Value.Initialize();
	}

	/// <summary>Shows the UI when hidden and hides it when shown.</summary>
	public void InvertUIState()
	{
		ui.SetActive(!ui.activeSelf);
	}

	/// <summary>Sends a scene event to every behaviour that implements SceneEventInterface.</summary>
	public static void RaiseSceneEvent(SceneEvent sceneEvent)
	{
		MonoBehaviour[] behaviours = FindObjectsOfType<MonoBehaviour>();
		for (int i = 0; i < behaviours.Length; i++)
		{
			SceneEventInterface listener = behaviours[i] as SceneEventInterface;
			if (listener != null)
				listener.OnSceneEvent(sceneEvent);
		}
	}
}
