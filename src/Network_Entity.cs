/*
 * Keeps a creature's health, lowered by damage and clamped at zero, and runs OnDeath once when it
 * first reaches zero. On the host, Damage also sends the new health reliably to the other peers,
 * which set it through Deserialize. Awake registers the behaviour so those messages can find it,
 * and OnDestroy unregisters it.
 */
using System;
using Steamworks;
using UnityEngine;

/// <summary>
/// A networked creature that can be damaged. The host applies damage (Network_Host.DamageEntity)
/// and sends the resulting health to the other peers.
/// </summary>
public class Network_Entity : MonoBehaviour_Network
{
	[SerializeField]
	protected float maxHealth = 100f;

	public float health;

	public bool IsDead => health <= 0f;

	protected virtual void Awake()
	{
		health = maxHealth;
		NetworkUpdateManager.AddBehaviour(this);
	}

	protected virtual void OnDestroy()
	{
		NetworkUpdateManager.RemoveBehaviour(this);
	}

	public virtual void Damage(float damage, Vector3 hitPoint, Vector3 hitNormal, EntityType damageInflictorEntityType)
	{
		// Hits on a dead entity are dropped, so neither OnDeath nor another health message
		// follows.
		if (IsDead)
		{
			return;
		}
		SetHealth(health - damage);
		if (Dravelin_Network.IsHost)
		{
			ComponentManager<Dravelin_Network>.Value.RPC(new Message_Entity_Health(Messages.Entity_Health, this, health), Target.Other, EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
		}
	}

	public override bool Deserialize(Message_NetworkBehaviour msg, CSteamID remoteID)
	{
		if (msg.type == Messages.Entity_Health)
		{
			SetHealth((msg as Message_Entity_Health).health);
			return true;
		}
		return false;
	}

	private void SetHealth(float newHealth)
	{
		// Example: health 10 and damage 25 give -15, stored as 0; wasDead was false, so OnDeath
		// runs, while a later 0 runs nothing.
		bool wasDead = IsDead;
		health = Mathf.Max(newHealth, 0f);
		if (IsDead && !wasDead)
		{
			OnDeath();
		}
	}

	protected virtual void OnDeath()
	{
	}
}

[Serializable]
public class Message_Entity_Health : Message_NetworkBehaviour
{
	public float health;

	public Message_Entity_Health(Messages type, MonoBehaviour_Network behaviour, float health) : base(type, behaviour)
	{
		this.health = health;
	}
}
