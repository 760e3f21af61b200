using UnityEngine;

/// <summary>
/// Reads the water height at the player and, while <see cref="setToSurface"/>, holds the player
/// so the camera stays just above it.
/// </summary>
public class WaterFloatDravelin2 : MonoBehaviour
{
	/// <summary>Set by the controller while swimming at the surface.</summary>
	[HideInInspector]
	public bool setToSurface;

	/// <summary>How far above the water the camera is held at the surface.</summary>
	[SerializeField]
	private float cameraAboveWater = 0.1f;

	[SerializeField]
	private float surfaceLerpSpeed = 5f;

	/// <summary>Water height at the player, read last frame.</summary>
	public float PrevYPos { get; private set; }

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponent<Network_Player>();
	}

	void Update()
	{
		PrevYPos = SingletonGeneric<GameManager>.Singleton.water.transform.position.y;

		if (setToSurface && playerNetwork.CameraTransform != null)
		{
			float cameraHeight = playerNetwork.CameraTransform.position.y - transform.position.y;
			Vector3 position = transform.position;
			position.y = Mathf.Lerp(position.y, PrevYPos + cameraAboveWater - cameraHeight, Time.deltaTime * surfaceLerpSpeed);
			transform.position = position;
		}
	}
}
