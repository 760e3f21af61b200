/*
 * Charges a shot while the left mouse button is held and fires a pooled stone arrow on release,
 * kept in step across the network. Update reads input and drives the charge meter, then builds one
 * physics-initialize message. The host fires that message locally and relays it, while a client
 * sends it to the host. Shoot spawns the arrow from the message's values on each machine where it
 * runs, and only the local player's copy spends the arrow and tool durability.
 */
using UnityEngine;

public class Bow : UsableTool
{
    [Sirenix.OdinInspector.Title("Bow settings")]
    [SerializeField]
    private Arrow arrowPrefab;

    [SerializeField]
    private ChargeMeter chargeMeter;

    [SerializeField]
    private Transform shootPoint;

    private Network_Host hostNetwork;
    private CanvasHelper canvas;

    private PoolManager poolManager;

    protected override void Start()
    {
        base.Start();

        hostNetwork = ComponentManager<Network_Host>.Value;
        canvas = ComponentManager<CanvasHelper>.Value;

        poolManager = ComponentManager<PoolManager>.Value;
    }

    void Update()
    {
        if (!playerNetwork.IsLocalPlayer || CanvasHelper.ActiveMenu != MenuType.None)
        {
            // A remote player's bow, or any open menu, drops whatever charge has built up.
            if (chargeMeter.ChargeNormal != 0)
                Reset();

            return;
        }

        // With no stone arrows left, the charge is cleared and nothing fires.
        if (playerNetwork.Inventory.GetItemCount("Arrow_Stone") == 0)
        {
            Reset();
            return;
        }



        if (MyInput.GetButton("LMB"))
        {
            PlayerItemManager.IsBusy = true;
            chargeMeter.Charge();

            canvas.SetLoadCircle((float)chargeMeter.ChargeNormal);
        }
        else if (MyInput.GetButtonUp("LMB"))
        {
            PlayerItemManager.IsBusy = false;


            Vector3 position = shootPoint.position;
            // The vector's length carries the force. For example, shootForce 40 at half charge
            // gives a forward vector of length 20.
            Vector3 direction = playerNetwork.Camera.transform.forward * (arrowPrefab.shootForce * (float)chargeMeter.ChargeNormal);

            // Clients send zero indices, and the host's Shoot assigns the real ones.
            uint objectIndex = (Dravelin_Network.IsHost ? SaveAndLoad.GetUniqueObjectIndex() : 0);
            uint behaviourIndex = (Dravelin_Network.IsHost ? NetworkUpdateManager.GetUniqueBehaviourIndex() : 0);

            Message_NetworkBehaviour_Physics_Initialize msg = new Message_NetworkBehaviour_Physics_Initialize(Messages.Bow_Shoot, playerNetwork, position, direction, playerNetwork.Controller.HasRaftAsParent, objectIndex, behaviourIndex);




            if (Dravelin_Network.IsHost)
            {

                Shoot(msg);
                playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
            }
            else
            {
                playerNetwork.SendP2P(msg);
            }




        }
        else if (chargeMeter.ChargeNormal != 0)
        {
            // The frame after a release lands here, because the meter is not reset on release.
            // This branch then clears the charge and the load circle.
            PlayerItemManager.IsBusy = false;
            Reset();
        }

    }

    protected override void OnToolDeSelect()
    {
        base.OnToolDeSelect();

        if (canvas != null)
            canvas.SetLoadCircle(false);
    }

    public bool Shoot(Message_NetworkBehaviour_Physics_Initialize msg)
    {
        if (Dravelin_Network.IsHost)
        {
            // On the host, the message's indices are replaced with fresh ones before spawning,
            // including the ones the host itself produced in Update.
            msg.physicsObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
            msg.physicsBehaviourIndex = NetworkUpdateManager.GetUniqueBehaviourIndex();
        }

        // The stored force vector is passed as the direction, so Shoot uses it both to aim and to
        // launch the arrow.
        return Shoot(msg.position.Value, msg.force.Value, msg.parentedToRaft, msg.physicsObjectIndex, msg.physicsBehaviourIndex);
    }

    public bool Shoot(Vector3 position, Vector3 direction, bool parentedToRaft, uint objectIndex, uint behaviourIndex)
    {
        GameObject _clone = poolManager.GetObject("Arrow_Stone", false);
        if (_clone == null)
            return false;

        Arrow arrow = _clone.GetComponent<Arrow>();
        if (arrow == null)
            return false;

        arrow.transform.position = position;
        arrow.transform.rotation = Quaternion.LookRotation(direction);
        arrow.ObjectIndex = arrow.pickupItem.ObjectIndex = objectIndex;
        arrow.BehaviourIndex = behaviourIndex;

        // Parenting to the raft's buoyancy pivot parent makes the arrow move with the raft.
        if (parentedToRaft)
            arrow.transform.SetParent(SingletonGeneric<GameManager>.Singleton.buoyancyPivot.parent);

        // The arrow is activated only after its position, rotation and indices are set.
        arrow.gameObject.SetActive(true);

        arrow.Shoot(direction, playerNetwork);

        // Other machines run Shoot too, so only the owner's inventory pays for the shot.
        if (playerNetwork.IsLocalPlayer)
        {
            playerNetwork.Inventory.RemoveDurabillityFromHotSlot(1);
            playerNetwork.Inventory.RemoveItem("Arrow_Stone", 1);
        }

        PickupObjectManager.StartTrackingPickup(arrow.pickupItem);

        return true;
    }

    private void Reset()
    {
        if (chargeMeter.ChargeNormal != 0)
        {
            chargeMeter.Reset();
            canvas.SetLoadCircle(false);
        }
    }




}
