/*
 * Converts live game objects into serializable save records and back. Each record copies state
 * from a live object in its constructor, writes it as named values in GetObjectData and reads
 * those names back in a SerializationInfo constructor; the block records then push the values onto
 * a live object through a Restore method. Items, plants and cooking slots are stored as numeric
 * indexes and looked up again through ItemManager or PlantManager on restore, so those lookups
 * must give the same object for the same index across sessions. SetDefaults methods, run by the
 * formatter during deserialization, seed values such as -1, null or 32767 that the Restore methods
 * test so they skip state the save never held. RGD_Game is the root record holding the world,
 * behaviour records, floating items and landmarks, while block records nest slot, yield and
 * cooking-slot records.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using UnityEngine;

// BRICK

[Serializable]
public class RGD_Brick : RGD_Block
{
    public uint brickObjectIndex;
    /// <summary>
    /// Seconds the brick has dried; -1, set by SetDefaults, marks a record read without a DryTimer
    /// value, and RestoreBrick then leaves the brick untouched.
    /// </summary>
    public float dryTimer;

    /// <summary>
    /// Captures the brick's object index and its current drying timer from the live Brick_Wet; the
    /// type argument is passed to RGD_Block unchanged.
    /// </summary>
    public RGD_Brick(RGDType type, Brick_Wet brick) : base(type, brick)
    {
        brickObjectIndex = brick.ObjectIndex;
        dryTimer = brick.Timer;
    }

    /// <summary>
    /// Walks every stored entry and copies only the names it knows, so unknown entries are ignored
    /// and a missing name keeps the value SetDefaults gave; the unboxing casts need the stored
    /// values to be exactly uint and float or they throw.
    /// </summary>
    public RGD_Brick(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "BrickObjectIndex":
                    brickObjectIndex = (uint)serializedValue.Value;
                    break;

                case "DryTimer":
                    dryTimer = (float)serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Applies saved drying state to a brick that already exists: it skips when no timer was read,
    /// finishes drying at once when the saved time has reached the brick's full drying time, and
    /// otherwise resumes the timer.
    /// </summary>
    public void RestoreBrick(Brick_Wet brick)
    {
        if (dryTimer != -1)
        {
            // For example, with dryTimeSeconds 10 a saved 12 calls OnFinishedDrying, while a saved
            // 4.5 sets Timer to 4.5.
            if (dryTimer >= brick.dryTimeSeconds)
            {
                brick.OnFinishedDrying();
            }
            else
            {
                brick.Timer = dryTimer;
            }
        }
    }

    /// <summary>
    /// The key strings here must match the case labels in the SerializationInfo constructor
    /// exactly, since reading matches by name; base values are written first so the RGD_Block part
    /// round-trips too.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("BrickObjectIndex", brickObjectIndex);
        info.AddValue("DryTimer", dryTimer);
    }

    /// <summary>
    /// Marked OnDeserializing so the formatter calls it during deserialization, giving fields the
    /// stream lacks the -1 value RestoreBrick tests for.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        brickObjectIndex = 0;
        dryTimer = -1;
    }
}

// COOKING STAND

[Serializable]
public class RGD_CookingStand : RGD_Block
{
    public uint cookingStandObjectIndex;
    /// <summary>
    /// Fuel timer and count come from the stand's fuel object; -1 in either, set by SetDefaults,
    /// tells RestoreStand to skip that step.
    /// </summary>
    public float fuelTimer;
    public int fuelCount;
    /// <summary>
    /// One record per stand cooking slot, in the same order as stand.cookingSlots, because
    /// RestoreStand pairs them by position.
    /// </summary>
    public List<RGD_CookingSlot> cookingSlots = new List<RGD_CookingSlot>();

    /// <summary>
    /// Snapshots the fuel state and builds one RGD_CookingSlot per slot; each slot record is given
    /// the stand so it can turn its busy slots into positions within this same array.
    /// </summary>
    public RGD_CookingStand(RGDType type, CookingStand stand) : base(RGDType.Block_CookingStand, stand)
    {
        cookingStandObjectIndex = stand.ObjectIndex;
        fuelTimer = stand.fuel.GetTimer();
        fuelCount = stand.fuel.GetFuelCount();

        for (int i = 0; i < stand.cookingSlots.Length; i++)
        {
            CookingSlot cookingSlot = stand.cookingSlots[i];
            RGD_CookingSlot rgd_cookingSlot = new RGD_CookingSlot(cookingSlot, stand);

            cookingSlots.Add(rgd_cookingSlot);
        }
    }

    /// <summary>
    /// Reads by name like the other records; CookingSlots arrives as the whole deserialized list
    /// and replaces whatever list the field held.
    /// </summary>
    public RGD_CookingStand(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "CookingStandObjectIndex":
                    cookingStandObjectIndex = (uint)serializedValue.Value;
                    break;

                case "FuelTimer":
                    fuelTimer = (float)serializedValue.Value;
                    break;

                case "FuelCount":
                    fuelCount = (int)serializedValue.Value;
                    break;

                case "CookingSlots":
                    cookingSlots = (List<RGD_CookingSlot>)serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Pushes fuel and cooking progress onto a live stand; a null stand is logged and ignored.
    /// </summary>
    public void RestoreStand(CookingStand stand)
    {
        if (stand == null)
        {
            Debug.Log("NULL, could not restore cookingstand because stand was null");
            return;
        }

        // Restore fuel count first, because it will overwrite the timer if done the otherway around
        if (fuelCount != -1)
            stand.fuel.AddFuel(fuelCount);

        // -1 means the timer was never read, so the stand keeps whatever timer it has after
        // AddFuel.
        if (fuelTimer != -1)
            stand.fuel.ForceSetTimer(fuelTimer);

        // Restore cookingslots
        if (cookingSlots != null)
            for (int i = 0; i < cookingSlots.Count; i++)
            {
                // Saved slot i is restored onto stand slot i, so the stand must have at least as
                // many cooking slots as were saved.
                RGD_CookingSlot cookingRGD = cookingSlots[i];
                CookingSlot cookingSlot = stand.cookingSlots[i];

                cookingRGD.RestoreSlot(cookingSlot, stand);
            }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("CookingStandObjectIndex", cookingStandObjectIndex);
        info.AddValue("FuelTimer", fuelTimer);
        info.AddValue("FuelCount", fuelCount);
        info.AddValue("CookingSlots", cookingSlots);
    }

    /// <summary>
    /// Defaults for a record read without these entries: -1 skips the fuel steps and a null list
    /// skips the slot loop in RestoreStand.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        cookingStandObjectIndex = 0;
        fuelTimer = -1;
        fuelCount = -1;
        cookingSlots = null;
    }
}

/// <summary>
/// Saved state of one cooking slot: whether its item finished, which item it held, the cook timer,
/// and which of the stand's slots the item occupies, stored as positions in stand.cookingSlots.
/// </summary>
[Serializable]
public class RGD_CookingSlot : SerializableBehaviour
{
    public bool isComplete;
    public int cookableUniqueItemIndex;
    public float cookTimer;
    /// <summary>
    /// Positions in stand.cookingSlots of the slots the current item occupies, or null when it
    /// occupies none; for an item spread over the first two slots this is {0, 1}.
    /// </summary>
    public int[] busySlotIndexes;

    /// <summary>
    /// Reads the live slot; an empty slot gives -1 as the item index, which makes RestoreSlot
    /// return without cooking anything.
    /// </summary>
    public RGD_CookingSlot(CookingSlot cookingSlot, CookingStand stand)
    {
        this.isComplete = cookingSlot.IsComplete;
        this.cookTimer = cookingSlot.CookTimer;
        this.cookableUniqueItemIndex = (cookingSlot.CurrentItem == null) ? -1 : cookingSlot.CurrentItem.UniqueIndex;

        // A null or zero-length active list is saved as null rather than as an empty array, and
        // RestoreSlot also treats that null as nothing to restore.
        if (cookingSlot.activeCookingSlots != null && cookingSlot.activeCookingSlots.Length > 0)
        {
            this.busySlotIndexes = new int[cookingSlot.activeCookingSlots.Length];
            for (int i = 0; i < cookingSlot.activeCookingSlots.Length; i++)
            {
                this.busySlotIndexes[i] = stand.GetIndexOfCookingSlot(cookingSlot.activeCookingSlots[i]);
            }
        }
        else
        {
            this.busySlotIndexes = null;
        }
    }

    public RGD_CookingSlot(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "Complete":
                    isComplete = (bool)serializedValue.Value;
                    break;

                case "CookableIndex":
                    cookableUniqueItemIndex = (int)serializedValue.Value;
                    break;

                case "CookTimer":
                    cookTimer = (float)serializedValue.Value;
                    break;

                case "BusySlotIndexes":
                    busySlotIndexes = (int[])serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Restarts cooking on a live slot from the saved item and busy positions. It returns early
    /// when there is no item, no busy positions, or no matching item in ItemManager.
    /// </summary>
    public void RestoreSlot(CookingSlot cookingSlot, CookingStand stand)
    {
        if (cookableUniqueItemIndex == -1)
            return;

        if (busySlotIndexes == null)
            return;

        Item_Base itemBase = ItemManager.GetItemByIndex(cookableUniqueItemIndex);

        if (itemBase == null)
            return;

        // Converts each saved position back into the stand's CookingSlot, so the array keeps the
        // saved length.
        CookingSlot[] convertedBusySlots = new CookingSlot[busySlotIndexes.Length];

        for (int i = 0; i < busySlotIndexes.Length; i++)
        {
            // A position outside the stand's array leaves a null entry at that place; with three
            // stand slots, saved {1, 5} becomes {slot 1, null}.
            if (busySlotIndexes[i] >= 0 && busySlotIndexes[i] < stand.cookingSlots.Length)
            {
                convertedBusySlots[i] = stand.cookingSlots[busySlotIndexes[i]];
            }
        }

        float restoreTimer = (isComplete) ? float.MaxValue : cookTimer;

        // ForceSetTimer runs after StartCooking, so the saved timer, or float.MaxValue for a
        // completed item, is the last value written, whatever StartCooking sets.
        cookingSlot.StartCooking(itemBase, convertedBusySlots);
        cookingSlot.ForceSetTimer(restoreTimer);
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("Complete", isComplete);
        info.AddValue("CookableIndex", cookableUniqueItemIndex);
        info.AddValue("CookTimer", cookTimer);
        info.AddValue("BusySlotIndexes", busySlotIndexes);
    }

    /// <summary>
    /// These defaults make a record that lacks entries restore nothing: a -1 item and a null busy
    /// list both trigger the early returns in RestoreSlot.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        isComplete = false;
        cookableUniqueItemIndex = -1;
        cookTimer = -1;
        busySlotIndexes = null;
    }
}

// CROPPLOT

[Serializable]
public class RGD_Cropplot : RGD_Block
{
    /// <summary>
    /// Object index of the crop plot itself; each plant entry carries its own object index.
    /// </summary>
    public uint cropplotObjectIndex;
    /// <summary>
    /// One entry per plantation slot, each carrying its own slot position, so restore reads the
    /// position from the entry rather than from list order.
    /// </summary>
    public List<RGD_PlantationSlot> plantationSlots = new List<RGD_PlantationSlot>();

    /// <summary>
    /// Builds one record per plantation slot, passing the loop index so each record remembers which
    /// slot it came from.
    /// </summary>
    public RGD_Cropplot(RGDType type, Cropplot cropplot) : base(type, cropplot)
    {
        cropplotObjectIndex = cropplot.ObjectIndex;

        for (int i = 0; i < cropplot.plantationSlots.Count; i++)
        {
            RGD_PlantationSlot rgd_PlantationSlot = new RGD_PlantationSlot(cropplot.plantationSlots[i], i);
            plantationSlots.Add(rgd_PlantationSlot);
        }
    }

    public RGD_Cropplot(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "CropplotObjectIndex":
                    cropplotObjectIndex = (uint)serializedValue.Value;
                    break;

                case "PlantationSlots":
                    plantationSlots = (List<RGD_PlantationSlot>)serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Replants every saved plant into the live plot. Empty entries, and plant indexes PlantManager
    /// cannot resolve, are skipped; each replanted plant then gets its water, grow timer and yield
    /// back.
    /// </summary>
    public void RestoreCropplot(Cropplot plot, PlantManager plantManager)
    {
        if (plantationSlots != null)
        {
            foreach (var plantationRGD in plantationSlots)
            {
                // -1 marks a slot that held no plant when saved, or a record read without
                // PlantIndex.
                if (plantationRGD.uniquePlantIndex == -1)
                    continue;

                int plantSlotIndex = plantationRGD.plantationSlotIndex;

                Plant plant = plantManager.GetPlantByIndex(plantationRGD.uniquePlantIndex);

                if (plant == null)
                    continue;

                Plant restoredPlant = plot.PlantSeed(plant, plantationRGD.plantObjectIndex, plantSlotIndex);

                if (plantationRGD.hasWater)
                {
                    // Water is added only when the saved position lies inside the live plot's slot
                    // list; positions past the end skip watering.
                    if ((plantSlotIndex < plot.plantationSlots.Count) && (plantSlotIndex >= 0))
                        plot.plantationSlots[plantSlotIndex].AddWater(false);
                }

                // -1 means no timer was read, so the plant keeps whatever grow timer it starts
                // with.
                if (plantationRGD.growTimer != -1)
                    restoredPlant.SetGrowTimer(plantationRGD.growTimer);

                // GetYield returns null only when the yield list itself was not read, and SetYield
                // is then skipped; an empty saved list still calls SetYield with an empty list.
                List<Cost> costs = plantationRGD.GetYield();
                if (costs != null)
                    restoredPlant.SetYield(costs);
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("CropplotObjectIndex", cropplotObjectIndex);
        info.AddValue("PlantationSlots", plantationSlots);
    }

    /// <summary>
    /// A null plantation list makes RestoreCropplot do nothing.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        cropplotObjectIndex = 0;
        plantationSlots = null;
    }
}

/// <summary>
/// Saved state of one plantation slot: the plant item, its pickup network object index, the grow
/// timer, the yield and whether the slot was watered, plus the slot's position in the plot.
/// </summary>
[Serializable]
public class RGD_PlantationSlot : SerializableBehaviour
{
    public int uniquePlantIndex;
    public int plantationSlotIndex;

    public uint plantObjectIndex;

    public float growTimer;
    public List<RGD_Yield> yields = new List<RGD_Yield>();
    public bool hasWater;

    /// <summary>
    /// For a planted slot, copies the plant's item index, pickup network index, grow timer and
    /// yield entries; for an empty slot, only the position is kept and the plant index is set to
    /// -1.
    /// </summary>
    public RGD_PlantationSlot(PlantationSlot plantationSlot, int plantationSlotIndex)
    {
        this.plantationSlotIndex = plantationSlotIndex;

        if (plantationSlot.plant != null)
        {
            this.hasWater = plantationSlot.hasWater;

            Plant plant = plantationSlot.plant;
            this.uniquePlantIndex = plant.item.UniqueIndex;
            this.plantObjectIndex = plant.pickupComponent.networkID.ObjectIndex;
            this.growTimer = plant.GetGrowTimer();

            // One RGD_Yield per yield cost, in the same order, so GetYield rebuilds the list in
            // that order.
            foreach (var cost in plant.pickupComponent.yield)
            {
                RGD_Yield rgd_Cost = new RGD_Yield(cost);
                yields.Add(rgd_Cost);
            }
        }
        else
        {
            // growTimer and plantObjectIndex stay 0 here, which has no effect because restore
            // skips any entry whose plant index is -1.
            hasWater = false;
            uniquePlantIndex = -1;
        }
    }

    public RGD_PlantationSlot(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "PlantIndex":
                    uniquePlantIndex = (int)serializedValue.Value;
                    break;

                case "PlantSlot":
                    plantationSlotIndex = (int)serializedValue.Value;
                    break;

                case "GrowTimer":
                    growTimer = (float)serializedValue.Value;
                    break;

                case "Yield":
                    yields = (List<RGD_Yield>)serializedValue.Value;
                    break;

                case "PlantObjectIndex":
                    plantObjectIndex = (uint)serializedValue.Value;
                    break;

                case "HasWater":
                    hasWater = (bool)serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Turns saved item indexes back into Cost objects by looking each one up in ItemManager; null
    /// entries are dropped, so three saved yields with one null give a list of two.
    /// </summary>
    public List<Cost> GetYield()
    {
        if (yields == null)
            return null;

        List<Cost> rs = new List<Cost>();

        foreach (var yieldRGD in yields)
        {
            if (yieldRGD == null)
                continue;

            Cost cost = new Cost();
            cost.amount = yieldRGD.amount;
            cost.item = ItemManager.GetItemByIndex(yieldRGD.uniqueItemIndex);

            rs.Add(cost);
        }

        return rs;
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("PlantIndex", uniquePlantIndex);
        info.AddValue("PlantSlot", plantationSlotIndex);
        info.AddValue("GrowTimer", growTimer);
        info.AddValue("Yield", yields);
        info.AddValue("PlantObjectIndex", plantObjectIndex);
        info.AddValue("HasWater", hasWater);
    }

    /// <summary>
    /// A plant index of -1 makes RestoreCropplot skip an entry that lacks PlantIndex; for a planted
    /// entry, a growTimer of -1 and null yields skip those two steps.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        uniquePlantIndex = -1;
        plantationSlotIndex = 0;
        growTimer = -1;
        plantObjectIndex = 0;
        yields = null;
        hasWater = false;
    }
}

/// <summary>
/// Stores one yield cost with its item as an index, which GetYield resolves again through
/// ItemManager.
/// </summary>
[Serializable]
public class RGD_Yield : SerializableBehaviour
{
    public int uniqueItemIndex;
    public int amount;

    public RGD_Yield(Cost cost)
    {
        if (cost == null)
            return;

        // A cost without an item is saved with index -1.
        uniqueItemIndex = (cost.item == null) ? -1 : cost.item.UniqueIndex;
        this.amount = cost.amount;
    }

    public RGD_Yield(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "ItemIndex":
                    uniqueItemIndex = (int)serializedValue.Value;
                    break;

                case "Amount":
                    amount = (int)serializedValue.Value;
                    break;
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("ItemIndex", uniqueItemIndex);
        info.AddValue("Amount", amount);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        uniqueItemIndex = -1;
        amount = 0;
    }
}

// DOOR

[Serializable]
public class RGD_Door : RGD_Block
{
    /// <summary>
    /// Whether the door was open; this is the only door state the record adds to RGD_Block.
    /// </summary>
    public bool isOpen;

    /// <summary>
    /// The open state is supplied by the caller rather than read from the block.
    /// </summary>
    public RGD_Door(RGDType type, Block block, bool isOpen) : base(type, block)
    {
        this.isOpen = isOpen;
    }

    public RGD_Door(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "Open":
                    isOpen = (bool)serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Only ever opens the door: a saved closed state makes no call and leaves the door in whatever
    /// state it already has.
    /// </summary>
    public void Restore(Door door)
    {
        if (isOpen)
            door.Open();
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("Open", isOpen);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        isOpen = false;
    }
}

// FLOATING ITEM

[Serializable]
public class RGD_FloatingItem : SerializableBehaviour
{
    // Spawnable specific
    public SerializableVector3 Position;
    /// <summary>
    /// Euler angles in degrees, taken from transform.eulerAngles, stored beside the world-space
    /// position above.
    /// </summary>
    public SerializableVector3 Rotation;

    public uint spawnerIndex;
    public uint behaviourIndex;
    public uint uniqueSpawnableIndex;

    // RGD_Floatingitem specific
    public uint floatingObjectIndex;
    public int poolDuplicateIndex;

    /// <summary>
    /// Copies the identifying indexes and the world transform of a networked floating pickup.
    /// </summary>
    public RGD_FloatingItem(PickupItem_Networked pickupNetworked)
    {
        this.spawnerIndex = pickupNetworked.spawner.UniqueIndex;
        this.uniqueSpawnableIndex = pickupNetworked.uniqueSpawnableIndex;
        this.floatingObjectIndex = pickupNetworked.ObjectIndex;
        this.poolDuplicateIndex = pickupNetworked.poolDuplicateIndex;

        this.Position = new SerializableVector3(pickupNetworked.transform.position);
        this.Rotation = new SerializableVector3(pickupNetworked.transform.eulerAngles);

        // Without a network behaviour, the behaviour index stays 0, the same value SetDefaults
        // uses.
        if (pickupNetworked.networkBehaviour != null)
            this.behaviourIndex = pickupNetworked.networkBehaviour.BehaviourIndex;
    }

    public RGD_FloatingItem(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "Position":
                    this.Position = (SerializableVector3)serializedValue.Value;
                    break;

                case "Rotation":
                    this.Rotation = (SerializableVector3)serializedValue.Value;
                    break;

                case "SpawnerIndex":
                    this.spawnerIndex = (uint)serializedValue.Value;
                    break;

                case "SpawnableIndex":
                    this.uniqueSpawnableIndex = (uint)serializedValue.Value;
                    break;

                case "FloatingObjectIndex":
                    this.floatingObjectIndex = (uint)serializedValue.Value;
                    break;

                case "PoolDuplicateIndex":
                    this.poolDuplicateIndex = (int)serializedValue.Value;
                    break;

                case "BehaviourIndex":
                    this.behaviourIndex = (uint)serializedValue.Value;
                    break;
            }
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("Position", Position);
        info.AddValue("Rotation", Rotation);
        info.AddValue("SpawnerIndex", spawnerIndex);
        info.AddValue("SpawnableIndex", uniqueSpawnableIndex);
        info.AddValue("FloatingObjectIndex", floatingObjectIndex);
        info.AddValue("PoolDuplicateIndex", poolDuplicateIndex);
        info.AddValue("BehaviourIndex", behaviourIndex);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        // Both vectors get a default SerializableVector3 and all indexes get 0 when their entries
        // are missing from the stream.
        Position = new SerializableVector3();
        Rotation = new SerializableVector3();

        spawnerIndex = 0;
        uniqueSpawnableIndex = 0;
        floatingObjectIndex = 0;
        poolDuplicateIndex = 0;
        behaviourIndex = 0;
    }
}

// GAME

[Serializable]
public class RGD_Game : RGD
{
    /// <summary>
    /// Saved under the key WorldName rather than Name, so readers must match the key, not the field
    /// name.
    /// </summary>
    public string name;
    public long lastPlayedDateTicks;
    
    public GameMode mode;

    public RGD_World world;
    /// <summary>
    /// Typed as the base RGD so records of different kinds can share one list.
    /// </summary>
    public List<RGD> behaviours = new List<RGD>();
    public List<RGD_FloatingItem> floatingItems = new List<RGD_FloatingItem>();
    public List<RGD_Landmark> landmarks = new List<RGD_Landmark>();

    public RGD_ResearchTableWorld researchTableWorld;

    /// <summary>
    /// Largest network and object indexes in use at save time; -1 marks a save read without them.
    /// </summary>
    public int biggestNetworkIndex;
    public int biggestObjectIndex;

    public float timePlayedSeconds;

    /// <summary>
    /// Root record for a new save, created with type World and sorting order First.
    /// </summary>
    public RGD_Game() : base(RGDType.World, RGDSortingOrder.First)
    {

    }

    public RGD_Game(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {                
                case "WorldName":
                    name = (string)serializedValue.Value;
                    break;

                case "LastPlayed":
                    lastPlayedDateTicks = Helper.ObjToValue<long>(serializedValue.Value);
                    break;

                case "Mode":
                    mode = (GameMode)serializedValue.Value;
                    break;

                case "World":
                    world = (RGD_World)serializedValue.Value;
                    break;

                case "Behaviours":
                    behaviours = (List<RGD>)serializedValue.Value;
                    break;

                case "FloatingItems":
                    floatingItems = (List<RGD_FloatingItem>)serializedValue.Value;
                    break;

                case "Landmarks":
                    landmarks = (List<RGD_Landmark>)serializedValue.Value;
                    break;

                case "ResearchTableWorld":
                    researchTableWorld = (RGD_ResearchTableWorld)serializedValue.Value;
                    break;

                case "BiggestNetworkIndex":
                    biggestNetworkIndex = (int)serializedValue.Value;
                    break;

                case "BiggestObjectIndex":
                    biggestObjectIndex = (int)serializedValue.Value;
                    break;

                case "TimePlayedSeconds":
                    timePlayedSeconds = (float)serializedValue.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Write order does not matter to the reader, which matches by name; TimePlayedSeconds is
    /// written first here and read last in the switch.
    /// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("TimePlayedSeconds", timePlayedSeconds);
        info.AddValue("WorldName", name);
        info.AddValue("LastPlayed", lastPlayedDateTicks);
        info.AddValue("Mode", mode);
        info.AddValue("World", world);
        info.AddValue("Behaviours", behaviours);
        info.AddValue("FloatingItems", floatingItems);
        info.AddValue("Landmarks", landmarks);
        info.AddValue("ResearchTableWorld", researchTableWorld);
        info.AddValue("BiggestNetworkIndex", biggestNetworkIndex);
        info.AddValue("BiggestObjectIndex", biggestObjectIndex);
    }

    /// <summary>
    /// A save missing any of these entries keeps the values set here, so code reading world,
    /// behaviours, floatingItems, landmarks or researchTableWorld must expect null.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        this.name = "Default name";
        this.lastPlayedDateTicks = 0;
        this.world = null;
        this.behaviours = null;
        this.floatingItems = null;
        this.landmarks = null;
        this.researchTableWorld = null;

        this.biggestNetworkIndex = -1;
        this.biggestObjectIndex = -1;

        this.mode = GameMode.Normal;

        this.timePlayedSeconds = 0;
    }
}

// INVENTORY

[Serializable]
public class RGD_PlayerInventory : SerializableBehaviour
{
    /// <summary>
    /// Main and equipment slot records, built by the live inventory and passed back to it on
    /// restore.
    /// </summary>
    public RGD_Slot[] slots;
    public RGD_Slot[] equipSlots;

    /// <summary>
    /// Index of the selected hotbar slot, used both to set the selection and to fetch the slot to
    /// select.
    /// </summary>
    public int hotslotIndex;

    public RGD_PlayerInventory(PlayerInventory inventory)
    {
        this.hotslotIndex = inventory.hotbar.GetSelectedSlotIndex();
        this.slots = inventory.GetRGDSlots();
        this.equipSlots = inventory.GetRGDSlotsEquip();
    }

    public RGD_PlayerInventory(SerializationInfo info, StreamingContext sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "Slots":
                    // The as cast gives null for a value of another type instead of throwing, and
                    // RestoreInventory passes that null on.
                    slots = serializedValue.Value as RGD_Slot[];
                    break;

                case "HotslotIndex":
                    // Convert.ToInt32 accepts any boxed numeric type, so a hotbar index stored
                    // with another integer width still reads.
                    hotslotIndex = Convert.ToInt32(serializedValue.Value);
                    break;

                case "EquipSlots":
                    equipSlots = serializedValue.Value as RGD_Slot[];
                    break;
            }
        }
    }

    /// <summary>
    /// Passes both slot arrays to the live inventory, then selects the saved hotbar slot. A null
    /// inventory is ignored, and a missing hotbar skips only the selection.
    /// </summary>
    public void RestoreInventory(PlayerInventory inventory)
    {
        if (inventory == null)
            return;

        inventory.SetSlotsFromRGD(slots);
        inventory.SetEquipSlotsFromRGD(equipSlots);
        if (inventory.hotbar != null)
        {
            inventory.hotbar.SetSelectedSlotIndex(hotslotIndex);
            inventory.hotbar.SelectHotslot(inventory.GetSlot(hotslotIndex));
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("Slots", slots);
        info.AddValue("EquipSlots", equipSlots);
        info.AddValue("HotslotIndex", hotslotIndex);
    }

    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        slots = null;
        equipSlots = null;
        hotslotIndex = 0;
    }
}

/// <summary>
/// Saved contents of one inventory slot, with every number narrowed to short; 32767 is
/// short.MaxValue.
/// </summary>
[Serializable]
public class RGD_Slot : SerializableBehaviour
{
    public short slotIndex;

    // Item
    public short itemIndex;           // 32767 if empty
    public short itemAmount;
    public short itemUses;

    /// <summary>
    /// In the default unchecked context, the casts to short keep only the low 16 bits, so indexes,
    /// amounts and uses must stay within -32768 to 32767 to round-trip; 40000, for example, would
    /// come back as -25536.
    /// </summary>
    public RGD_Slot(Slot slot, int slotIndex)
    {
        this.slotIndex = (short)slotIndex;

        if (!slot.IsEmpty)
        {
            ItemInstance itemInstance = slot.itemInstance;

            this.itemIndex = (short)itemInstance.UniqueIndex;
            this.itemAmount = (short)itemInstance.Amount;
            this.itemUses = (short)itemInstance.Uses;
        }
    }

    public RGD_Slot(SerializationInfo info, StreamingContext sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "SlotIndex":
                    slotIndex = Helper.ObjToValue<short>(serializedValue.Value);
                    break;

                case "ItemIndex":
                    itemIndex = Helper.ObjToValue<short>(serializedValue.Value);
                    break;

                case "ItemAmount":
                    itemAmount = Helper.ObjToValue<short>(serializedValue.Value);
                    break;

                case "ItemUses":
                    itemUses = Helper.ObjToValue<short>(serializedValue.Value);
                    break;
            }
        }
    }

    public bool HasItem
    {
        get
        {
            // An item index missing from the stream stays at 32767 from SetDefaults and reads as
            // empty.
            return (itemIndex != 32767);
        }
    }

    /// <summary>
    /// Builds a new ItemInstance on each get from the saved index, amount and uses; it is null when
    /// the slot is empty or the index no longer resolves in ItemManager.
    /// </summary>
    public ItemInstance ItemInstance
    {
        get
        {
            if (HasItem)
            {
                Item_Base item = ItemManager.GetItemByIndex(itemIndex);
                if (item == null)
                    return null;

                return new ItemInstance(item, itemAmount, itemUses);
            }

            return null;
        }
    }

    /// <summary>
    /// Writes the saved item into a live slot. An empty record clears the slot with SetItem(null)
    /// rather than leaving the old contents, and an item index that no longer resolves also ends as
    /// null through ItemInstance.
    /// </summary>
    public void RestoreSlot(Slot slot)
    {
        if (slot == null)
        {
            Debug.Log("Can't restore slot, slot is null");
            return;
        }

        if (HasItem)
        {
            slot.SetItem(ItemInstance);
        }
        else
        {
            slot.SetItem(null);
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);

        info.AddValue("SlotIndex", slotIndex);
        info.AddValue("ItemIndex", itemIndex);
        info.AddValue("ItemAmount", itemAmount);
        info.AddValue("ItemUses", itemUses);
    }

    /// <summary>
    /// slotIndex also defaults to 32767 rather than 0, so a record without SlotIndex does not carry
    /// the first slot's index.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        this.slotIndex = 32767;

        this.itemIndex = 32767;
        this.itemAmount = 0;
        this.itemUses = 0;
    }
}

// STORAGE

[Serializable]
public class RGD_Storage : RGD_Block
{
    /// <summary>
    /// The isOpen and storageObjectIndex values are saved with the slots, but RestoreInventory here
    /// uses only the slots.
    /// </summary>
    public RGD_Slot[] slots;
    public bool isOpen;
    public uint storageObjectIndex;

    /// <summary>
    /// The object index and open state come from the caller, and the slots come from
    /// inventory.GetRGDSlots.
    /// </summary>
    public RGD_Storage(RGDType type, Block block, uint storageObjectIndex, Inventory inventory, bool isOpen) : base(type, block)
    {
        this.storageObjectIndex = storageObjectIndex;
        this.isOpen = isOpen;
        this.slots = inventory.GetRGDSlots();
    }

    public RGD_Storage(SerializationInfo info, StreamingContext sc) : base(info, sc)
    {
        foreach (var serializedValue in info)
        {
            switch (serializedValue.Name)
            {
                case "Slots":
                    slots = serializedValue.Value as RGD_Slot[];
                    break;

                case "IsOpen":
                    // IsOpen and ObjectIndex are read with Convert, so boxed values of other
                    // compatible types still load, while a Slots value of the wrong type becomes
                    // null through the as cast.
                    isOpen = Convert.ToBoolean(serializedValue.Value);
                    break;

                case "ObjectIndex":
                    storageObjectIndex = Convert.ToUInt32(serializedValue.Value);
                    break;
            }
        }
    }

    /// <summary>
    /// A null inventory or a null slot array is ignored, leaving the inventory's current contents
    /// in place.
    /// </summary>
    public void RestoreInventory(Inventory inventory)
    {
        if(inventory == null)
        {
            return;
        }

        if (slots != null)
        {
            inventory.SetSlotsFromRGD(slots);
        }
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        base.GetObjectData(info, sc);
        info.AddValue("Slots", slots);
        info.AddValue("IsOpen", isOpen);
        info.AddValue("ObjectIndex", storageObjectIndex);
    }

    /// <summary>
    /// Null slots make RestoreInventory skip its step, and a record without IsOpen reads as closed.
    /// </summary>
    [OnDeserializing]
    protected override void SetDefaults(StreamingContext sc)
    {
        base.SetDefaults(sc);

        slots = null;
        isOpen = false;
        storageObjectIndex = 0;
    }
}
