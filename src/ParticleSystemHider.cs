/*
 * Returns a pooled particle effect to the pool a little after its particles' start lifetime has
 * passed. OnEnable runs each time the object is reactivated, so every reuse gets its own timer.
 */
using System.Collections;
using UnityEngine;

public class ParticleSystemHider : MonoBehaviour
{
	[Header("THIS NEEDS TO BE PLACED NEXT TO A PARTICLESYSTEM")]
	public bool hideAfterLifeTime;

	private ParticleSystem particleSystem;

	private void Awake()
	{
		particleSystem = GetComponent<ParticleSystem>();
	}

	private void OnEnable()
	{
		if (hideAfterLifeTime)
		{
			// Waits 10% longer than the constant start lifetime: a 2 second lifetime returns the
			// object after 2.2 seconds.
			StartCoroutine(HideSystem(particleSystem.main.startLifetime.constant * 1.1f));
		}
	}

	private IEnumerator HideSystem(float timeDelay)
	{
		yield return new WaitForSeconds(timeDelay);
		PoolManager.ReturnObject(base.gameObject);
	}
}
