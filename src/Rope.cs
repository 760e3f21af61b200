/*
 * Positions the points of a rope, turns each point toward the next and stretches the texture
 * tiling to match the rope's length. Points can be placed at fixed positions or parented to
 * transforms so they follow them, and ResetParent puts them back under the rope. Each placement
 * runs Refresh, and the inspector runs it too when the object is drawn in the editor.
 */
using UnityEngine;

public class Rope : MonoBehaviour
{
	[SerializeField]
	private Vector2 bumpTile;

	[SerializeField]
	private Vector2 diffuseTile;

	[SerializeField]
	private Transform[] ropeParts;

	[SerializeField]
	private Renderer ropeMaterial;

	[SerializeField]
	private bool startOff = true;

	/// <summary>
	/// Odin calls this during inspector drawing, so edits preview without entering Play mode.
	/// </summary>
	[Sirenix.OdinInspector.OnInspectorGUI]
	public void EditorRefresh()
	{
		Refresh();
	}

	private void Start()
	{
		if (startOff)
		{
			base.gameObject.SetActive(false);
		}
	}

	public void SetPosition(int index, Vector3 position)
	{
		// The rope switches itself on when first positioned, undoing startOff.
		if (!base.gameObject.activeInHierarchy)
		{
			base.gameObject.SetActive(true);
		}
		if (index >= 0 && index <= ropeParts.Length - 1)
		{
			ropeParts[index].position = position;
			Refresh();
		}
	}

	/// <summary>
	/// Parents the point so it follows the transform from now on, then places it at that
	/// transform's current position.
	/// </summary>
	public void SetPosition(int index, Transform transformToFollow)
	{
		if (index < 0 || index > ropeParts.Length - 1)
		{
			return;
		}
		ropeParts[index].SetParent(transformToFollow);
		SetPosition(index, transformToFollow.position);
	}

	public void ResetParent()
	{
		for (int i = 0; i < ropeParts.Length; i++)
		{
			if (ropeParts[i].parent != base.transform)
			{
				ropeParts[i].SetParent(base.transform);
			}
		}
	}

	private void Refresh()
	{
		// The last point has no next point to look at, so it copies the rotation of the point
		// before it; a rope with one point stays at identity.
		Quaternion rotation = Quaternion.identity;
		for (int i = 0; i < ropeParts.Length; i++)
		{
			if (i == ropeParts.Length - 1)
			{
				ropeParts[i].rotation = rotation;
				continue;
			}
			ropeParts[i].transform.LookAt(ropeParts[i + 1].transform);
			rotation = ropeParts[i].rotation;
		}
		if (!(ropeMaterial != null))
		{
			return;
		}
		// Tiling grows with the straight distance from first to last point: bumpTile (1, 2) over 3
		// units gives (1, 6).
		float num = Vector3.Distance(ropeParts[0].position, ropeParts[ropeParts.Length - 1].position);
		// In edit mode the shared material is changed, because reading .material there would
		// create a new material instance.
		if (Application.isEditor && !Application.isPlaying)
		{
			ropeMaterial.sharedMaterial.SetTextureScale("_BumpMap", new Vector2(bumpTile.x, bumpTile.y * num));
			ropeMaterial.sharedMaterial.SetTextureScale("_MainTex", new Vector2(diffuseTile.x, diffuseTile.y * num));
		}
		else
		{
			ropeMaterial.material.SetTextureScale("_BumpMap", new Vector2(bumpTile.x, bumpTile.y * num));
			ropeMaterial.material.SetTextureScale("_MainTex", new Vector2(diffuseTile.x, diffuseTile.y * num));
		}
	}
}
