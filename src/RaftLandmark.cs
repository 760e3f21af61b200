using FMODUnity;
using UnityEngine;

/// <summary>
/// A drifting raft landmark that can sink.
/// </summary>
public class RaftLandmark : MonoBehaviour
{
	public SinkingObject sinkScript;

	[SerializeField]
	[EventRef]
	private string eventRef_sink = string.Empty;

	public void StartSinking(bool playSound)
	{
		sinkScript.StartSinking();
		if (playSound)
		{
			RuntimeManager.PlayOneShot(eventRef_sink, base.transform.position);
		}
	}
}
