using UnityEngine;

/// <summary>
/// Moves its object down at a constant speed once sinking has started.
/// </summary>
public class SinkingObject : MonoBehaviour
{
	[SerializeField]
	private float sinkSpeed = 0.5f;

	public bool Sinking { get; private set; }

	public void StartSinking()
	{
		Sinking = true;
	}

	private void Update()
	{
		if (Sinking)
		{
			base.transform.position += Vector3.down * sinkSpeed * Time.deltaTime;
		}
	}
}
