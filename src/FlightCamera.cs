using UnityEngine;

/// <summary>Cheat free camera: while enabled the camera flies with the movement keys, detached from the player.</summary>
public class FlightCamera : MonoBehaviour
{
	public float speed = 10f;

	private Transform originalParent;

	void Awake()
	{
		enabled = false;
	}

	/// <summary>Turns the free camera on or off; the camera goes back to its holder when turned off.</summary>
	public void Toggle(bool keepPosition)
	{
		if (!enabled)
		{
			originalParent = transform.parent;
			transform.SetParent(null);
			enabled = true;
		}
		else
		{
			enabled = false;
			transform.SetParent(originalParent, keepPosition);
			if (!keepPosition)
				transform.localPosition = transform.localEulerAngles = Vector3.zero;
		}
	}

	void Update()
	{
		Vector3 move = transform.forward * MyInput.GetAxis("Walk") + transform.right * MyInput.GetAxis("Strafe");
		transform.position += move * speed * Time.deltaTime;
	}
}
