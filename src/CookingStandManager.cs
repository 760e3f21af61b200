using UnityEngine;

/// <summary>
/// The player's handler for cooking stands, found by Network_Player among its children.
/// </summary>
public class CookingStandManager : MonoBehaviour
{
}
