using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the player's Animator: the movement blend (VelocityX/Y/Z/W) eases toward its target, and
/// triggers fired on the local player are queued for the next network update.
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
	[HideInInspector]
	public Animator anim;

	/// <summary>The blend the animator eases toward: x strafe, y vertical speed, z walk, w look pitch.</summary>
	public Vector4 animTargetVelocity;

	[SerializeField]
	private float velocityLerpSpeed = 10f;

	/// <summary>Trigger names fired since the last network update, sent with it.</summary>
	[HideInInspector]
	public List<string> networkAnimTriggers = new List<string>();

	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	void Update()
	{
		float t = Time.deltaTime * velocityLerpSpeed;
		anim.SetFloat("VelocityX", Mathf.Lerp(anim.GetFloat("VelocityX"), animTargetVelocity.x, t));
		anim.SetFloat("VelocityY", Mathf.Lerp(anim.GetFloat("VelocityY"), animTargetVelocity.y, t));
		anim.SetFloat("VelocityZ", Mathf.Lerp(anim.GetFloat("VelocityZ"), animTargetVelocity.z, t));
		anim.SetFloat("VelocityW", Mathf.Lerp(anim.GetFloat("VelocityW"), animTargetVelocity.w, t));
	}

	public void SetAnimVelocity(Vector4 velocity)
	{
		animTargetVelocity = velocity;
	}

	/// <summary>Fires the trigger named after the animation (Trigger_Jump fires "Jump"); sent to the other peers with the next update when asked.</summary>
	public void SetAnimation(PlayerAnimation animation, bool sendOverNetwork = true)
	{
		string trigger = animation.ToString().Replace("Trigger_", "");
		anim.SetTrigger(trigger);

		if (sendOverNetwork)
			networkAnimTriggers.Add(trigger);
	}

	/// <summary>Applies a remote player's update: the movement blend, item bools and the triggers it fired.</summary>
	public void SetNetworkProperties(Message_Player_Update msg)
	{
		animTargetVelocity = new Vector4(msg.animVelocityX, msg.animVelocityY, msg.animVelocityZ, msg.animVelocityW);

		anim.SetBool("ItemHit", msg.animHammerAxeHit);
		anim.SetBool("HookThrow", msg.animHookThrow);
		anim.SetBool("HookInHand", msg.animHookInHand);

		for (int i = 0; i < msg.anim_triggers.Length; i++)
			anim.SetTrigger(msg.anim_triggers[i]);
	}
}
