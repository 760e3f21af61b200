/*
 * Pushes the raft in the player's facing direction and plays a splash and a sound, kept in step
 * over the network. OnToolUse only triggers the swing animation. OnPaddle checks the player's
 * stance, then the host relays a Message_Paddle and applies the stroke, while a client sends the
 * message to the host. PaddlePaddle applies force only on the host, but the effects play wherever
 * it runs.
 */
using FMODUnity;
using UnityEngine;

public class Paddle : UsableTool
{
    [SerializeField]
    private Transform particleTransform;

    [SerializeField]
    private float paddleForce = 5;

    [SerializeField, FMODUnity.EventRef]
    private string eventRef_Paddle;


    private Raft raft;


    protected override void Start()
    {
        base.Start();

        raft = ComponentManager<Raft>.Value;
    }

    protected override void OnToolUse()
    {
        playerAnimator.SetAnimation(PlayerAnimation.Trigger_ItemHitTrigger);
    }

    public void OnPaddle()
    {
        if (!playerNetwork.IsLocalPlayer) return;

        if (!playerNetwork.Controller.HasRaftAsParent) return;

        if ((playerNetwork.transform.position.y > 2.5f)) return;

        if (playerNetwork.playerPivot.localEulerAngles.x > 100) return;

        Vector3 paddleDirection = playerNetwork.transform.forward;

        Message_Paddle msg = new Message_Paddle(Messages.Paddle, playerNetwork, particleTransform.position, paddleDirection, paddleForce);

        if (Dravelin_Network.IsHost)
        {
            playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);

            PaddlePaddle(particleTransform.position, paddleDirection, paddleForce);
        }
        else
        {
            playerNetwork.SendP2P(msg);
        }
    }

    public void PaddlePaddle(Vector3 position, Vector3 direction, float force)
    {
        // Setting y to 0 places the splash and the sound at height 0 rather than at the paddle.
        position.y = 0;

        if (Dravelin_Network.IsHost)
        {
            // Only the host moves the raft; clients only show the effects.
            raft.AddForce(direction, force, ForceMode.Impulse);
        }

        GameObject clone = ParticleManager.PlaySystem("WaterSplash_Paddle", position, true);
        // Parenting the splash to the raft makes it travel with the raft.
        if (clone != null)
            clone.transform.SetParent(raft.transform);


        FMODUnity.RuntimeManager.PlayOneShot(eventRef_Paddle, position);


        // Only the paddler loses durability.
        if (playerNetwork.IsLocalPlayer)
        {
            playerNetwork.Inventory.RemoveDurabillityFromHotSlot(1);
        }

    }
}

[System.Serializable]
public class Message_Paddle : Message_NetworkBehaviour
{
    /// <summary>
    /// Position and direction are stored as six float fields. The properties rebuild them, so each
    /// getter returns a new Vector3 made from these floats.
    /// </summary>
    private float xPos, yPos, zPos;
    private float xDir, yDir, zDir;

    public float paddleForce;

    public Message_Paddle(Messages type, MonoBehaviour_Network behaviour, Vector3 position, Vector3 direction, float paddleForce) : base(type, behaviour)
    {
        this.Position = position;
        this.Direction = direction;
        this.paddleForce = paddleForce;
    }

    public Vector3 Position { get { return new Vector3(xPos, yPos, zPos); } set { xPos = value.x; yPos = value.y; zPos = value.z; } }
    public Vector3 Direction { get { return new Vector3(xDir, yDir, zDir); } set { xDir = value.x; yDir = value.y; zDir = value.z; } }
}
