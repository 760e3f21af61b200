/*
 * Only the host runs the timed send, and each tick Serialize_Update queues a raft message and a
 * water time message, which the tick base sends unreliably to the other peers. Clients apply these
 * in Deserialize, along with world shifts and landmark restores. A client's hit goes to the host
 * through DamageEntity, and the host applies it to the entity found by its two indexes. Awake
 * publishes this instance through ComponentManager and registers it, so messages carrying its
 * indexes reach Deserialize.
 */
using System;
using Steamworks;
using UnityEngine;

/// <summary>
/// The scene's networked link between host and clients for the world: the host sends the raft's
/// position and the water time every tick and the landmarks to a joining peer; clients apply them
/// and the world shifts the host's WorldManager sends. Entity damage is applied on the host.
/// </summary>
public class Network_Host : MonoBehaviour_NetworkTick
{
	public WorldManager worldManager;

	public AzureSkyController skyController;

	[SerializeField]
	private Network_Water networkWater;

	private Dravelin_Network network;

	private void Awake()
	{
		ComponentManager<Network_Host>.Value = this;
		NetworkUpdateManager.AddBehaviour(this);
	}

	private void Start()
	{
		// DamageEntity's client branch uses this field, so it needs Start to have run first.
		network = ComponentManager<Dravelin_Network>.Value;
	}

	private void Update()
	{
		if (Dravelin_Network.IsHost)
			UpdateNetworkTick();
	}

	private void OnDestroy()
	{
		NetworkUpdateManager.RemoveBehaviour(this);
	}

	/// <summary>
	/// Damages the entity on the host. A client sends the hit to the host, which applies it there.
	/// </summary>
	public void DamageEntity(Network_Entity entity, float damage, Vector3 hitPoint, Vector3 hitNormal, EntityType damageInflictorEntityType)
	{
		if (Dravelin_Network.IsHost)
		{
			entity.Damage(damage, hitPoint, hitNormal, damageInflictorEntityType);
		}
		else
		{
			// The message is addressed to this behaviour, so the host's Deserialize handles it,
			// and the target entity travels as its own two indexes.
			network.SendP2P(network.HostID, new Message_DamageEntity(Messages.DamageEntity, this, entity, damage, hitPoint, hitNormal, damageInflictorEntityType), EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
	}

	#region Serialization

	public override void Serialize_Create()
	{
		AddMessage(new Message_WorldManager_CreateLandmarks(Messages.WorldManager_CreateLandmarks, this));
	}

	public override void Serialize_Update()
	{
		AddMessage(new Message_Raft(Messages.Raft_Update, this, ComponentManager<Raft>.Value));
		AddMessage(new Message_WaterTime(Messages.Water_Time, this, networkWater.WaterTime));
	}

	public override bool Deserialize(Message_NetworkBehaviour msg, CSteamID remoteID)
	{
		switch (msg.type)
		{
			case Messages.Raft_Update:
				ComponentManager<Raft>.Value.SetNetworkProperties(msg as Message_Raft);
				return true;
			case Messages.Water_Time:
				networkWater.SetNetworkWaterTime((msg as Message_WaterTime).waterTime);
				return true;
			case Messages.WorldManager_ResetWorldToCenter:
				Message_WorldManager_Shift shiftMsg = msg as Message_WorldManager_Shift;
				// The host's shift count is stored first, and then the world is recentred by the
				// same x and z offsets the host used.
				worldManager.recievedShiftCount = shiftMsg.newShiftCount;
				worldManager.ResetToCenter(shiftMsg.offsetX, shiftMsg.offsetZ);
				return true;
			case Messages.WorldManager_CreateLandmarks:
				worldManager.RestoreLandmarks(msg as Message_WorldManager_CreateLandmarks);
				return true;
			case Messages.DamageEntity:
				Message_DamageEntity damageMsg = msg as Message_DamageEntity;
				// If no live behaviour has both indexes, or it is not an entity, the result is
				// null and the hit is dropped.
				Network_Entity entity = NetworkUpdateManager.GetBehaviour(damageMsg.entityObjectIndex, damageMsg.entityBehaviourIndex) as Network_Entity;
				if (entity != null)
					entity.Damage(damageMsg.damage, damageMsg.HitPoint, damageMsg.HitNormal, damageMsg.damageInflictorEntityType);
				// Only the resulting state is sent on, not the hit itself.
				return false;
		}
		// Unhandled types return false, so the host does not pass them on.
		return false;
	}

	#endregion
}

#region Messages

/// <summary>
/// The host's water time, sent every tick and applied on clients through Network_Water.
/// </summary>
[Serializable]
public class Message_WaterTime : Message_NetworkBehaviour
{
	public float waterTime;

	public Message_WaterTime(Messages type, MonoBehaviour_Network behaviour, float waterTime) : base(type, behaviour)
	{
		this.waterTime = waterTime;
	}
}

[Serializable]
public class Message_DamageEntity : Message_NetworkBehaviour
{
	public uint entityObjectIndex;
	public uint entityBehaviourIndex;
	public float damage;
	/// <summary>
	/// The hit point and normal are kept as separate floats and rebuilt as Vector3 values by the
	/// properties below.
	/// </summary>
	private float xPoint, yPoint, zPoint;
	private float xNormal, yNormal, zNormal;
	public EntityType damageInflictorEntityType;

	public Message_DamageEntity(Messages type, MonoBehaviour_Network behaviour, Network_Entity entity, float damage, Vector3 hitPoint, Vector3 hitNormal, EntityType damageInflictorEntityType) : base(type, behaviour)
	{
		// The entity is named by its indexes, so the host can find its own copy with GetBehaviour.
		entityObjectIndex = entity.ObjectIndex;
		entityBehaviourIndex = entity.BehaviourIndex;
		this.damage = damage;
		HitPoint = hitPoint;
		HitNormal = hitNormal;
		this.damageInflictorEntityType = damageInflictorEntityType;
	}

	public Vector3 HitPoint { get { return new Vector3(xPoint, yPoint, zPoint); } set { xPoint = value.x; yPoint = value.y; zPoint = value.z; } }
	public Vector3 HitNormal { get { return new Vector3(xNormal, yNormal, zNormal); } set { xNormal = value.x; yNormal = value.y; zNormal = value.z; } }
}

#endregion
