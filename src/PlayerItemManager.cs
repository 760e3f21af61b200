using System.Collections.Generic;
using Steamworks;
using UnityEngine;

/// <summary>
/// Holds the item selected on the hotbar: its tool object (found through <see cref="ItemConnection"/>)
/// is shown and selected, the left mouse button uses it, and the other peers are told what is held.
/// </summary>
public class PlayerItemManager : MonoBehaviour_Network
{
	/// <summary>True while a tool is in use (charging, aiming); the hotbar keeps its selection meanwhile.</summary>
	public static bool IsBusy { get; set; }

	/// <summary>Which tool object belongs to which inventory item.</summary>
	public List<ItemConnection> itemConnections = new List<ItemConnection>();

	private ItemConnection selectedConnection;

	private Network_Player playerNetwork;

	void Awake()
	{
		playerNetwork = GetComponentInParent<Network_Player>();
	}

	void Update()
	{
		if (!playerNetwork.IsLocalPlayer || CanvasHelper.ActiveMenu != MenuType.None)
			return;

		UsableTool tool = SelectedTool;
		if (tool == null)
			return;

		if (MyInput.GetButtonDown("LMB"))
			tool.OnUse();
		else if (MyInput.GetButtonUp("LMB"))
			tool.OnResetUse();
	}

	public UsableTool SelectedTool
	{
		get { return (selectedConnection == null || selectedConnection.obj == null) ? null : selectedConnection.obj.GetComponent<UsableTool>(); }
	}

	/// <summary>Selects the tool of the item (none for null): the old one is deselected and hidden, the new one shown and selected. The local player tells the others.</summary>
	public void SelectUsable(Item_Base item)
	{
		ItemConnection connection = item == null ? null : itemConnections.Find(c => c.inventoryItem != null && c.inventoryItem.UniqueIndex == item.UniqueIndex);

		if (connection == selectedConnection)
			return;

		if (selectedConnection != null)
		{
			UsableTool oldTool = SelectedTool;
			if (oldTool != null)
				oldTool.OnDeSelect();
			SetConnectionActive(selectedConnection, false);
		}

		IsBusy = false;
		selectedConnection = connection;

		if (selectedConnection != null)
		{
			SetConnectionActive(selectedConnection, true);
			UsableTool newTool = SelectedTool;
			if (newTool != null)
				newTool.OnSelect();
		}

		if (playerNetwork.IsLocalPlayer)
		{
			Message_SelectItem msg = new Message_SelectItem(Messages.SelectItem, this, item == null ? -1 : item.UniqueIndex);
			if (Dravelin_Network.IsHost)
				playerNetwork.Network.RPC(msg, Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
			else
				playerNetwork.SendP2P(msg);
		}
	}

	private void SetConnectionActive(ItemConnection connection, bool active)
	{
		if (connection.obj != null)
			connection.obj.SetActive(active);

		for (int i = 0; i < connection.objs.Count; i++)
			connection.objs[i].SetActive(active);
	}

	public override bool Deserialize(Message_NetworkBehaviour msg, CSteamID remoteID)
	{
		switch (msg.type)
		{
			case Messages.SelectItem:
				Message_SelectItem selectMsg = msg as Message_SelectItem;
				SelectUsable(selectMsg.itemIndex < 0 ? null : ItemManager.GetItemByIndex(selectMsg.itemIndex));
				return true;
		}
		return false;
	}
}
