/*
 * Plays a one-shot FMOD event at this object's position when a collision begins. The optional
 * cooldown blocks later plays until a coroutine resets the flag after cooldownTime seconds.
 */
using System.Collections;
using FMODUnity;
using Sirenix.OdinInspector;
using UnityEngine;

public class OnCollisionPlaySound : MonoBehaviour
{
	[EventRef]
	[Title("Sound reference", null, TitleAlignments.Left, true, true)]
	[SerializeField]
	private string eventRef_sound;

	[Title("Cooldown between plays?", null, TitleAlignments.Left, true, true)]
	public bool cooldown;

	[Title("Active required in order to play sound", null, TitleAlignments.Left, true, true)]
	public bool active = true;

	[SerializeField]
	[ShowIf("cooldown", true)]
	private float cooldownTime = 1f;

	/// <summary>
	/// Cleared while a cooldown runs; only ResetCooldown sets it back.
	/// </summary>
	private bool canPlaySound = true;

	private void OnCollisionEnter(Collision collision)
	{
		if (active && canPlaySound)
		{
			RuntimeManager.PlayOneShot(eventRef_sound, base.transform.position);
			// With cooldown off the flag never changes, so every collision plays the sound.
			if (cooldown)
			{
				canPlaySound = false;
				StartCoroutine(ResetCooldown());
			}
		}
	}

	private IEnumerator ResetCooldown()
	{
		yield return new WaitForSeconds(cooldownTime);
		canPlaySound = true;
	}
}
