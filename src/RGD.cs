using System;

/// <summary>
/// Generic RGD Class. This stores the type and the sorting order.
/// </summary>
[Serializable]
public class RGD : SerializableBehaviour
{
	public RGDType type;
	public RGDSortingOrder sortingOrder;

	public RGD(RGDType type, RGDSortingOrder sortingOrder)
	{
		this.type = type;
		this.sortingOrder = sortingOrder;
	}

    /// <summary>
    /// Keys are matched by name, so unknown entries are ignored and missing ones keep the values
    /// from SetDefaults.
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

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext sc)
    {
        info.AddValue("RGDType", type);
        info.AddValue("SortingOrder", sortingOrder);
    }

    /// <summary>
    /// This runs before the deserializing constructor, so a save without these keys loads as None
    /// and Base.
    /// </summary>
    [System.Runtime.Serialization.OnDeserializing]
    protected override void SetDefaults(System.Runtime.Serialization.StreamingContext sc)
    {
        type = RGDType.None;
        sortingOrder = RGDSortingOrder.Base;
    }
}
