using UnityEngine;

/// <summary>
/// The player's handler for storages, found by Network_Player among its children.
/// </summary>
public class StorageManager : MonoBehaviour
{
}
