using UnityEngine;

/// <summary>A character model prefab: the bones and holders the player attaches things to.</summary>
public class CharacterModelModifications : MonoBehaviour
{
	public Transform leftHandItemHolder;
	public Transform rightHandItemHolder;
	public Transform headBone;
	public Transform cameraHolder;

	/// <summary>Hit colliders for other players' weapons; removed on the local player.</summary>
	public Collider[] entityColliders = new Collider[0];

	/// <summary>The first-person arms, hidden while looking through binoculars.</summary>
	public Renderer armMesh;
}
