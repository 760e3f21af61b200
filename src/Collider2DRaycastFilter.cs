/*
 * Limits UI raycast hits to the shape of a 2D collider. The screen point is projected onto the
 * RectTransform's plane, and a hit counts only if that projection succeeds and the collider
 * contains the resulting world point.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform), typeof(Collider2D))]
public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter 
{
	Collider2D myCollider;
	RectTransform rectTransform;

	void Awake()
	{
		myCollider = GetComponent<Collider2D>();
		rectTransform = GetComponent<RectTransform>();
	}

	public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
	{
		Vector3 worldPoint = Vector3.zero;
		bool ret = RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPos, eventCamera, out worldPoint);

		if (ret)
		{
			ret = myCollider.OverlapPoint(worldPoint);
		}

		return ret;
	}
}
