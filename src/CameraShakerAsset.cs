using UnityEngine;

/// <summary>Camera shake settings kept on the player.</summary>
public class CameraShakerAsset : MonoBehaviour
{
}
