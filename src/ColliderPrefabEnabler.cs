using UnityEngine;

/// <summary>Scene colliders that follow the local player once it is created.</summary>
public class ColliderPrefabEnabler : MonoBehaviour
{
}
