/*
 * Empty base for the save records. It supplies the ISerializable constructor, GetObjectData and
 * the OnDeserializing SetDefaults hook, which subclasses override and chain through base.
 */
using System;
using UnityEngine;

/// <summary>
/// Base class for custom serialized save data.
/// </summary>
[Serializable]
public class SerializableBehaviour : System.Runtime.Serialization.ISerializable
{
	public SerializableBehaviour() { }

    public SerializableBehaviour(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext sc)
    {

    }

    public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext sc)
    {

    }

    [System.Runtime.Serialization.OnDeserializing]
    protected virtual void SetDefaults(System.Runtime.Serialization.StreamingContext sc)
    {

    }
}
