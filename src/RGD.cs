/*
 * Save records that copy the state of game objects for serialization and put it back later. Each
 * class follows the same cycle. A constructor taking a live object copies the needed values into
 * plain fields, and GetObjectData writes them as named entries, calling the base first so
 * inherited entries are included. The deserialization constructor walks every entry and switches
 * on its name, keeping only its own keys, while SetDefaults supplies values for entries a save
 * lacks. Restore methods then apply a record to a live object, often treating -1, null or infinity
 * as "not saved".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// Generic RGD Class. This stores the type and the sorting order.
/// </summary>
[Serializable]
public class RGD : SerializableBehaviour
{
	public RGDType type;
	public RGDSortingOrder sortingOrder;

	/// <summary>
	/// Used by subclasses: RGD_Block passes the block's own sorting order, and RGD_NetworkBehaviour
	/// passes NetworkBehaviour.
	/// </summary>
	public RGD(RGDType type, RGDSortingOrder sortingOrder)
	{
		this.type = type;
		this.sortingOrder = sortingOrder;
	}

    /// <summary>
    /// Every entry in info is visited, and subclass constructors chaining here walk the same
    /// entries. Each level keeps only the names it knows, and unknown names fall through the switch
    /// untouched.
    /// </summary>
    public RGD(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {
		foreach(System.Runtime.Serialization.SerializationEntry entry in info)
		{
			switch(entry.Name)
			{
				case "RGDType":
					type = (RGDType) entry.Value;
					break;
				case "SortingOrder":
					sortingOrder = (RGDSortingOrder) entry.Value;
					break;
			}
		}
    }

    /// <summary>
    /// Writes exactly two entries. Subclasses call this first and then append their own keys, so
    /// key names must stay distinct along one inheritance chain.
    /// </summary>
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext sc)
    {
        info.AddValue("RGDType", type);
        info.AddValue("SortingOrder", sortingOrder);
    }

    /// <summary>
    /// Marked to run on deserializing, so a save missing either entry gets None and Base rather
    /// than zeroed enum values.
    /// </summary>
    [System.Runtime.Serialization.OnDeserializing]
    protected override void SetDefaults(System.Runtime.Serialization.StreamingContext sc)
    {
        type = RGDType.None;
        sortingOrder = RGDSortingOrder.Base;
    }
}


/// <summary>
/// Records which tracked pickups an item collector block holds, by their network object index
/// rather than by reference.
/// </summary>
[Serializable]
public class RGD_ItemCollector : RGD_Block
{
    public uint[] collectedItems;

    public RGD_ItemCollector(RGDType type, Block block, ItemCollector itemCollector) : base(type, block)
    {
        // Sized from the live list, so an empty collector saves an empty array, not null.
        collectedItems = new uint[itemCollector.collectedItems.Count];
        for (int i = 0; i < collectedItems.Length; i++)
        {
            collectedItems[i] = itemCollector.collectedItems[i].ObjectIndex;
        }
    }
    
    public RGD_ItemCollector(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "CollectedItems":
                    collectedItems = (uint[]) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Each saved index is resolved through PickupObjectManager, and indices with no tracked pickup
    /// are skipped, so the restored collector can hold fewer items than were saved. A null array,
    /// the default when no CollectedItems entry was read, restores nothing.
    /// </summary>
    public void RestoreItemCollector(ItemCollector itemCollector)
    {
        if(collectedItems != null)
        {
            for (int i = 0; i < collectedItems.Length; i++)
            {
                PickupItem_Networked networkedPickup = PickupObjectManager.GetTrackedItemFromIndex(collectedItems[i]);
                if (networkedPickup != null)
                    itemCollector.CollectItem(networkedPickup, false);
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("CollectedItems", collectedItems);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        // Null marks a missing CollectedItems entry; RestoreItemCollector checks for it.
        collectedItems = null;
    }
}

/// <summary>
/// Stores an item stack as its item's unique index plus amount and uses; GetRealInstance turns it
/// back into a live ItemInstance.
/// </summary>
[Serializable]
public class RGD_ItemInstance : SerializableBehaviour
{
    public int itemIndex;
    public int amount;
    public int uses;
    
    public RGD_ItemInstance(ItemInstance instance)
    {
        itemIndex = instance.UniqueIndex;
        amount = instance.Amount;
        uses = instance.Uses;
    }

    /// <summary>
    /// Entries missing from info keep the SetDefaults values, which mark the record as holding no
    /// item.
    /// </summary>
    public RGD_ItemInstance(SerializationInfo info, StreamingContext sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "ItemIndex":
                    itemIndex = (int) entry.Value;
                    break;
                case "Amount":
                    amount = (int) entry.Value;
                    break;
                case "Uses":
                    uses = (int) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Returns null when itemIndex is -1. Otherwise the item is looked up by index and a new stack
    /// is built, for example index 12, amount 3, uses 1 gives a fresh three-item stack of item 12.
    /// </summary>
    public ItemInstance GetRealInstance()
    {
        if (itemIndex != -1)
        {
            Item_Base item = ItemManager.GetItemByIndex(itemIndex);
            var realInstance = new ItemInstance(item, amount, uses);
            return realInstance;
        }
        return null;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("ItemIndex", itemIndex);
        info.AddValue("Amount", amount);
        info.AddValue("Uses", uses);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        // -1 is the "no item" marker tested in GetRealInstance; uses starts at 1 rather than 0.
        itemIndex = -1;
        amount = 0;
        uses = 1;
    }
}

/// <summary>
/// One pickup on a landmark. On restore it is found again by its position relative to the landmark,
/// not by reference.
/// </summary>
[Serializable]
public class RGD_LandmarkItem : SerializableBehaviour
{
    public SerializableVector3 LocalPosition;
    public uint index;
    public bool active;
    public int yieldCount;

    public RGD_LandmarkItem(PickupItem pickup, Landmark landmark)
    {
        // With a null pickup the constructor returns before setting anything, leaving
        // LocalPosition null, and RestoreLandmark skips such entries.
        if (pickup == null)
        {
            Debug.LogWarning("Pickup was null when trying to save landmark item");
            return;
        }
        
        // Without a network ID the index stays 0, but position, active state and yield count are
        // still recorded.
        if (pickup.networkID == null)
        {
            Debug.LogWarning("Pickup networkID was null when trying to save landmarkitem");
        }
        else
            index = pickup.networkID.ObjectIndex;

        // Computed against the landmark transform; RestoreLandmark passes this value to
        // GetLandmarkItemByLocalPosition as the lookup key.
        LocalPosition = new SerializableVector3(Helper.GetLocalPositionComparedToRoot(landmark.transform, pickup.transform));
        active = pickup.gameObject.activeInHierarchy;
        // Only the count of remaining yield is kept, not its contents; restore trims the live list
        // down to this count.
        yieldCount = pickup.yield.Count;
    }

    public RGD_LandmarkItem(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "LocalPosition":
                    LocalPosition = (SerializableVector3) entry.Value;
                    break;
                case "Active":
                    active = (bool) entry.Value;
                    break;
                case "YieldCount":
                    yieldCount = (int) entry.Value;
                    break;
                case "Index":
                    index = (uint) entry.Value;
                    break;
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("Index", index);
        info.AddValue("LocalPosition", LocalPosition);
        info.AddValue("Active", active);
        info.AddValue("YieldCount", yieldCount);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        LocalPosition = new SerializableVector3();
        // Defaults to active, so a record lacking the Active entry does not hide the pickup.
        active = true;
        yieldCount = 0;
        index = 0;
    }
}

/// <summary>
/// Saves a landmark as its unique index plus one RGD_LandmarkItem for each pickup in
/// landmark.items.
/// </summary>
[Serializable]
public class RGD_Landmark : SerializableBehaviour
{
    public int uniqueLandmarkIndex;
    public RGD_LandmarkItem[] rgdLandmarkItems;

    public RGD_Landmark(Landmark landmark)
    {
        // Cast to int so that -1 can serve as the "not read" default.
        uniqueLandmarkIndex = (int) landmark.uniqueLandmarkIndex;

        List<RGD_LandmarkItem> fillList = new List<RGD_LandmarkItem>();
        foreach (PickupItem item in landmark.items)
        {
            fillList.Add(new RGD_LandmarkItem(item, landmark));
        }

        rgdLandmarkItems = fillList.ToArray();
    }

    public RGD_Landmark(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "UniqueLandmarkIndex":
                    uniqueLandmarkIndex = (int) entry.Value;
                    break;
                case "LandmarkItems":
                    rgdLandmarkItems = (RGD_LandmarkItem[]) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Virtual so that RGD_Landmark_Raft can run this item pass first and then apply its own state.
    /// Null items, or items without a LocalPosition, are logged and skipped. Items with no pickup
    /// at the saved local position are skipped silently.
    /// </summary>
    public virtual void RestoreLandmark(Landmark landmark, bool isHost)
    {
        if (landmark == null)
        {
            Debug.LogError("NULL, Tried to restore a landmark which was NULL");
            return;
        }
        
        if (rgdLandmarkItems != null)
        {
            for (int i = 0; i < rgdLandmarkItems.Length; i++)
            {
                var rgdLandmarkItem = rgdLandmarkItems[i];
                if (rgdLandmarkItem == null)
                {
                    Debug.LogError("NULL, Tried to find landmark item on landmark " + landmark.uniqueLandmarkIndex);
                    continue;
                }

                if (rgdLandmarkItem.LocalPosition == null)
                {
                    Debug.LogError("NULL, RGDLandmarkItem localpos is null " + landmark.uniqueLandmarkIndex);
                    continue;
                }
                
                PickupItem landmarkItem = landmark.GetLandmarkItemByLocalPosition(rgdLandmarkItem.LocalPosition.Value);
                if (landmarkItem != null)
                {
                    if (!isHost) //no need to change netindex, and it would cause errors since the dictionary would then contain non sequential numbers
                    {
                        landmarkItem.networkID.ObjectIndex = rgdLandmarkItem.index;
                        PickupObjectManager.StartTrackingPickup(landmarkItem.networkID);
                    }

                    landmarkItem.gameObject.SetActive(rgdLandmarkItem.active); //in this order other network stuff won't execute since inactive

                    // Example: with 4 live yield entries and a saved count of 1, the last 3 are
                    // removed and the first is kept.
                    while (landmarkItem.yield.Count > rgdLandmarkItem.yieldCount) //remove all yield that has been picked up
                    {
                        landmarkItem.yield.RemoveAt(landmarkItem.yield.Count - 1);
                    }
                }
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("UniqueLandmarkIndex", uniqueLandmarkIndex);
        info.AddValue("LandmarkItems", rgdLandmarkItems);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        // -1 and null mark a record read without these entries; RestoreLandmark tolerates a null
        // item array.
        uniqueLandmarkIndex = -1;
        rgdLandmarkItems = null;
    }
}

/// <summary>
/// Landmark record that also stores whether the raft landmark was sinking and its world height at
/// save time.
/// </summary>
[Serializable]
public class RGD_Landmark_Raft : RGD_Landmark
{
    public bool sinking;
    public float yPosition;

    public RGD_Landmark_Raft(RaftLandmark raftLandmark, Landmark landmark) : base(landmark)
    {
        sinking = raftLandmark.sinkScript.Sinking;
        // Only the y coordinate is saved; x and z come from wherever the landmark is at restore.
        yPosition = landmark.transform.position.y;
    }

    public RGD_Landmark_Raft(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "Sinking":
                    sinking = (bool) entry.Value;
                    break;
                case "YPosition":
                    yPosition = (float) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// The base restores item state first. When sinking was saved, StartSinking is called with
    /// false and the raft is moved to the saved height, keeping its current x and z. A landmark
    /// that was not sinking is left as the base pass leaves it.
    /// </summary>
    public override void RestoreLandmark(Landmark landmark, bool isHost)
    {
        base.RestoreLandmark(landmark, isHost);
        if (sinking && landmark != null)
        {
            RaftLandmark raftLandmark = landmark.GetComponent<RaftLandmark>();
            raftLandmark.StartSinking(false);
            Vector3 pos = raftLandmark.transform.position;
            pos.y = yPosition;
            raftLandmark.transform.position = pos;
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("Sinking", sinking);
        info.AddValue("YPosition", yPosition);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        sinking = false;
        yPosition = 0f;
    }
}

/// <summary>
/// Carries the network object and behaviour indices of a MonoBehaviour_Network, so the same
/// identity can be reassigned on load.
/// </summary>
[Serializable]
public class RGD_NetworkBehaviour : RGD
{
    public uint objectIndex;
    public uint behaviourIndex;
    
    /// <summary>
    /// Always uses the NetworkBehaviour sorting order, whatever type is passed.
    /// </summary>
    public RGD_NetworkBehaviour(RGDType type, MonoBehaviour_Network behaviour) : base(type, RGDSortingOrder.NetworkBehaviour)
    {
        objectIndex = behaviour.ObjectIndex;
        behaviourIndex = behaviour.BehaviourIndex;
    }

    public RGD_NetworkBehaviour(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "ObjectIndex":
                    objectIndex = (uint) entry.Value;
                    break;
                case "BehaviourIndex":
                    behaviourIndex = (uint) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// A null behaviour is ignored. The indices are set before AddBehaviour is called, so the
    /// manager receives the behaviour already carrying its saved identity.
    /// </summary>
    public void RestoreBehaviour(MonoBehaviour_Network behaviour)
    {
        if(behaviour == null)
            return;
        
        behaviour.ObjectIndex = objectIndex;
        behaviour.BehaviourIndex = behaviourIndex;
        NetworkUpdateManager.AddBehaviour(behaviour);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("ObjectIndex", objectIndex);
        info.AddValue("BehaviourIndex", behaviourIndex);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        objectIndex = 0;
        behaviourIndex = 0;
    }
}

/// <summary>
/// Unlike the other records, this class does not implement ISerializable, so the formatter stores
/// its fields directly. OptionalField lets data written without these fields still load, leaving
/// them at zero or null.
/// </summary>
[Serializable]
public class RGD_PickupItem
{
    [OptionalField(VersionAdded = 2)]
    public uint itemObjectIndex;
    [OptionalField(VersionAdded = 2)]
    public RGD_ItemInstance rgdInstance;
    /// <summary>
    /// Vectors are split into plain floats here and rebuilt by the Position and Rotation
    /// properties.
    /// </summary>
    [OptionalField(VersionAdded = 2)]
    private float xPos;
    [OptionalField(VersionAdded = 2)]
    private float yPos;
    [OptionalField(VersionAdded = 2)]
    private float zPos;
    [OptionalField(VersionAdded = 2)]
    private float xRot;
    [OptionalField(VersionAdded = 2)]
    private float yRot;
    [OptionalField(VersionAdded = 2)]
    private float zRot;

    public RGD_PickupItem(PickupItem pickupItem)
    {
        // With a null pickup every field stays zero or null, so Position and Rotation read as the
        // zero vector.
        if (pickupItem == null) return;

        rgdInstance = new RGD_ItemInstance(pickupItem.itemInstance);
        Position = pickupItem.transform.position;
        // World-space Euler angles in degrees.
        Rotation = pickupItem.transform.eulerAngles;
        itemObjectIndex = pickupItem.networkID.ObjectIndex;
    }

    public Vector3 Position {
        get { return new Vector3(xPos, yPos, zPos); }
        private set
        {
            xPos = value.x;
            yPos = value.y;
            zPos = value.z;
        }
    }

    public Vector3 Rotation {
        get { return new Vector3(xRot, yRot, zRot); }
        private set
        {
            xRot = value.x;
            yRot = value.y;
            zRot = value.z;
        }
    }
}
/// <summary>
/// Player save record: position, yaw, four survival stats, death flag, inventory, network indices,
/// and the data needed to place the player after the world has shifted.
/// </summary>
[Serializable]
public class RGD_Player : SerializableBehaviour
{
    public SerializableVector3 Position;
    public SerializableVector3 RaftOffset;
    public float rotY;
    public float hunger;
    public float thirst;
    public float health;
    public float oxygen;
    public bool dead;
    public RGD_PlayerInventory rgdInventory;
    public int objectIndex;
    public int behaviourIndex;
    public bool parentedToRaft;
    public int shiftCount;
    
    
    public RGD_Player(Network_Player player)
    {
        // This flag decides the coordinate space of Position: local to the parent when on the
        // raft, world space otherwise.
        parentedToRaft = player.Controller.HasRaftAsParent;

        if (parentedToRaft)
            Position = new SerializableVector3(player.transform.localPosition);
        else
            Position = new SerializableVector3(player.transform.position);
        
        rotY = player.transform.localEulerAngles.y;
        hunger = player.Stats.stat_hunger.Value;
        thirst = player.Stats.stat_thirst.Value;
        health = player.Stats.stat_health.Value;
        oxygen = player.Stats.stat_oxygen.Value;
        // Stored as int so that -1 can mean "absent"; RestorePlayer treats any value of 0 or less
        // as absent.
        objectIndex = (int) player.ObjectIndex;
        behaviourIndex = (int) player.BehaviourIndex;
        dead = player.PlayerScript.IsDead;
        rgdInventory = new RGD_PlayerInventory(ComponentManager<PlayerInventory>.Value);
        // The world shift counter at save time, compared on restore to decide whether the saved
        // world position still applies.
        shiftCount = ComponentManager<Network_Host>.Value.worldManager.shiftCounter;
        // World-space offset from the raft, used instead of Position when the shift counters
        // differ.
        RaftOffset = new SerializableVector3(player.transform.position - ComponentManager<Raft>.Value.transform.position);
    }

    
    public RGD_Player(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "Position":
                    Position = (SerializableVector3) entry.Value;
                    break;
                case "RotY":
                    rotY = (float) entry.Value;
                    break;
                case "ParentedToRaft":
                    parentedToRaft = (bool) entry.Value;
                    break;
                case "Hunger":
                    hunger = (float) entry.Value;
                    break;
                case "Thirst":
                    thirst = (float) entry.Value;
                    break;
                case "Health":
                    health = (float) entry.Value;
                    break;
                case "Oxygen":
                    oxygen = (float) entry.Value;
                    break;
                case "Dead":
                    dead = (bool) entry.Value;
                    break;
                case "Inventory":
                    rgdInventory = (RGD_PlayerInventory) entry.Value;
                    break;
                case "ObjectIndex":
                    objectIndex = (int) entry.Value;
                    break;
                case "BehaviourIndex":
                    behaviourIndex = (int) entry.Value;
                    break;
                case "ShiftCount":
                    shiftCount = (int) entry.Value;
                    break;
                case "RaftOffset":
                    RaftOffset = (SerializableVector3) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Restores in stages: network indices (host only), then placement, then rotation, stats,
    /// inventory and, last, death.
    /// </summary>
    public void RestorePlayer(Network_Player player)
    {
        if (Dravelin_Network.IsHost)
        {
            // Both saved indices above 0 mean a remote player's record, and they are reapplied.
            // Otherwise, including the -1 defaults, the player gets local-player indices.
            if(objectIndex > 0 && behaviourIndex > 0)
                player.SetIndexRemotePlayer((uint) objectIndex, (uint) behaviourIndex);
            else
                player.SetIndexLocalPlayer();
        }

        GameObject area = GameObject.FindWithTag("RespawnPointBed");
        
        if (parentedToRaft)
        {
            // Parented to lockedPivot first, so the localPosition assigned next is relative to the
            // pivot.
            player.transform.SetParent(SingletonGeneric<GameManager>.Singleton.lockedPivot);
            // Infinity is the SetDefaults marker for a save without a Position entry. The player
            // then goes to the tagged bed respawn point, or 1.5 units above the pivot if no bed is
            // found.
            if (Position.Value.Equals(Vector3.positiveInfinity))
            { 
                if (area != null)
                {
                    player.transform.position = area.transform.position;
                }
                else
                    player.transform.localPosition = new Vector3(0, 1.5f, 0);
            }
            else
                player.transform.localPosition = Position.Value; 
            // Called for every raft-parented player, whichever position was chosen.
            player.SetToValidSpawnPoint();
        }
        else
        {
            player.transform.SetParent(null);
            
            WorldManager worldManager = ComponentManager<Network_Host>.Value.worldManager;
            
            // Example: a saved shiftCount of 3 against a recievedShiftCount of 5 discards the
            // world position and places the player at the raft position plus RaftOffset. Equal
            // counts use Position directly. The local counter is also synced to the received
            // value.
            if (shiftCount != worldManager.recievedShiftCount)
            {
                worldManager.shiftCounter = worldManager.recievedShiftCount;
                if (RaftOffset.Value.Equals(Vector3.positiveInfinity))
                {
                    if (area != null)
                    {
                        player.transform.position = area.transform.position;
                    }
                    else
                    {
                        player.transform.SetParent(SingletonGeneric<GameManager>.Singleton.lockedPivot); //default to raft incase something goes terribly wrong
                        player.transform.localPosition = new Vector3(0, 1.5f, 0);
                    }
                }    
                else
                    player.transform.position = ComponentManager<Raft>.Value.transform.position + RaftOffset.Value;
            }
            else
                player.transform.position = Position.Value;
        }
        
        // Only yaw is restored, and MouseLook's rotationX gets the same angle so the two agree.
        player.transform.localEulerAngles = new Vector3(0, rotY, 0);
        player.transform.GetComponent<MouseLook>().rotationX = rotY;

        // -1 means the stat was not in the save, so the current value is kept; the same holds for
        // the next three stats.
        if (hunger != -1)
            player.Stats.stat_hunger.Value = hunger;
        if (thirst != -1)
            player.Stats.stat_thirst.Value = thirst;

        if (health != -1)
            player.Stats.stat_health.Value = health;
        if (oxygen != -1)
            player.Stats.stat_oxygen.Value = oxygen;

        if (rgdInventory != null)
        {
            rgdInventory.RestoreInventory(player.Inventory);
        }

        // Runs after stats and inventory are applied, so a dead player is killed with restored
        // state in place.
        if (dead)
        {
            player.PlayerScript.Kill(true);
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("Position", Position);
        info.AddValue("RotY", rotY);
        info.AddValue("ParentedToRaft", parentedToRaft);
        info.AddValue("Hunger", hunger);
        info.AddValue("Thirst", thirst);
        info.AddValue("Health", health);
        info.AddValue("Oxygen", oxygen);
        info.AddValue("Dead", dead);
        info.AddValue("Inventory", rgdInventory);
        info.AddValue("ObjectIndex", objectIndex);
        info.AddValue("BehaviourIndex", behaviourIndex);
        info.AddValue("ShiftCount", shiftCount);
        info.AddValue("RaftOffset", RaftOffset);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        // Positive infinity marks "no saved position" and is tested in RestorePlayer for both
        // vectors.
        Position = new SerializableVector3(Vector3.positiveInfinity);
        RaftOffset = new SerializableVector3(Vector3.positiveInfinity);
        rotY = 0;
        parentedToRaft = false;
        hunger = -1;
        thirst = -1;
        health = -1;
        oxygen = -1;
        dead = false;
        rgdInventory = null;
        objectIndex = -1;
        behaviourIndex = -1;
        shiftCount = -1;
    }
}

/// <summary>
/// Receiver block record: spawn position from RecieverInfo, battery state, and the block object
/// indices of connected antennas.
/// </summary>
[Serializable]
public class RGD_Reciever : RGD_Block
{
    public SerializableVector3 spawnPosition;
    public bool batteryOn;
    public int batteryUses;
    public int[] antennaBlockIndexes;

    public RGD_Reciever(RGDType type, Reciever reciever, RecieverInfo recieverInfo) : base(type, reciever.GetComponent<Block>())
    {
        spawnPosition = new SerializableVector3(recieverInfo.spawnPosition);
        
        Battery battery = reciever.battery;
        batteryOn = battery.On;
        // -1 stands for an empty battery slot, so Restore inserts a battery only when the value is
        // 0 or more.
        if (!battery.BatterySlotIsEmpty)
            batteryUses = battery.BatteryUses;
        else
            batteryUses = -1;
        
        // One slot for each antenna position; empty positions are saved as -1, so array positions
        // line up on restore.
        antennaBlockIndexes = new int[reciever.antennas.Length];
        for (int i = 0; i < reciever.antennas.Length; i++)
        {
            if (reciever.antennas[i] != null)
                antennaBlockIndexes[i] = (int) reciever.antennas[i].GetComponent<Block>().ObjectIndex;
            else
                antennaBlockIndexes[i] = -1;
        }
    }

    public RGD_Reciever(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "BatteryOn":
                    batteryOn = (bool) entry.Value;
                    break;
                case "BatteryUses":
                    batteryUses = (int) entry.Value;
                    break;
                case "AntennaIndexes":
                    antennaBlockIndexes = (int[]) entry.Value;
                    break;
                case "SpawnPosition":
                    spawnPosition = (SerializableVector3) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the spawn position, inserts a battery when batteryUses is 0 or more, then sets its on
    /// state. It reconnects each antenna whose index resolves to a block with a Reciever_Antenna
    /// component and skips the rest. Antennas are looked up by block object index, so those blocks
    /// must already exist when this runs.
    /// </summary>
    public void Restore(Reciever reciever, RecieverInfo recieverInfo)
    {
        recieverInfo.spawnPosition = spawnPosition.Value;
        
        if(batteryUses >= 0)
            reciever.battery.Insert(null, batteryUses);
        reciever.battery.On = batteryOn;
        if(antennaBlockIndexes != null)
        {
            for (int i = 0; i < antennaBlockIndexes.Length; i++)
            {
                int index = antennaBlockIndexes[i];
                if (index == -1)
                    continue;

                Block antennaBlock = BlockCreator.GetBlockByObjectIndex((uint) index);
                if (antennaBlock != null)
                {
                    Reciever_Antenna antenna = antennaBlock.GetComponent<Reciever_Antenna>();
                    if (antenna != null)
                        antenna.ConnectToReciever(reciever);
                }
            }
        }
    }

    /// <summary>
    /// Coroutine variant that waits timeDelay seconds of scaled time and then runs Restore.
    /// </summary>
    public IEnumerator RestoreLate(float timeDelay, Reciever reciever, RecieverInfo recieverInfo)
    {
        yield return new WaitForSeconds(timeDelay);
        Restore(reciever, recieverInfo);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("BatteryOn", batteryOn);
        info.AddValue("BatteryUses", batteryUses);
        info.AddValue("AntennaIndexes", antennaBlockIndexes);
        info.AddValue("SpawnPosition", spawnPosition);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        batteryOn = false;
        batteryUses = -1;
        antennaBlockIndexes = null;
        // A zero vector rather than null, so Restore can read spawnPosition.Value without a null
        // check.
        spawnPosition = new SerializableVector3(Vector3.zero);
    }
}

/// <summary>
/// Research table block record holding the table's single slot.
/// </summary>
[Serializable]
public class RGD_ResearchTable : RGD_Block
{
    public RGD_Slot rgdSlot;

    public RGD_ResearchTable(RGDType type, Block block, ResearchTable table) : base(type, block)
    {
        rgdSlot = new RGD_Slot(table.Slot, 0);
    }

    public RGD_ResearchTable(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "Slot":
                    rgdSlot = (RGD_Slot) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// A null slot, as left by SetDefaults when no Slot entry was read, leaves the table as it is.
    /// </summary>
    public void RestoreResearchTable(ResearchTable table)
    {
        if(rgdSlot != null)
            rgdSlot.RestoreSlot(table.Slot);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("Slot", rgdSlot);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        rgdSlot = null;
    }
}
/// <summary>
/// World-wide research progress: the unique indices of learned menu items and of researched items.
/// </summary>
[Serializable]
public class RGD_ResearchTableWorld : SerializableBehaviour
{
    public List<int> learnedItems = new List<int>();
    public List<int> researchedItems = new List<int>();

    public RGD_ResearchTableWorld(Inventory_ResearchTable inventoryRef)
    {
        Inventory_ResearchTable.hasBeenSaved = true; //workaround which lets us know the data has been changed up
        
        var learnedMenuItems = inventoryRef.GetMenuItems();
        for(int i = 0; i < learnedMenuItems.Count; i++)
        {
            if(learnedMenuItems[i].Learned)
            {
                learnedItems.Add(learnedMenuItems[i].GetItem().UniqueIndex);
            }
        }

        var researchedItemList = inventoryRef.GetResearchedItems();
        for(int i = 0; i < researchedItemList.Count; i++)
        {
            researchedItems.Add(researchedItemList[i].UniqueIndex);
        }
    }

    public RGD_ResearchTableWorld(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "LearnedItems":
                    learnedItems = (List<int>) entry.Value;
                    break;
                case "ResearchedItems":
                    researchedItems = (List<int>) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Researched items are applied first through Research with false, and unknown indices are
    /// skipped. Then each menu item whose item index is in learnedItems is learned instantly, and
    /// the menu is sorted last.
    /// </summary>
    public void RestoreResearchTableWorld(Inventory_ResearchTable inventoryRef)
    {
        if(researchedItems != null)
        {
            for(int i = 0; i < researchedItems.Count; i++)
            {
                Item_Base item = ItemManager.GetItemByIndex(researchedItems[i]);
                if(item != null)
                    inventoryRef.Research(item, false);
            }
        }

        if(learnedItems != null)
        {
            var menuItems = inventoryRef.GetMenuItems();
            for(int i = 0; i < menuItems.Count; i++)
            {
                if(learnedItems.Contains(menuItems[i].GetItem().UniqueIndex))
                {
                    menuItems[i].LearnInstantly();
                }
            }
        }
        
        inventoryRef.SortMenuItems();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("LearnedItems", learnedItems);
        info.AddValue("ResearchedItems", researchedItems);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        // Null marks a missing entry, and RestoreResearchTableWorld skips that list.
        learnedItems = null;
        researchedItems = null;
    }
}

/// <summary>
/// Sail block record: open state and local rotation.
/// </summary>
[Serializable]
public class RGD_Sail : RGD_Block
{
    public bool isOpen;    
    public float rotation;
    
    public RGD_Sail(RGDType type, Sail sail) : base(type, sail.GetComponent<Block>())
    {
        isOpen = sail.open;
        rotation = sail.LocalRotation;
    }

    public RGD_Sail(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (SerializationEntry entry in info)
        {
            switch (entry.Name)
            {
                case "Open":
                    isOpen = (bool) entry.Value;
                    break;
                case "Rotation":
                    rotation = (float) entry.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Open is called only for a sail saved as open; a closed record calls no close method, so the
    /// sail keeps its current state. Rotation is always applied.
    /// </summary>
    public void RestoreSail(Sail sail)
    {
        if(isOpen)
        {
            sail.Open();
        }
        sail.SetRotation(rotation);
    }
    
    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("Open", isOpen);
        info.AddValue("Rotation", rotation);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);
        isOpen = false;
        rotation = 0f;
    }
}
