using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// RGD For storing BirdsNest types.
/// </summary>
[Serializable]
public class RGD_Birdsnest : RGD_Block
{
	public bool[] activeEggs;

	public RGD_Birdsnest(RGDType type, Block block, BirdsNest birdsNest) : base(type, block)
	{
		// Store eggs
		// Make sure there is a bool for every single egg so we can load it back in.
		activeEggs = new bool[birdsNest.eggs.Length];
		for(int i = 0; i < activeEggs.Length; i++)
		{
			activeEggs[i] = birdsNest.eggs[i].activeInHierarchy;
		}
	}

	public RGD_Birdsnest(SerializationInfo info, StreamingContext sc) : base(info, sc)
	{
		foreach(SerializationEntry entry in info)
		{
			switch(entry.Name)
			{
				case "Eggs":
					activeEggs = (bool[]) entry.Value;
					break;
			}
		}
	}

	public void RestoreBirdsNest(BirdsNest birdsNest)
	{
		if(activeEggs != null)
		{
			// Only the overlap is applied when the counts differ; extra eggs keep their current
			// state.
			for(int i = 0; i < birdsNest.eggs.Length; i++)
			{
				if(i < activeEggs.Length)
				{
					birdsNest.eggs[i].SetActive(activeEggs[i]);
				}
			}
		}
	}

	public override void GetObjectData(SerializationInfo info, StreamingContext sc)
	{
		base.GetObjectData(info, sc);

		info.AddValue("Eggs", activeEggs);
	}

	[OnDeserializing]
	protected override void SetDefaults(StreamingContext sc)
	{
		base.SetDefaults(sc);

		activeEggs = null;
	}
}
