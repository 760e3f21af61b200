/*
 * Debug overlay that shows an object's index as floating text when cheats are on. Start removes
 * the component when it has neither target nor text prefab. F5 creates the text on first use and
 * then shows or refreshes it, and F5 held with Left Control hides it.
 */
using UnityEngine;

public class ObjectIndexViewer : MonoBehaviour
{
	public TextMesh textPrefab;

	public MonoBehaviour_ID target;

	public MonoBehaviour_Network targetNetwork;

	public Transform offsetPoint;

	private TextMesh textMesh;

	private bool hasTarget;

	private void Start()
	{
		// Needs at least one target and a prefab; otherwise the component destroys itself and
		// Update never runs.
		hasTarget = ((target != null || targetNetwork != null) && textPrefab != null);
		if (!hasTarget)
		{
			Object.Destroy(this);
		}
	}

	private void Update()
	{
		if (GameManager.UseCheats && Input.GetKeyDown(KeyCode.F5))
		{
			// Plain F5 shows the label; F5 while Left Control is held hides it.
			Set(!Input.GetKey(KeyCode.LeftControl));
		}
	}

	private void Set(bool active)
	{
		// Prefers the plain target when both are assigned.
		MonoBehaviour_ID shown = target != null ? target : targetNetwork;
		if (shown == null)
		{
			return;
		}
		// The label is created once and reused, so later calls only change its text and
		// visibility.
		if (textMesh == null)
		{
			textMesh = Object.Instantiate(textPrefab, shown.transform.position + Vector3.up, shown.transform.rotation);
			textMesh.transform.SetParent(shown.transform);
			if (offsetPoint != null)
			{
				// An offset point overrides the first parent and puts the label exactly on that
				// point.
				textMesh.transform.SetParent(offsetPoint);
				textMesh.transform.localPosition = Vector3.zero;
				textMesh.transform.localEulerAngles = Vector3.zero;
			}
		}
		if (target != null)
		{
			textMesh.text = target.ObjectIndex.ToString();
		}
		else if (targetNetwork != null)
		{
			// Network targets also show their behaviour index.
			textMesh.text = targetNetwork.ObjectIndex + ", B=" + targetNetwork.BehaviourIndex;
		}
		textMesh.gameObject.SetActive(active);
	}
}
