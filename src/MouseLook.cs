/*
 * Turns mouse axis input into a local rotation of the attached transform. Yaw builds up in
 * rotationX and pitch in rotationY, and both are applied on top of the local rotation captured at
 * Start. The axes field chooses whether both angles, only yaw, or only pitch are driven.
 * Sensitivity and Y inversion come from a Settings component when Start found one, and from local
 * defaults otherwise. All input is ignored while any menu is open.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}

	/// <summary>
	/// Selects the Update branch; any value other than MouseXAndY or MouseX falls through to the
	/// pitch-only branch.
	/// </summary>
	public RotationAxes axes = RotationAxes.MouseXAndY;

	/// <summary>
	/// Yaw limits in degrees for ClampAngle; the default of plus or minus 360 leaves yaw
	/// effectively unlimited.
	/// </summary>
	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	public bool lerp = false;
	public float lerpSpeed = 3F;

	public float fallbackSensitivity = 1f;
	public float Sensitivity
	{
		get
		{
			if (settings != null)
				return settings.controls.MouseSensitivity;
			else
				return fallbackSensitivity;
		}
	}

	/// <summary>
	/// Accumulated angles in degrees, kept between frames; PersonController rewrites rotationX when
	/// the player is reparented.
	/// </summary>
	public float rotationX = 0F;
	public float rotationY = 0F;

	public bool InveryMouseY
	{
		get
		{
			if (settings != null)
				return settings.controls.InvertMouseY;
			else
				return false;
		}
	}

	[HideInInspector]
	public Quaternion originalRotation;

	Settings settings;

	void Start()
	{
		// Captured once, so every later rotation is relative to the starting local rotation.
		originalRotation = transform.localRotation;
		settings = ComponentManager<Settings>.Value;
	}

	void Update()
	{
		if (CanvasHelper.ActiveMenu != MenuType.None)
			return;

		if (axes == RotationAxes.MouseXAndY)
		{
			// Read the mouse input axis
			rotationX += Input.GetAxis("Mouse X") * Sensitivity;
			rotationY += Input.GetAxis("Mouse Y") * Sensitivity * (InveryMouseY ? -1 : 1);

			rotationX = ClampAngle(rotationX, minimumX, maximumX);
			rotationY = ClampAngle(rotationY, minimumY, maximumY);

			Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			// Rotating about -right makes an increasing rotationY pitch upward.
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, -Vector3.right);

			// In this order, pitch turns about the already-yawed right axis, so combining the two
			// angles never adds roll.
			Quaternion q = originalRotation * xQuaternion * yQuaternion;

			if (lerp == false)
			{
				transform.localRotation = q;
			}
			else
			{
				// The factor is the share of the remaining gap closed this frame; at 60 fps with
				// lerpSpeed 3 it is about 0.05, so each frame moves 5% closer.
				transform.localRotation = Quaternion.Lerp(transform.localRotation, q, Time.deltaTime * lerpSpeed);
			}

		}
		else if (axes == RotationAxes.MouseX)
		{
			rotationX += Input.GetAxis("Mouse X") * Sensitivity;
			rotationX = ClampAngle(rotationX, minimumX, maximumX);

			Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			Quaternion q = originalRotation * xQuaternion;

			if (lerp == false)
			{
				transform.localRotation = q;
			}
			else
			{
				transform.localRotation = Quaternion.Lerp(transform.localRotation, q, Time.deltaTime * lerpSpeed);
			}

		}
		else
		{
			rotationY += Input.GetAxis("Mouse Y") * Sensitivity * (InveryMouseY ? -1 : 1);
			rotationY = ClampAngle(rotationY, minimumY, maximumY);

			Quaternion yQuaternion = Quaternion.AngleAxis(-rotationY, Vector3.right);
			Quaternion q = originalRotation * yQuaternion;

			if (lerp == false)
			{
				transform.localRotation = q;
			}
			else
			{
				transform.localRotation = Quaternion.Lerp(transform.localRotation, q, Time.deltaTime * lerpSpeed);
			}
		}

	}

	/// <summary>
	/// Wraps at most one 360 step and then clamps; for example, -370 becomes -10 before clamping,
	/// and a pitch of 70 with limits of plus or minus 60 returns 60.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}
