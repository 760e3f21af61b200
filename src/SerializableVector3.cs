/*
 * Stores a Vector3 as three floats under the keys X, Y and Z so the serializer can write it. Being
 * a class, a field of this type can be null, which RGD_Landmark checks before use. Value builds a
 * new Vector3 on each read, so changing the result does not change the stored floats.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable]
public class SerializableVector3 : ISerializable
{
    private float x, y, z;

    public SerializableVector3()
    {
        x = y = z = 0f;
    }

    public SerializableVector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public SerializableVector3(Vector3 vector)
    {
        x = vector.x;
        y = vector.y;
        z = vector.z;
    }

    public SerializableVector3(SerializationInfo info, StreamingContext context)
    {
		foreach(SerializationEntry entry in info)
		{
			switch(entry.Name)
			{
				case "X":
					x = (float) entry.Value;
					break;
				case "Y":
					y = (float) entry.Value;
					break;
				case "Z":
					z = (float) entry.Value;
					break;
			}
		}
    }

    public Vector3 Value
    {
        get
        {
            return new Vector3(x, y, z);
        }
    }

    public virtual void GetObjectData(SerializationInfo info, StreamingContext sc)
    {
        info.AddValue("X", x);
        info.AddValue("Y", y);
        info.AddValue("Z", z);
    }

    [OnDeserializing]
    protected virtual void SetDefaults(StreamingContext sc)
    {
        x = y = z = 0.0f;
    }
}
