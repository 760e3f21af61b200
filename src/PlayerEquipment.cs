using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>Worn equipment: each index shows its model on the player; peers are told what is worn.</summary>
public class PlayerEquipment : MonoBehaviour
{
	/// <summary>The model shown while each piece of equipment is worn (e.g. under the hat parent).</summary>
	public GameObject[] equipmentModels = new GameObject[0];

	private List<int> equippedIndexes = new List<int>();

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponentInParent<Network_Player>();
	}

	public int[] GetEquippedIndexes()
	{
		return equippedIndexes.ToArray();
	}

	/// <summary>The local player puts on or takes off the equipment and tells the others.</summary>
	public void SetEquipped(int equipmentIndex, bool equip)
	{
		bool changed = equip ? EquipItemNetwork(equipmentIndex) : UnEquipItemNetwork(equipmentIndex);
		if (!changed)
			return;

		Message_Equipment msg = new Message_Equipment(equip ? Messages.Equipment_Equip : Messages.Equipment_UnEquip, playerNetwork, equipmentIndex);
		if (Dravelin_Network.IsHost)
			playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		else
			playerNetwork.SendP2P(msg);
	}

	public bool EquipItemNetwork(int equipmentIndex)
	{
		if (equipmentIndex < 0 || equipmentIndex >= equipmentModels.Length || equippedIndexes.Contains(equipmentIndex))
			return false;

		equippedIndexes.Add(equipmentIndex);
		equipmentModels[equipmentIndex].SetActive(true);
		return true;
	}

	public bool UnEquipItemNetwork(int equipmentIndex)
	{
		if (!equippedIndexes.Remove(equipmentIndex))
			return false;

		equipmentModels[equipmentIndex].SetActive(false);
		return true;
	}

	/// <summary>A joining peer puts on what the player already wears.</summary>
	public void HandleCreateMessage(Message_Equipment_Create msg)
	{
		for (int i = 0; i < msg.equippedIndexes.Length; i++)
			EquipItemNetwork(msg.equippedIndexes[i]);
	}
}

[System.Serializable]
public class Message_Equipment_Create : Message_NetworkBehaviour
{
	public int[] equippedIndexes;

	public Message_Equipment_Create(Messages type, MonoBehaviour_Network behaviour, PlayerEquipment equipment) : base(type, behaviour)
	{
		equippedIndexes = equipment.GetEquippedIndexes();
	}
}

[System.Serializable]
public class Message_Equipment : Message_NetworkBehaviour
{
	public int equipmentIndex;

	public Message_Equipment(Messages type, MonoBehaviour_Network behaviour, int equipmentIndex) : base(type, behaviour)
	{
		this.equipmentIndex = equipmentIndex;
	}
}
