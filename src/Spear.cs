/*
 * Handles a melee swing: a tool use triggers the swing animation, and OnSpearStart plays the swing
 * sound attached to the spear. OnSpearHit raycasts from the cursor for the local player and
 * damages any network entity it finds. If that entity is a dead shark with yield left, it also
 * claims the yield. Durability drops only when an entity is hit.
 */
using FMODUnity;
using UnityEngine;

public class Spear : UsableTool
{
    [Sirenix.OdinInspector.Title("Spear settings")]
    public LayerMask attackMask;

    [SerializeField]
    private float attackRange = 3;

    [SerializeField]
    private int damage = 5;

    [SerializeField]
    private float headShotMultiplier = 3;

    private Network_Host hostNetwork;


    [Sirenix.OdinInspector.Title("FMOD")]
    [SerializeField, FMODUnity.EventRef]
    private string eventRef_swing;

    protected override void Start()
    {
        base.Start();

        hostNetwork = ComponentManager<Network_Host>.Value;
    }

    protected override void OnToolUse()
    {
        playerAnimator.SetAnimation(PlayerAnimation.Trigger_ItemHitTrigger);
    }

    public void OnSpearStart()
    {
        FMODUnity.RuntimeManager.PlayOneShotAttached(eventRef_swing, this.gameObject);
    }

    public void OnSpearHit()
    {
        if (playerNetwork.IsLocalPlayer && Helper.HitAtCursor(out RaycastHit _hit, attackRange, attackMask))
        {
            Network_Entity entity = _hit.collider.transform.GetComponentInParent<Network_Entity>();
            if (entity != null)
            {
                float _damage = damage;

                // A collider tagged Entity_Head multiplies the damage; for example, 5 becomes 15
                // with the default multiplier of 3.
                if (_hit.transform.tag == "Entity_Head")
                    _damage *= headShotMultiplier;

                // The hit goes through hostNetwork on host and client alike, with
                // EntityType.Player as the source type.
                hostNetwork.DamageEntity(entity, _damage, _hit.point, _hit.normal, EntityType.Player);

                playerNetwork.Inventory.RemoveDurabillityFromHotSlot(1);

                Shark shark = entity.GetComponent<Shark>();

                if (shark != null)
                {


                    if (shark.state == SharkState.Dead || shark.state == SharkState.DeadSink)
                    {



                        if (shark.yield.Count > 0)
                        {
                            Message_NetworkBehaviour_SteamID msg = new Message_NetworkBehaviour_SteamID(Messages.Shark_Yield, shark, playerNetwork.steamID);

                            if (Dravelin_Network.IsHost)
                            {
                                // On the host, the yield is collected directly, and other players
                                // are told only if the collection succeeds.
                                if (shark.CollectYield(playerNetwork))
                                    playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
                            }
                            else
                            {


                                // A client only sends the request, with its own Steam ID in the
                                // message.
                                playerNetwork.SendP2P(msg);
                            }

                        }


                    }



                }
            }
        }
    }
}
