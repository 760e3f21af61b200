/*
 * Moves the raft's rigidbody on the host and mirrors received state on clients. On the host,
 * Update ramps speed and eases this transform after the body, while FixedUpdate pushes the body
 * along the averaged open sails or, when anchored, back toward the anchors, then caps velocity. On
 * clients, SetNetworkProperties stores the latest position, yaw and velocity, and Update eases
 * toward them, takes its height from Buoyancy and snaps the body to match. Update also places an
 * idle sound emitter relative to the local player. Start needs a Dravelin_Network registered with
 * ComponentManager.
 */
using System.Collections.Generic;
using FMODUnity;
using Sirenix.OdinInspector;
using UnityEngine;

public class Raft : MonoBehaviour
{
	/// <summary>
	/// This is shared by every instance. Update recomputes it from the body's movement since the
	/// last FixedUpdate, or on clients, which move the body in Update, since the last Update.
	/// </summary>
	public static Vector3 direction = new Vector3(0f, 0f, 1f);

	[SerializeField]
	[Title("Rigidbody to move", null, TitleAlignments.Left, true, true)]
	private Rigidbody body;

	[Title("Buoyancy reference", null, TitleAlignments.Left, true, true)]
	[SerializeField]
	private Buoyancy buoyancy;

	[Title("Velocity limit to pass in order to count as moving", null, TitleAlignments.Left, true, true)]
	public float velocityLimit = 1.5f;

	[SerializeField]
	private StudioEventEmitter eventEmitter_idle;

	[ReadOnly]
	private float speed;

	[Space(10f)]
	public float maxVelocity = 5f;

	public float constantSpeed = 1.5f;

	public float accelerationSpeed = 2f;

	public float deAccelerationSpeed = 1f;

	[SerializeField]
	private float networkLerpSpeed = 5f;

	private Dravelin_Network network;

	private Vector3 networkPosition = default(Vector3);

	private float networkYRot;

	private float networkVelocity;

	private Network_Player localPlayer;

	[SerializeField]
	private float maxDistanceFromAnchorPoint = 5f;

	private List<Transform> anchors = new List<Transform>();

	private Vector3 previousPosition;

	public Vector3 moveDirection;

	[SerializeField]
	[EventRef]
	[Title("FMOD", null, TitleAlignments.Left, true, true)]
	private string eventRef_anchored = string.Empty;

	public bool IsAnchored => anchors.Count >= 1;

	public Vector3 Velocity => body.velocity;

	public Vector3 VelocityDirection => body.transform.InverseTransformDirection(Velocity);

	/// <summary>
	/// Mean anchor position flattened to y = 0; anchors at (2,5,0) and (4,1,6) give (3,0,3). When
	/// unanchored, the raft's own position is returned.
	/// </summary>
	private Vector3 AnchorPosition
	{
		get
		{
			if (!IsAnchored)
			{
				return base.transform.position;
			}
			Vector3 zero = Vector3.zero;
			foreach (Transform anchor in anchors)
			{
				Vector3 position = anchor.transform.position;
				position.y = 0f;
				zero += position;
			}
			return zero / anchors.Count;
		}
	}

	public bool Moving
	{
		get
		{
			// The host compares squared speed, so with velocityLimit 1.5 any speed above about
			// 1.22 counts; clients compare the received velocity value.
			if (network == null || Dravelin_Network.IsHost)
			{
				return Velocity.sqrMagnitude > velocityLimit;
			}
			return networkVelocity > velocityLimit;
		}
	}

	private void Awake()
	{
		ComponentManager<Raft>.Value = this;
	}

	private void Start()
	{
		WorldManager.OnWorldOriginShiftEvent += OnWorldShift;
		network = ComponentManager<Dravelin_Network>.Value;
		localPlayer = network.GetLocalPlayer();
		BlockCreator.PlaceBlockCallStack += BlockCreator_PlaceBlockCallStack;
		eventEmitter_idle.Play();
	}

	private void BlockCreator_PlaceBlockCallStack(Block block, Network_Player playerNetwork, bool replicating)
	{
		// The size parameter scales with foundations against 250, so 125 foundations give 0.5.
		eventEmitter_idle.SetParameter("size", (float)BlockCreator.FoundationCount / 250f);
	}

	private void OnDestroy()
	{
		eventEmitter_idle.Stop();
		WorldManager.OnWorldOriginShiftEvent -= OnWorldShift;
		BlockCreator.PlaceBlockCallStack -= BlockCreator_PlaceBlockCallStack;
	}

	private void Update()
	{
		direction = (body.transform.position - previousPosition).normalized;
		direction.y = 0f;
		if (!Dravelin_Network.IsHost)
		{
			previousPosition = body.transform.position;
			Vector3 vector = Vector3.Lerp(base.transform.position, networkPosition, Time.deltaTime * networkLerpSpeed);
			// Received positions carry y = 0, so the height comes from buoyancy.
			vector.y = buoyancy.CenterPointY;
			Vector3 euler = new Vector3(0f, Mathf.LerpAngle(base.transform.eulerAngles.y, networkYRot, Time.deltaTime * networkLerpSpeed), 0f);
			base.transform.SetPositionAndRotation(vector, Quaternion.Euler(euler));
			body.transform.SetPositionAndRotation(base.transform.position, base.transform.rotation);
		}
		else
		{
			ControlSpeed();
			// The visible transform trails the physics body at a fixed rate of 5 and keeps only
			// its yaw.
			Vector3 vector2 = Vector3.Lerp(base.transform.position, body.transform.position, Time.deltaTime * 5f);
			base.transform.SetPositionAndRotation(vector2, Quaternion.Euler(0f, body.transform.eulerAngles.y, 0f));
		}
		eventEmitter_idle.SetParameter("roughness", WeatherManager.WeatherRoughness);
		if (localPlayer == null)
		{
			localPlayer = network.GetLocalPlayer();
			return;
		}
		if (localPlayer.Controller.HasRaftAsParent)
		{
			if (eventEmitter_idle.transform.parent != localPlayer.transform)
			{
				eventEmitter_idle.transform.SetParent(localPlayer.transform);
			}
			// While the player is on the raft, the emitter rides with the player at y = 0.
			Vector3 position = localPlayer.transform.position;
			position.y = 0f;
			eventEmitter_idle.transform.position = position;
			return;
		}
		if (eventEmitter_idle.transform.parent != base.transform)
		{
			eventEmitter_idle.transform.SetParent(base.transform);
		}
		// Off the raft, the emitter sits at the foundation closest to the player, or at the raft
		// transform's origin when none is found.
		Block block = BlockCreator.ClosestFoundationToPosition(localPlayer.transform.position, false);
		if (block != null)
		{
			eventEmitter_idle.transform.position = block.transform.position;
		}
		else if (eventEmitter_idle.transform.localPosition != Vector3.zero)
		{
			eventEmitter_idle.transform.localPosition = Vector3.zero;
		}
	}

	private void FixedUpdate()
	{
		// Only the host applies forces; clients follow network state in Update.
		if (!Dravelin_Network.IsHost)
		{
			return;
		}
		if (!IsAnchored)
		{
			// speed is ramped by ControlSpeed in Update, so no force is applied while it is still
			// zero.
			if (speed != 0f)
			{
				moveDirection = Vector3.forward;
				List<Sail> allSails = Sail.AllSails;
				Vector3 vector = Vector3.zero;
				int num = 0;
				// Open sails are counted first so their directions can be averaged; with none open
				// the vector stays zero and the raft is pushed straight forward.
				for (int i = 0; i < allSails.Count; i++)
				{
					if (allSails[i].open)
					{
						num++;
					}
				}
				for (int j = 0; j < allSails.Count; j++)
				{
					Sail sail = allSails[j];
					if (sail.open)
					{
						vector += sail.GetNormalizedDirection() / num;
					}
				}
				// A backward pull is limited. Strongly sideways sails (|x| > 0.7) cancel all
				// forward drive, so (0.8,0,-0.5) gives (0.8,0,0); otherwise z becomes -0.8, so
				// (0.2,0,-0.9) gives (0.2,0,0.2).
				if (vector.z < 0f)
				{
					if (Mathf.Abs(vector.x) > 0.7f)
					{
						vector.z = (moveDirection.z = 0f);
					}
					else
					{
						vector.z = -0.8f;
					}
				}
				moveDirection += vector;
				// Forward drive is capped: an average of (0,0,1) gives 2, which is cut to 1.5.
				if (moveDirection.z > 1.5f)
				{
					moveDirection.z = 1.5f;
				}
				body.AddForce(moveDirection * speed);
			}
		}
		else
		{
			Vector3 vector2 = new Vector3(base.transform.position.x, 0f, base.transform.position.z);
			Vector3 anchorPosition = AnchorPosition;
			float num2 = Vector3.Distance(anchorPosition, vector2);
			// Within maxDistanceFromAnchorPoint the raft moves freely; beyond it, a flat pull of 2
			// is applied toward the anchor centre.
			if (num2 > maxDistanceFromAnchorPoint)
			{
				Vector3 vector3 = anchorPosition - vector2;
				body.AddForce(vector3.normalized * 2f);
			}
		}
		if (body.velocity.sqrMagnitude > maxVelocity)
		{
			body.velocity = Vector3.ClampMagnitude(body.velocity, maxVelocity);
		}
		eventEmitter_idle.SetParameter("velocity", body.velocity.sqrMagnitude / maxVelocity);
		previousPosition = body.transform.position;
	}

	private void OnDrawGizmos()
	{
	}

	private void OnDrawGizmosSelected()
	{
	}

	public void AddAnchor(Transform anchor, bool playSound, GameObject soundParent = null)
	{
		anchors.Add(anchor);
		// Only the first anchor plays the sound. The list can hold the same transform more than
		// once, and RemoveAnchor drops one entry per call.
		if (playSound && anchors.Count == 1)
		{
			RuntimeManager.PlayOneShotAttached(eventRef_anchored, (!(soundParent == null)) ? soundParent : base.gameObject);
		}
	}

	public void RemoveAnchor(Transform anchor)
	{
		if (anchors.Contains(anchor))
		{
			anchors.Remove(anchor);
		}
	}

	public void AddForce(Vector3 direction, float force, ForceMode forceMode)
	{
		if (Dravelin_Network.IsHost)
		{
			// Only the host applies this, with the vertical part removed.
			direction.y = 0f;
			body.AddForce(direction * force, forceMode);
		}
	}

	private void OnWorldShift(Vector3 shift)
	{
		// Each transform the raft depends on in world space is moved by the same shift.
		body.transform.position -= shift;
		base.transform.position -= shift;
		SingletonGeneric<GameManager>.Singleton.buoyancy.transform.position -= shift;
		SingletonGeneric<GameManager>.Singleton.raftFollowParent.position -= shift;
		Transform transform = SingletonGeneric<GameManager>.Singleton.water.transform;
		transform.position -= shift;
		if (!Dravelin_Network.IsHost)
		{
			// Clients retarget to the shifted position; otherwise the old target would pull the
			// raft back until the next message.
			networkPosition = base.transform.position;
		}
	}

	private void ControlSpeed()
	{
		if (IsAnchored)
		{
			// MoveTowards ramps linearly: with the defaults, reaching 1.5 takes 0.75 s, and
			// stopping from there takes 1.5 s.
			speed = Mathf.MoveTowards(speed, 0f, Time.deltaTime * deAccelerationSpeed);
		}
		else
		{
			speed = Mathf.MoveTowards(speed, constantSpeed, Time.deltaTime * accelerationSpeed);
		}
	}

	public void SetNetworkProperties(Message_Raft msg)
	{
		if (base.transform != null)
		{
			networkPosition = new Vector3(msg.xPos, 0f, msg.zPos);
			networkYRot = msg.yRot;
			networkVelocity = msg.velocity;
			// On clients, the emitter's velocity parameter is driven by the received value.
			eventEmitter_idle.SetParameter("velocity", msg.velocity / maxVelocity);
		}
	}
}
