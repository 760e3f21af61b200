using UnityEngine;

/// <summary>Keeps this object (a name tag) turned toward the target.</summary>
public class BillboardObject : MonoBehaviour
{
	private Transform target;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	void LateUpdate()
	{
		if (target != null)
			transform.rotation = Quaternion.LookRotation(transform.position - target.position);
	}
}
