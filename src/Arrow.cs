/*
 * Fires a pooled arrow with an impulse and settles its hit on the host. The host damages any
 * Network_Entity above the struck collider, stops the arrow with HandleHit and sends the same
 * Message_Arrow_Hit to the other peers. The message stores position and rotation as six floats
 * that its properties rebuild.
 */
using UnityEngine;

/// <summary>
/// An arrow from the bow's pool. It flies by its Rigidbody; on the host a collision damages the entity
/// hit and the arrow sticks where it hit on every peer (<see cref="Message_Arrow_Hit"/>).
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Arrow : MonoBehaviour_Network
{
	public float shootForce = 30f;

	[SerializeField]
	private float damage = 10f;

	[HideInInspector]
	public PickupItem_Networked pickupItem;

	private Rigidbody body;

	private Network_Player shooter;

	/// <summary>
	/// Set by Shoot and cleared by HandleHit, so a stuck arrow ignores further collisions.
	/// </summary>
	private bool flying;

	void Awake()
	{
		body = GetComponent<Rigidbody>();
		pickupItem = GetComponent<PickupItem_Networked>();
	}

	public void Shoot(Vector3 force, Network_Player shooter)
	{
		this.shooter = shooter;
		flying = true;
		// Velocity is zeroed before the impulse so motion left from an earlier flight does not add
		// to it.
		body.isKinematic = false;
		body.velocity = Vector3.zero;
		body.AddForce(force, ForceMode.Impulse);
	}

	void OnCollisionEnter(Collision collision)
	{
		// Only the host resolves hits; other peers wait for the message.
		if (!flying || !Dravelin_Network.IsHost)
			return;

		// Falls back to the arrow's own position when the collision reports no contact.
		Vector3 point = collision.contacts != null && collision.contacts.Length > 0 ? collision.contacts[0].point : transform.position;

		Network_Entity entity = collision.transform.GetComponentInParent<Network_Entity>();
		if (entity != null)
			ComponentManager<Network_Host>.Value.DamageEntity(entity, damage, point, -transform.forward, EntityType.Player);

		// The host applies the hit before sending it, so the host and the peers stop the arrow at
		// the same spot.
		Message_Arrow_Hit msg = new Message_Arrow_Hit(Messages.Arrow_Hit, shooter, pickupItem.ObjectIndex, point, transform.eulerAngles);
		HandleHit(msg);
		shooter.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
	}

	/// <summary>Stops the arrow where it hit.</summary>
	public void HandleHit(Message_Arrow_Hit msg)
	{
		flying = false;
		body.velocity = Vector3.zero;
		body.isKinematic = true;
		transform.position = msg.Position;
		transform.eulerAngles = msg.Rotation;
	}
}

[System.Serializable]
public class Message_Arrow_Hit : Message_NetworkBehaviour
{
	public uint arrowObjectIndex;

	private float xPos, yPos, zPos;
	private float xRot, yRot, zRot;

	public Message_Arrow_Hit(Messages type, MonoBehaviour_Network behaviour, uint arrowObjectIndex, Vector3 position, Vector3 eulerAngles) : base(type, behaviour)
	{
		this.arrowObjectIndex = arrowObjectIndex;
		Position = position;
		Rotation = eulerAngles;
	}

	public Vector3 Position { get { return new Vector3(xPos, yPos, zPos); } set { xPos = value.x; yPos = value.y; zPos = value.z; } }
	public Vector3 Rotation { get { return new Vector3(xRot, yRot, zRot); } set { xRot = value.x; yRot = value.y; zRot = value.z; } }
}
