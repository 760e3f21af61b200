using System.Collections.Generic;

/// <summary>
/// Keeps every networked behaviour that can receive messages, found by its object and behaviour
/// index, and hands out new behaviour indexes.
/// </summary>
public static class NetworkUpdateManager
{
	private static List<MonoBehaviour_Network> behaviours = new List<MonoBehaviour_Network>();

	private static uint highestBehaviourIndex;

	/// <summary>Registered behaviours in the order they were added.</summary>
	public static List<MonoBehaviour_Network> Behaviours { get { return behaviours; } }

	/// <summary>Gives the behaviour a new object index and a new behaviour index.</summary>
	public static void SetIndexForBehaviour(MonoBehaviour_Network behaviour)
	{
		behaviour.ObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
		behaviour.BehaviourIndex = GetUniqueBehaviourIndex();
	}

	/// <summary>One above the highest behaviour index handed out or registered so far.</summary>
	public static uint GetUniqueBehaviourIndex()
	{
		return ++highestBehaviourIndex;
	}

	/// <summary>Registers the behaviour under its current indexes. Adding it again does nothing.</summary>
	public static void AddBehaviour(MonoBehaviour_Network behaviour)
	{
		if (!behaviours.Contains(behaviour))
			behaviours.Add(behaviour);

		if (behaviour.BehaviourIndex > highestBehaviourIndex)
			highestBehaviourIndex = behaviour.BehaviourIndex;
	}

	public static void RemoveBehaviour(MonoBehaviour_Network behaviour)
	{
		behaviours.Remove(behaviour);
	}

	/// <summary>Returns the live behaviour with both indexes, or null.</summary>
	public static MonoBehaviour_Network GetBehaviour(uint objectIndex, uint behaviourIndex)
	{
		return behaviours.Find(b => b != null && b.ObjectIndex == objectIndex && b.BehaviourIndex == behaviourIndex);
	}
}
