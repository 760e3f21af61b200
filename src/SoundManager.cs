/*
 * Central FMOD audio controller that keeps a single instance alive across scenes. The first Awake
 * registers it, subscribes to menu events, creates underwater and pause snapshot instances and
 * starts the music, while later copies destroy themselves. Each frame, Update matches the pause
 * snapshot to menu and lobby state and toggles the underwater snapshot from the local player's
 * submersion. Other methods play one-shot block and UI sounds, set clamped ocean emitter
 * parameters and react to scene events.
 */
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Because of how Unitys scene manager works the objects in the initial scene does not use the [DoNotDestroyOnLoad] attribute.
/// The DontDestroyOnLoadManager is used instead.
/// </summary>

public class SoundManager : MonoBehaviour, SceneEventInterface
{
	#region Variables

	[SerializeField, Title("FMOD Emitters")]
	FMODUnity.StudioEventEmitter eventEmitter_Ocean;
	[SerializeField]
	FMODUnity.StudioEventEmitter eventEmitter_Music;
	public FMODUnity.StudioEventEmitter eventEmitter_Rain;

	[SerializeField, FMODUnity.EventRef, Title("FMOD Event refs")]
	string eventRef_Underwater = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_Pause = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_BlockBreak = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_ToolBreak = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_UI_Click = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_UI_Click_Fail = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_UI_Hightlight = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_UI_MoveItem = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_UI_Drop = string.Empty;
	[SerializeField, FMODUnity.EventRef]
	string eventRef_UI_OpenMenu = string.Empty;

	/// <summary>
	/// Created once in Awake, then started or stopped by menu events, Update and OnSceneEvent.
	/// </summary>
	FMOD.Studio.EventInstance eventInstance_snapshot_UnderWater;
	FMOD.Studio.EventInstance eventInstance_snapshot_Pause;

	/// <summary>
	/// Shared across instances, so a second SoundManager's Awake sees true and destroys itself
	/// before it subscribes or creates snapshots.
	/// </summary>
	static bool initialized;
	/// <summary>
	/// Records whether the underwater snapshot is running, so Update starts or stops it only when
	/// the submersion state changes.
	/// </summary>
	bool underwaterFilter;

	Network_Player player;

	#endregion
	#region Unity Functions

	void Awake()
	{
		if (initialized)
		{
			Destroy(gameObject);
			return;
		}
		initialized = true;

		DontDestroyOnLoadManager.AddGameObject(gameObject);
		ComponentManager<SoundManager>.Value = this;

		CanvasHelper.MenuOpenEvent += OnMenuOpen;
		CanvasHelper.MenuCloseEvent += OnMenuClose;

		eventInstance_snapshot_UnderWater = FMODUnity.RuntimeManager.CreateInstance(eventRef_Underwater);
		eventInstance_snapshot_Pause = FMODUnity.RuntimeManager.CreateInstance(eventRef_Pause);

		eventEmitter_Music.Play();
	}

	void OnDestroy()
	{
		underwaterFilter = false;
		eventInstance_snapshot_UnderWater.stopReleaseClear(FMOD.Studio.STOP_MODE.IMMEDIATE);
		eventInstance_snapshot_Pause.stopReleaseClear(FMOD.Studio.STOP_MODE.IMMEDIATE);
	}

	void OnMenuOpen(MenuType menu)
	{
		if (menu == MenuType.PauseMenu)
		{
			eventInstance_snapshot_Pause.start();
		}
	}

	void OnMenuClose(MenuType menu)
	{
		if (menu == MenuType.PauseMenu)
		{
			eventInstance_snapshot_Pause.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
		}
	}

	
	void Update()
	{
		// Nothing below runs until a Network_Player has been registered with ComponentManager.
		if (player == null) 
		{
			player = ComponentManager<Network_Player>.Value;

			if (player == null) return;
		}

		// By operator precedence the check below reads (pause menu open and single player) or
		// lobby scene. The lobby keeps the snapshot on with no menu open, while an open pause menu
		// in multiplayer does not keep it on.
		FMOD.Studio.PLAYBACK_STATE state;
		eventInstance_snapshot_Pause.getPlaybackState(out state);

		// start/stop pause music
		if (CanvasHelper.ActiveMenu == MenuType.PauseMenu && Dravelin_Network.InSinglePlayerMode || Dravelin_Network.InLobbyScene)
		{
			// Only the STOPPED and PLAYING states are acted on, so a snapshot in a transitional
			// state is left for a later frame.
			if (state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
			{
				eventInstance_snapshot_Pause.start();
			}
		}
		else
		{
			if (state == FMOD.Studio.PLAYBACK_STATE.PLAYING)
			{
				eventInstance_snapshot_Pause.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
			}
		}

		if (player.Controller.SubmersionState == UltimateWater.SubmersionState.Full)
		{
			if (!underwaterFilter)
			{
				underwaterFilter = true;
				eventInstance_snapshot_UnderWater.start();
			}
		}
		else
		{
			if (underwaterFilter)
			{
				underwaterFilter = false;
				eventInstance_snapshot_UnderWater.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
			}
		}
	}
	#endregion
	#region Block Sounds

	public void PlayBlockBreak(Vector3 position, bool withWaterSound)
	{
		// The "height" parameter is 0 when the water sound is wanted and 3 otherwise.
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_BlockBreak, "height", withWaterSound ? 0f : 3f, position);
	}

	public void PlayToolBreak(Transform parent)
	{
		// Attached, so the sound follows the parent object.
		FMODUnity.RuntimeManager.PlayOneShotAttached(eventRef_ToolBreak, parent.gameObject);
	}

	#endregion
	#region UI Sounds

	public void PlayUI_Click()
	{
		// UI sounds are played without a position.
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_UI_Click);
	}
	public void PlayUI_Click_Fail()
	{
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_UI_Click_Fail);
	}
	public void PlayUI_Highlight()
	{
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_UI_Hightlight);
	}
	public void PlayUI_Drop()
	{
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_UI_Drop);
	}
	public void PlayUI_MoveItem()
	{
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_UI_MoveItem);
	}
	public void PlayUI_OpenMenu()
	{
		FMODUnity.RuntimeManager.PlayOneShot(eventRef_UI_OpenMenu);
	}

	#endregion

	#region Commands

	public void SetOceanRoughness(float roughness)
	{
		// When the ocean emitter is missing, these commands do nothing and the getter returns 0.
		if (eventEmitter_Ocean != null)
		{
			// Roughness is clamped to 0–1, so a request of 1.4 is sent as 1.
			eventEmitter_Ocean.SetParameter("roughness", Mathf.Clamp(roughness, 0f, 1f));
		}
	}

	public float GetOceanRoughness()
	{
		if (eventEmitter_Ocean != null)
		{
			return eventEmitter_Ocean.GetParameter("roughness");
		}

		return 0f;
	}

	public void SetOceanPlayerHeight(float height)
	{
		if (eventEmitter_Ocean != null)
		{
			// Height is clamped to 0–15, so -2 becomes 0 and 20 becomes 15.
			eventEmitter_Ocean.SetParameter("height", Mathf.Clamp(height, 0f, 15f));
		}
	}

	#endregion

	#region Network Functions

	public void OnSceneEvent(SceneEvent sceneEvent)
	{
		if (sceneEvent == SceneEvent.BackToMenu)
		{
			// Back in the menu the pause snapshot is started; joining a game restarts the ocean
			// and stops that snapshot with a fade-out.
			eventEmitter_Ocean.Stop();
			eventEmitter_Rain.Stop();
			eventInstance_snapshot_Pause.start();
		}
		else if(sceneEvent == SceneEvent.JoinGame)
		{
			eventEmitter_Ocean.Play();
			eventInstance_snapshot_Pause.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
		}
	}

	#endregion
}
