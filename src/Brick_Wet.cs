using UnityEngine;

/// <summary>
/// A wet brick laid out to dry. It dries after <see cref="dryTimeSeconds"/>; the host decides when and
/// tells the others. Picking it up gives what <see cref="pickup"/> holds (the dry brick once dried).
/// </summary>
public class Brick_Wet : Block
{
	/// <summary>Item and amount the brick gives when picked up.</summary>
	public Cost pickup = new Cost();

	/// <summary>The item given once the brick has dried.</summary>
	public Item_Base dryItem;

	public float dryTimeSeconds = 60f;

	/// <summary>Seconds the brick has been drying.</summary>
	public float Timer { get; set; }

	public bool IsDry { get; private set; }

	void Start()
	{
		PlayerNetworkManager.allBricks.Add(this);
	}

	void Update()
	{
		if (IsDry)
			return;

		Timer = Mathf.Min(Timer + Time.deltaTime, dryTimeSeconds);

		if (Dravelin_Network.IsHost && Timer >= dryTimeSeconds)
		{
			OnFinishedDrying();

			Network_Player localPlayer = ComponentManager<Network_Player>.Value;
			Message_Brick msg = new Message_Brick(Messages.Brick_Complete, localPlayer.PlayerNetworkManager, ObjectIndex);
			localPlayer.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
	}

	void OnDestroy()
	{
		PlayerNetworkManager.allBricks.Remove(this);
	}

	public void OnFinishedDrying()
	{
		IsDry = true;
		Timer = dryTimeSeconds;
		pickup.item = dryItem;
	}

	public override RGD Serialize_Save()
	{
		return new RGD_Brick(RGDType.Block_Brick, this);
	}
}

[System.Serializable]
public class Message_Brick : Message_NetworkBehaviour
{
	public uint brickObjectIndex;

	public Message_Brick(Messages type, MonoBehaviour_Network behaviour, uint brickObjectIndex) : base(type, behaviour)
	{
		this.brickObjectIndex = brickObjectIndex;
	}
}
