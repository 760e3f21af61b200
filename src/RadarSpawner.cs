using UnityEngine;

/// <summary>
/// Referenced by the world manager.
/// </summary>
public class RadarSpawner : MonoBehaviour
{
}
