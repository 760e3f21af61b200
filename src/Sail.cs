using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sail turns around its rotate transform's local Y axis. While open it pulls the raft along
/// its forward direction (see Raft.FixedUpdate).
/// </summary>
public class Sail : MonoBehaviour_ID
{
	public static List<Sail> AllSails = new List<Sail>();

	[SerializeField]
	private Transform rotateTransform;

	public bool open;

	public float LocalRotation => rotateTransform.localEulerAngles.y;

	private void Awake()
	{
		AllSails.Add(this);
	}

	private void OnDestroy()
	{
		AllSails.Remove(this);
	}

	public void Open()
	{
		open = true;
	}

	public void SetRotation(float localRotation)
	{
		rotateTransform.localEulerAngles = new Vector3(0f, localRotation, 0f);
	}

	/// <summary>
	/// The sail's forward direction on the water plane, unit length.
	/// </summary>
	public Vector3 GetNormalizedDirection()
	{
		Vector3 forward = rotateTransform.forward;
		forward.y = 0f;
		return forward.normalized;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_Sail(RGDType.Block_Sail, this);
	}
}
