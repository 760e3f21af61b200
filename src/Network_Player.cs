/*
 * Sets up a spawned player object and routes its network traffic. OnPlayerCreated is the entry
 * point. It stores the network, Steam ID and character settings, and decides local versus remote
 * by comparing the ID with the network's local Steam ID. It then caches child components,
 * instantiates the chosen character model, moves the hand, hat and camera anchors onto that model,
 * and strips remote-only or local-only parts. The host numbers this object and its child
 * MonoBehaviour_Network scripts through SetIndexLocalPlayer, and clients mirror that numbering
 * with SetIndexRemotePlayer. Serialize_Create and Serialize_Update build outgoing messages, while
 * Deserialize dispatches incoming ones by type to the cached components.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using Steamworks;
using UnityEngine.Rendering;

/// <summary>
/// Only the instance whose steamID matches the network's local ID runs ticks, reads input and
/// drives the aim sprite; every other instance is a replica driven by Deserialize.
/// </summary>
public class Network_Player : MonoBehaviour_NetworkTick
{

    #region Local Reference Variables

    /// <summary>True when created locally and we are in charge of this entity.</summary>
    private bool isLocalPlayer;

    /// <summary>Universal access to network.</summary>
    private Dravelin_Network network;

    #endregion

    #region Public Accessor Variables

    /// <summary>Tells us whether we are in charge of this entity or not.</summary>
    public bool IsLocalPlayer { get { return isLocalPlayer; } }

    /// <summary>Whether the name tag above the player is kept.</summary>
    public bool showPlayerName = false;

    /// <summary>Steam ID of this network player (not the same as network ID).</summary>
    [HideInInspector]
    public CSteamID steamID;

    /// <summary>Network object reference so we don't need to call singleton. Set on player created.</summary>
    public Dravelin_Network Network { get { return network; } set { network = value; } }

    #endregion

    #region Public Player Local Variables

    /// <summary>Player's name, above their head.</summary>
    [HeaderAttribute("Components")]
    public TextMesh playerNameTextMesh;

    /// <summary>The nametag's billboard component.</summary>
    [SerializeField]
    private BillboardObject nameBillboard;

    /// <summary>Pivot whose pitch is sent as the player's up/down rotation.</summary>
    public Transform playerPivot;

    /// <summary>Left hand item parent, child of <see cref="CharacterModelModifications.leftHandItemHolder"/>; assigned in OnPlayerCreated based on created clone of character model.</summary>
    public Transform leftHandParent;

    /// <summary>Right hand item parent, child of <see cref="CharacterModelModifications.rightHandItemHolder"/>; assigned in OnPlayerCreated based on created clone of character model.</summary>
    [SerializeField]
    private Transform rightHandParent;

    /// <summary>Hat parent, child of <see cref="CharacterModelModifications.headBone"/>; assigned in OnPlayerCreated based on created clone of character model.</summary>
    [SerializeField]
    private Transform hatParent;

    /// <summary>Flight camera component found on the player's camera. Assigned in InitializeComponents.</summary>
    [ReadOnly]
    public FlightCamera flightCamera;

    /// <summary>Which model to use and what colors it'll have.</summary>
    [HideInInspector]
    public RGD_Settings_Character characterSettings;

    /// <summary>UI's singleton access variable. Assigned in Start.</summary>
    [HideInInspector]
    public CanvasHelper canvas;

    public Animator cameraBobAnimator;

    /// <summary>Local behaviours that should be destroyed when this object is created as a remote-client.</summary>
    [TitleAttribute("Local behaviours to be removed on remote-clients")]
    public Behaviour[] localBehaviours;

    /// <summary>Possible character model prefabs.</summary>
    [TitleAttribute("Character model prefabs")]
    public CharacterModelModifications[] modelPrefabs;

    /// <summary>Variable persists data needed to access a model at runtime. (e.g. <see cref="CharacterModelModifications.cameraHolder"/> or <see cref="CharacterModelModifications.headBone"/>). Assigned in OnPlayerCreated.</summary>
    [ReadOnly]
    public CharacterModelModifications currentModel;

    public CameraShakerAsset shakerAsset;

    #endregion

    #region Local Player Getters

    /// <summary>Player's Unity camera. Set to null if <see cref="isLocalPlayer"/> is false.</summary>
    public new Camera Camera { get; private set; }
    /// <summary>Transform of the camera.</summary>
    public Transform CameraTransform { get; private set; }
    /// <summary>Handles movement-kind, handles networking movement. Assigned on every client.</summary>
    public PersonController Controller { get; private set; }
    /// <summary>Visually represents the <see cref="Controller"/> and other factors. Assigned on every client.</summary>
    public PlayerAnimator Animator { get; private set; }
    /// <summary>Player item manager. Assigned on every client.</summary>
    public PlayerItemManager PlayerItemManager { get; private set; }
    /// <summary>Block creator. Assigned on every client.</summary>
    public BlockCreator BlockCreator { get; private set; }
    /// <summary>Player network manager. Assigned on every client.</summary>
    public PlayerNetworkManager PlayerNetworkManager { get; private set; }
    /// <see cref="PlayerScript"/>
    public Player PlayerScript { get; private set; }
    /// <see cref="BedComponent"/>
    public BedComponent BedComponent { get; private set; }
    /// <see cref="PlayerStats"/>
    public PlayerStats Stats { get; private set; }
    /// <summary>Plant Manager assigned on every client.</summary>
    public PlantManager PlantManager { get; private set; }
    /// <summary>Cooking Stand Manager assigned on every client.</summary>
    public CookingStandManager CookingStandManager { get; private set; }
    /// <summary>Storage Manager</summary>
    public StorageManager StorageManager { get; private set; }
    /// <summary>Ressurect component</summary>
    public RessurectComponent RessurectComponent { get; private set; }
    /// <summary>Blueprint component</summary>
    public BlueprintComponent BlueprintComponent { get; private set; }
    /// <summary>Player inventory.</summary>
    public PlayerInventory Inventory { get; set; }
    /// <summary>The attached pickup script.</summary>
    public Pickup PickupScript { get; private set; }
    /// <summary>Axe item</summary>
    public Axe AxeScript { get; private set; }
    /// <summary>Paddle item</summary>
    public Paddle PaddleScript { get; private set; }
    /// <summary>Shark bait thrower</summary>
    public SharkBaitThrower SharkBaitThrower { get; private set; }
    /// <summary>Paint brush</summary>
    public PaintBrush PaintBrush { get; private set; }
    /// <summary>Equipment manager</summary>
    public PlayerEquipment PlayerEquipment { get; private set; }
    /// <summary>Beach ball thrower</summary>
    public BeachBallThrower BeachBallThrower { get; private set; }
    /// <summary>
    /// Bow found among the children in InitializeComponents; Deserialize hands Bow_Shoot messages
    /// to it.
    /// </summary>
    public Bow Bow { get; private set; }

    #endregion

    #region  Execution Loop

    /// <summary>
    /// Caches components once per player; passing true to GetComponentInChildren also searches
    /// inactive children. It must run after isLocalPlayer is set, because only the local instance
    /// registers itself, its Player and its PlayerEquipment in the ComponentManager globals. Camera
    /// is dereferenced straight away, so the prefab needs a Camera child.
    /// </summary>
    private void InitializeComponents()
    {
        Camera = GetComponentInChildren<Camera>(true);
        CameraTransform = Camera.transform;
        // Controller, PlayerScript, Stats and PickupScript are looked up on this object only, not
        // on its children.
        Controller = GetComponent<PersonController>();
        Animator = GetComponentInChildren<PlayerAnimator>(true);
        PlayerItemManager = GetComponentInChildren<PlayerItemManager>(true);
        BlockCreator = GetComponentInChildren<BlockCreator>(true);
        PlayerNetworkManager = GetComponentInChildren<PlayerNetworkManager>(true);
        BedComponent = GetComponentInChildren<BedComponent>(true);
        CookingStandManager = GetComponentInChildren<CookingStandManager>(true);
        StorageManager = GetComponentInChildren<StorageManager>(true);
        PlantManager = GetComponentInChildren<PlantManager>(true);
        RessurectComponent = GetComponentInChildren<RessurectComponent>(true);
        BlueprintComponent = GetComponentInChildren<BlueprintComponent>(true);

        AxeScript = GetComponentInChildren<Axe>(true);
        PaddleScript = GetComponentInChildren<Paddle>(true);
        SharkBaitThrower = GetComponentInChildren<SharkBaitThrower>(true);
        PaintBrush = GetComponentInChildren<PaintBrush>(true);
        PlayerEquipment = GetComponentInChildren<PlayerEquipment>(true);
        BeachBallThrower = GetComponentInChildren<BeachBallThrower>(true);
        Bow = GetComponentInChildren<Bow>(true);

        PlayerScript = GetComponent<Player>();
        Stats = GetComponent<PlayerStats>();
        PickupScript = GetComponent<Pickup>();

        // Taken from the camera found above, so it is resolved even on remote instances before
        // Camera is later cleared.
        flightCamera = Camera.GetComponent<FlightCamera>();

        if (IsLocalPlayer)
        {
            ComponentManager<Player>.Value = GetComponent<Player>();
            ComponentManager<Network_Player>.Value = this;
            ComponentManager<PlayerEquipment>.Value = GetComponentInChildren<PlayerEquipment>();
        }
    }

    /// <summary>Called from external scripts to notify all players that this prefab has been created, we need to complete our properties now.</summary>
    /// <param name="network">Network reference.</param>
    /// <param name="steamID">Player steam ID.</param>
    public void OnPlayerCreated( Dravelin_Network network, CSteamID steamID, RGD_Settings_Character characterSettings)
    {
        // Order matters here: isLocalPlayer has to be known before InitializeComponents, which
        // reads it to decide whether to register globals.
        this.characterSettings = characterSettings;
        this.network = network;
        this.steamID = steamID;
        isLocalPlayer = steamID == network.LocalSteamID;
        InitializeComponents();

        // One chained assignment sets both the name tag text and the GameObject's name to the
        // character's name.
        playerNameTextMesh.text = name = characterSettings.Name;
        transform.SetParent(GameManager.Singleton.lockedPivot);

        // Model
        int modelIndex = characterSettings.ModelIndex;
        // An out-of-range model index falls back to the first prefab. For example, with 3 prefabs
        // an index of 3 or -1 gives 0. modelPrefabs must therefore hold at least one entry.
        if (characterSettings.ModelIndex < 0 || characterSettings.ModelIndex >= modelPrefabs.Length)
            modelIndex = 0;
        // The model is spawned under the PlayerAnimator's transform, and its local position and
        // rotation are zeroed so it sits at the animator's origin.
        currentModel = Instantiate(modelPrefabs[modelIndex], Animator.transform);
        currentModel.transform.localPosition = currentModel.transform.localEulerAngles = Vector3.zero;

        // Each anchor is moved onto a bone of the new model and zeroed so that held items follow
        // the animation. The left hand starts hidden, while the right hand and hat start shown.
        leftHandParent.SetParent(currentModel.leftHandItemHolder);
        leftHandParent.localPosition = leftHandParent.localEulerAngles = Vector3.zero;
        leftHandParent.gameObject.SetActive(false);


        rightHandParent.SetParent(currentModel.rightHandItemHolder);
        rightHandParent.localPosition = rightHandParent.localEulerAngles = Vector3.zero;
        rightHandParent.gameObject.SetActive(true);

        hatParent.SetParent(currentModel.headBone);
        hatParent.localPosition = hatParent.localEulerAngles = Vector3.zero;
        hatParent.gameObject.SetActive(true);

        // Entity colliders are destroyed only on the local player's own instance; remote instances
        // keep them.
        for (int i = 0; i < currentModel.entityColliders.Length; i++)
        {
            if (IsLocalPlayer)
                Destroy(currentModel.entityColliders[i].gameObject);
        }

        // The camera follows the model's cameraHolder. On remote instances it is still parented
        // here, even though Camera is cleared below.
        CameraTransform.SetParent(currentModel.cameraHolder);
        CameraTransform.localEulerAngles = CameraTransform.localPosition = Vector3.zero;
        // Rebind makes the animator bind again to the hierarchy that now includes the new model.
        Animator.anim.Rebind(); // This fixes the animator so it doesn't stay in T position while camera is animating T-pose to run.

        // Remote branch: strip local-only behaviours and wait for network data.
        if (!IsLocalPlayer)
        {
            for (int i = 0; i < localBehaviours.Length; i++)
            {
                // Destroys the listed components themselves, not their GameObjects.
                Destroy(localBehaviours[i]);
            }

            // Camera is cleared so the remote player is never treated as having a view. Removing
            // the tag stops tag-based lookups from finding this camera.
            Camera = null;
            CameraTransform.tag = "Untagged";
            // The remote controller is enabled at once and is then fed through
            // SetNetworkProperties in Deserialize. The local controller is instead enabled after a
            // delay.
            Controller.enabled = true;

            // Points this player's name tag at the local camera after 0.5 s. If no local player
            // exists by then, only a warning is logged.
            StartCoroutine(SetBillboardTarget(0.5f));
        }
        else
        {
            // Local movement stays off for 1.5 s and is then enabled only if the player is still
            // alive.
            StartCoroutine(ActivateController(1.5f));

            gameObject.layer = LayerMask.NameToLayer("LocalPlayer");

            // The global camera shaker instance is pointed at the shaker under this player,
            // including one on an inactive child.
            EZCameraShake.CameraShaker.Instance = GetComponentInChildren<EZCameraShake.CameraShaker>(true);
            // The local player never sees its own name tag, so its parent object is removed
            // regardless of showPlayerName.
            Destroy(playerNameTextMesh.transform.parent.gameObject);

            // Mesh renderers under the right hand, left hand and hat have shadow casting switched
            // off for the local player only.
            List<MeshRenderer> meshes = new List<MeshRenderer>();
            meshes.AddRange(rightHandParent.GetComponentsInChildren<MeshRenderer>(true));
            meshes.AddRange(leftHandParent.GetComponentsInChildren<MeshRenderer>(true));
            meshes.AddRange(hatParent.GetComponentsInChildren<MeshRenderer>(true));
            for (int i = 0; i < meshes.Count; i++)
            {
                meshes[i].shadowCastingMode = ShadowCastingMode.Off;
            }

            // If the scene has a ColliderPrefabEnabler, it is reparented to the local player and
            // centred on it so that it moves with the player.
            ColliderPrefabEnabler colliderPrefabEnabler = FindObjectOfType<ColliderPrefabEnabler>();
            if (colliderPrefabEnabler != null)
            {
                colliderPrefabEnabler.transform.SetParent(transform);
                colliderPrefabEnabler.transform.localPosition = Vector3.zero;
            }
        }

        // With showPlayerName off, name tags are also removed from remote players; for the local
        // player this repeats the destroy above.
        if (!showPlayerName && playerNameTextMesh != null)
            Destroy(playerNameTextMesh.transform.parent.gameObject);

        // Only the host assigns indices here. It always does so for remote players, and for its
        // own player only in a new game.
        if (Dravelin_Network.IsHost)
        {
            if (GameManager.IsInNewGame || !IsLocalPlayer)
            {
                SetIndexLocalPlayer();
            }
        }
    }

    /// <summary>Set local index. All the physics will be executed by host from local indices.</summary>
    public void SetIndexLocalPlayer()
    {
        // This behaviour gets the first index.
        List<MonoBehaviour_Network> scripts = GetComponentsInChildren<MonoBehaviour_Network>(true).ToList(); scripts.Remove(this);
        // This Network_Player is moved to the front so it is numbered before its children.
        // SetIndexRemotePlayer hands the children consecutive indices after this one, in
        // GetComponentsInChildren order.
        scripts.Insert(0, this);

        foreach (MonoBehaviour_Network netScript in scripts)
        {
            // Renames the transform to the script's type plus the character name, for example
            // "Axe, PlayerName". Scripts on the same GameObject overwrite each other's name, so
            // the last one wins.
            netScript.transform.name = netScript.GetType() + ", " + characterSettings.Name;
            // Each behaviour gets its index before it is registered with the update manager.
            NetworkUpdateManager.SetIndexForBehaviour(netScript);
            NetworkUpdateManager.AddBehaviour(netScript);
        }

        // Stats reuses the object index this player was given rather than getting one of its own.
        Stats.ObjectIndex = ObjectIndex;
    }

    /// <summary>Called by client as a response to <see cref="SetIndexLocalPlayer"/>. Will set them in client's tracking list. Assigns indices in sequential order.</summary>
    public void SetIndexRemotePlayer(uint objectIndex, uint behaviourIndex)
    {
        // The host supplies this object's indices, and the object is registered before its
        // children.
        this.ObjectIndex = objectIndex;
        this.BehaviourIndex = behaviourIndex;

        NetworkUpdateManager.AddBehaviour(this);
        MonoBehaviour_Network[] scripts = GetComponentsInChildren<MonoBehaviour_Network>(true);

        // Children count up from the host's values. For example, objectIndex 40 and behaviourIndex
        // 7 give the first child 41/8, the next 42/9, and so on.
        uint index = objectIndex + 1;
        uint behaviourIndex_n = behaviourIndex + 1;
        foreach (MonoBehaviour_Network netScript in scripts)
        {
            netScript.transform.name = netScript.GetType() + ", " + characterSettings.Name;

            if (netScript == this) // We assume it's already added.
                continue;

            netScript.ObjectIndex = index++;
            netScript.BehaviourIndex = behaviourIndex_n++;
            NetworkUpdateManager.AddBehaviour(netScript);
        }

        // Stats reuses this player's object index, just as on the host.
        Stats.ObjectIndex = ObjectIndex;
    }

    /// <summary>
    /// Every message sent through here goes to the network's host ID, whichever peer calls it.
    /// </summary>
    public void SendP2P(Message message, EP2PSend sendType = EP2PSend.k_EP2PSendReliable, NetworkChannel channel = NetworkChannel.Channel_Game)
    {
        Network.SendP2P(Network.HostID, message, sendType, channel);
    }

    /// <summary>
    /// Does something only when no block is under the player. In that case it moves the player onto
    /// a walkable placed block and always calls MakeUnStuck afterwards.
    /// </summary>
    public void SetToValidSpawnPoint()
    {
        // Draws a debug line for 10 s from one unit below the player, spanning the box tested
        // next.
        Debug.DrawRay(transform.position + Vector3.down, Vector3.up, Color.red, 10);

        // The half extents of Vector3.one / 2 make a 1×1×1 box centred one unit below the player,
        // tested only against the block layer mask.
        if (!Physics.CheckBox(transform.position + Vector3.down, Vector3.one / 2, Quaternion.identity, (int)(LayerMasks.MASK_Block)))
        {
            List<Block> blocks = BlockCreator.GetPlacedBlocks();

            for (int i = 0; i < blocks.Count; i++)
            {
                if (blocks[i].IsWalkable())
                {
                    // Uses the first walkable block in the placed-blocks list, not the nearest
                    // one, and places the player 2 units along that block's up axis.
                    transform.position = blocks[i].transform.position + blocks[i].transform.up * 2;
                    break;
                }
            }

            // Runs even if no walkable block was found, in which case the position is unchanged.
            PlayerScript.MakeUnStuck();
        }
    }

    #region Helper methods

    /// <summary>
    /// Handles world origin shifts. A player parented to the raft moves with it, so only unparented
    /// players are shifted back by the same amount. Remote players also have their network position
    /// reset to the shifted value.
    /// </summary>
    private void OnWorldShift(Vector3 shift)
    {
        if (!Controller.HasRaftAsParent)
        {
            transform.position -= shift;

            if (!isLocalPlayer)
            {
                Controller.SetNetworkPosition(transform.position);
            }
        }
    }

    /// <summary>Stops <see cref="PersonController.Update"/> updating before we want the local player to be able to move.</summary>
    private IEnumerator ActivateController(float timeDelay)
    {
        // Coroutine started from OnPlayerCreated for the local player only.
        yield return new WaitForSeconds(timeDelay);

        // If the player died during the delay, the controller stays disabled.
        if (!PlayerScript.IsDead)
            Controller.enabled = true;
    }

    /// <summary>Assigns billboard target from network.</summary>

    private IEnumerator SetBillboardTarget(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);

        // Looks up the local player only when the delay ends, because it may not exist when this
        // remote player is created.
        Network_Player player = network.GetLocalPlayer();

        if (player == null)
            Debug.LogWarning("Could not set billboard target because local player was not found", gameObject);
        else
        {
            nameBillboard.SetTarget(Network.GetLocalPlayer().CameraTransform);
        }
    }

    /// <summary>Checks if there is mineable item at the players cursor, works only for the local player.</summary>
    /// <returns>Null if no mineable item found, or the mineable item found.</returns>
    public PickupItem GetMineableItemAtCursor()
    {
        // Casts at the cursor up to the player's use distance. Only hits on objects tagged
        // PickupHook count, and the result is that object's PickupItem component.
        RaycastHit hit;
        if (Helper.HitAtCursor(out hit, Player.UseDistance))
        {
            if (hit.transform.tag == "PickupHook")
                return hit.transform.GetComponent<PickupItem>();
        }

        return null;
    }

    #endregion

    #endregion

    #region MonoBehaviour Functions

    private void Start()
    {
        // Subscribed here and removed again in OnDestroy, so a destroyed player no longer receives
        // shift events.
        WorldManager.OnWorldOriginShiftEvent += OnWorldShift;

        // Fetched in Start, so Update relies on CanvasHelper being registered by then.
        canvas = ComponentManager<CanvasHelper>.Value;
    }

    private void Update()
    {
        // Ticks, aim feedback and cheat keys exist only on the local instance.
        if (IsLocalPlayer)
        {
            UpdateNetworkTick();

            // The aim sprite is refreshed only when SubmersionState is not None; otherwise the
            // previous sprite stays.
            if (Controller.SubmersionState != UltimateWater.SubmersionState.None)
            {
                PickupItem mineable = GetMineableItemAtCursor();

                if (mineable != null)
                {
                    canvas.SetAimSprite(AimSprite.Mineable);
                }
                else
                {
                    canvas.SetAimSprite(AimSprite.Default);
                }
            }

            // Cheat keys: F10 toggles the flight camera and F11 toggles the UI; F11 is checked
            // only when F10 was not pressed in the same frame. Ctrl+L learns every recipe at once.
            if (GameManager.UseCheats)
            {
                if (Input.GetKeyDown(KeyCode.F10)) // Freecam
                {
                    flightCamera.Toggle(false);
                }
                else if (Input.GetKeyDown(KeyCode.F11)) // Toggle UI
                {
                    GameManager.Singleton.InvertUIState();
                }

                if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.L)) // Learn all recipes
                {
                    ComponentManager<Inventory_ResearchTable>.Value.LearnAllRecipesInstantly();
                }
            }
        }
    }

    /// <summary>
    /// Unregisters this player and every child network behaviour from the update manager.
    /// </summary>
    private void OnDestroy()
    {
        // Matches the subscription made in Start.
        WorldManager.OnWorldOriginShiftEvent -= OnWorldShift;
        NetworkUpdateManager.RemoveBehaviour(this);

        MonoBehaviour_Network[] scripts = GetComponentsInChildren<MonoBehaviour_Network>(true);
        foreach (MonoBehaviour_Network netScript in scripts)
        {
            NetworkUpdateManager.RemoveBehaviour(netScript);
        }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// Creation sends two messages in this order. The first carries the player's Steam ID, settings
    /// and death state; the second carries its equipment. The receiving side handles
    /// Equipment_Create in Deserialize.
    /// </summary>
    public override void Serialize_Create()
    {
        AddMessage(new Message_Player_Create(Messages.CreatePlayer, this, steamID, characterSettings, PlayerScript.IsDead));
        AddMessage(new Message_Equipment_Create(Messages.Equipment_Create, this, PlayerEquipment));
    }

    /// <summary>
    /// Each update snapshot is built by the Message_Player_Update constructor, which also consumes
    /// pending animator triggers and the landing flag.
    /// </summary>
    public override void Serialize_Update()
    {
        AddMessage(new Message_Player_Update(Messages.Update, this, this));
    }

    /// <summary>
    /// Dispatches an incoming message on its type to the matching cached component and returns a
    /// bool chosen per case. Unlisted types return false.
    /// </summary>
    public override bool Deserialize(Message_NetworkBehaviour msg, CSteamID remoteID)
    {
        switch (msg.type)
        {
            // While the player is being carried, position and animation updates are ignored. On
            // the host, the update is then relayed to every peer except the sender. This case
            // always returns false.
            case Messages.Update:
                Message_Player_Update updateMsg = msg as Message_Player_Update;
                if (!RessurectComponent.BeingCarried)
                {
                    Controller.SetNetworkProperties(updateMsg);
                    Animator.SetNetworkProperties(updateMsg);
                }

                if (Dravelin_Network.IsHost)
                {
                    network.RPCExclude(updateMsg, Target.Other, remoteID);
                }
                return false;
            case Messages.Respawn_Complete:
                PlayerScript.OnRespawnComplete();
                return true;
            case Messages.Respawn_Start:
                // A player being carried is first dropped through the carrier's component, then
                // respawned at the bed closest to this player.
                if (RessurectComponent.BeingCarried)
                {
                    RessurectComponent.CarriedByPlayer.RessurectComponent.StopCarryingPlayer(false);
                }
                PlayerScript.StartRespawn(BedManager.FindClosestBedToPlayer(this), true);
                return true;
            case Messages.Bed_Enter:
                Message_Bed_Enter enterBedMsg = msg as Message_Bed_Enter;
                // The bed is looked up by index, and the result is whatever Sleep reports.
                return BedComponent.Sleep(BedManager.GetBedFromIndex(enterBedMsg.bedObjectIndex));
            case Messages.Bed_Exit:
                return BedComponent.StopSleep();
            case Messages.PlayerKilled:
                PlayerScript.Kill();
                return true;
            case Messages.RessurectComponent_StartCarry:
                Message_NetworkBehaviour_SteamID steamIDMsg = msg as Message_NetworkBehaviour_SteamID;
                Network_Player playerToCarry = network.GetPlayerFromID(steamIDMsg.SteamID);
                // An unknown Steam ID in the message gives false.
                if (playerToCarry != null)
                {
                    // Only the host checks whether the player can be carried.
                    if (!Dravelin_Network.IsHost || (Dravelin_Network.IsHost && RessurectComponent.CanCarryPlayer(playerToCarry)))
                        return RessurectComponent.StartCarryingPlayer(playerToCarry);
                }
                return false;
            case Messages.RessurectComponent_StopCarry:
                RessurectComponent.StopCarryingPlayer();
                return true;
            case Messages.RessurectComponent_PlaceInBed:
                Message_Bed_Enter placeInBedMsg = msg as Message_Bed_Enter;
                return RessurectComponent.PlaceInBed(BedManager.GetBedFromIndex(placeInBedMsg.bedObjectIndex));
            case Messages.PaintBlock:
                Message_PaintBlock msgPaint = msg as Message_PaintBlock;
                // Linear search of the placed blocks for a matching object index.
                Block blockToPaint = BlockCreator.GetPlacedBlocks().Find(b => { return b.ObjectIndex == msgPaint.blockObjectIndex; });
                // The last argument is false on the host and true on clients.
                if (blockToPaint != null)
                    return PaintBrush.PaintBlock(blockToPaint, ColorPicker.GetColorFromUniqueIndex(msgPaint.uniqueColorIndex), Dravelin_Network.IsHost ? false : true);
                // When no block matches, control breaks out to the final return false.
                break;
            case Messages.Consume:
                Message_Consume consumeMsg = msg as Message_Consume;
                Item_Base item = ItemManager.GetItemByIndex(consumeMsg.edibleItemIndex);
                Stats.Consume(item);
                return true;
            case Messages.AxeHit:
                Message_AxeHit axeMsg = msg as Message_AxeHit;
                // True when the message's Steam ID is this player's own. Only then is the effect
                // parented to this player's parent and the harvest given this player's inventory.
                bool isLocalPlayer = steamID == axeMsg.SteamID;
                AxeScript.PlayEffect(isLocalPlayer ? this.transform.parent : null, axeMsg.HitPoint, axeMsg.HitNormal);
                // A negative tree index means no tree was hit, and the case returns true after the
                // effect. If the index matches no tracked item, or that item has no Tree, the case
                // returns false.
                if (axeMsg.treeObjectIndex >= 0)
                {
                    PickupItem_Networked trackedItem = PickupObjectManager.GetTrackedItemFromIndex((uint)axeMsg.treeObjectIndex);
                    if (trackedItem != null)
                    {
                        Tree tree = trackedItem.GetComponent<Tree>();
                        if (tree != null)
                        {
                            return tree.Harvest(isLocalPlayer ? this.Inventory : null);
                        }
                    }
                    return false;
                }
                return true;
            case Messages.Axe_RemoveBlock:
                Message_BlockCreator_RemoveBlock msgAxeRemove = msg as Message_BlockCreator_RemoveBlock;
                Block blockToRemove = BlockCreator.GetPlacedBlocks().Find(b => { return b.ObjectIndex == msgAxeRemove.blockObjectIndex; });
                if (blockToRemove != null)
                    return AxeScript.DestroyBlock(blockToRemove);
                return false;
            case Messages.Shark_Bait:
                Message_SharkBait sharkBaitMsg = msg as Message_SharkBait;
                if (Dravelin_Network.IsHost)
                {
                    // The host issues a fresh unique object index and writes it into the message;
                    // clients take the index from the message instead. Either way, the current
                    // bait is then added to the placed-blocks list.
                    SharkBaitThrower.currentSharkBait.ObjectIndex = SaveAndLoad.GetUniqueObjectIndex();
                    sharkBaitMsg.sharkBaitObjectIndex = SharkBaitThrower.currentSharkBait.ObjectIndex;
                }
                else
                {
                    SharkBaitThrower.currentSharkBait.ObjectIndex = sharkBaitMsg.sharkBaitObjectIndex;
                }
                BlockCreator.GetPlacedBlocks().Add(SharkBaitThrower.currentSharkBait);
                return true;
            case Messages.Paddle:
                Message_Paddle paddleMsg = msg as Message_Paddle;
                PaddleScript.PaddlePaddle(paddleMsg.Position, paddleMsg.Direction, paddleMsg.paddleForce);
                return true;
            case Messages.TextWriter_Write:
                Message_TextWriter_Write textWriterMsg = msg as Message_TextWriter_Write;
                // Text writers are found by their block's object index; an unknown index returns
                // false.
                TextWriterObject textWriter = ComponentManager<TextWriterManager>.Value.GetTextWriterObjectFromObjectIndex(textWriterMsg.blockObjectIndex);
                if (textWriter != null)
                {
                    textWriter.SetText(textWriterMsg.text);
                    return true;
                }
                return false;
            // Equipment
            case Messages.Equipment_Create:
                // After the create message is applied, control breaks to the final return false.
                PlayerEquipment.HandleCreateMessage(msg as Message_Equipment_Create);
                break;
            case Messages.Equipment_Equip:
                Message_Equipment equipMsg = msg as Message_Equipment;
                return PlayerEquipment.EquipItemNetwork(equipMsg.equipmentIndex);
            case Messages.Equipment_UnEquip:
                Message_Equipment unEquipMsg = msg as Message_Equipment;
                return PlayerEquipment.UnEquipItemNetwork(unEquipMsg.equipmentIndex);
            case Messages.Blueprint_Switch:
                Message_Blueprint blueprintMsg = msg as Message_Blueprint;
                BlueprintComponent.SetBlueprint(blueprintMsg);
                return true;
            case Messages.BeachBall_Initialize:
                Message_NetworkBehaviour_Physics_Initialize msgPhysicsInitialize = msg as Message_NetworkBehaviour_Physics_Initialize;
                return BeachBallThrower.Throw(msgPhysicsInitialize);
            case Messages.Bow_Shoot:
                return Bow.Shoot(msg as Message_NetworkBehaviour_Physics_Initialize);
            case Messages.Arrow_Hit:
                Message_Arrow_Hit msg_Arrow_Hit = msg as Message_Arrow_Hit;
                // This case returns true even when the arrow or its Arrow component is not found.
                PickupItem_Networked trackedArrow = PickupObjectManager.GetTrackedItemFromIndex(msg_Arrow_Hit.arrowObjectIndex);
                if (trackedArrow != null)
                {
                    Arrow arrow = trackedArrow.GetComponent<Arrow>();
                    if (arrow != null)
                    {
                        arrow.HandleHit(msg_Arrow_Hit);
                    }
                }
                return true;
        }

        return false;
    }

    #endregion

}

#region Messages

/// <summary>
/// Sent once when a player is created, alongside the equipment message.
/// </summary>
[System.Serializable]
public class Message_Player_Create : Message_NetworkBehaviour
{
    /// <summary>
    /// Holds the Steam ID as a raw ulong behind the SteamID property, which converts to and from
    /// CSteamID through m_SteamID.
    /// </summary>
    private ulong steamID;
    public RGD_Settings_Character characterSettings;

    public bool dead;

    public Message_Player_Create(Messages type, MonoBehaviour_Network behaviour, CSteamID steamID, RGD_Settings_Character characterSettings, bool dead) : base(type, behaviour)
    {
        this.SteamID = steamID;
        this.characterSettings = characterSettings;
        this.dead = dead;
    }

    public CSteamID SteamID
    {
        get { return new CSteamID(steamID); }
        set { steamID = value.m_SteamID; }
    }
}

/// <summary>
/// Per-tick snapshot of a player's movement and animator, built on the sending side and read by
/// Controller and Animator.SetNetworkProperties.
/// </summary>
[System.Serializable]
public class Message_Player_Update : Message_NetworkBehaviour
{
    public ControllerType controllerType;

    public float posX, posY, posZ;

    public float rotX, rotY;

    public bool raftAsParent;

    public float animVelocityX, animVelocityY, animVelocityZ, animVelocityW;

    public bool animHammerAxeHit, animHookThrow, animHookInHand, justLanded;

    public string[] anim_triggers;

    public Message_Player_Update(Messages type, MonoBehaviour_Network behaviour, Network_Player playerNetwork) : base(type, behaviour)
    {
        PersonController controller = playerNetwork.Controller;

        controllerType = controller.controllerType;
        raftAsParent = controller.HasRaftAsParent;
        // While on the raft, position is raft-local, and raftAsParent tells the receiver how to
        // read it. For example, standing 2 units forward on a moving raft always sends z = 2,
        // however far the raft has moved.
        if (raftAsParent)
        {
            posX = controller.transform.localPosition.x;
            posY = controller.transform.localPosition.y;
            posZ = controller.transform.localPosition.z;
        }
        else
        {
            posX = controller.transform.position.x;
            posY = controller.transform.position.y;
            posZ = controller.transform.position.z;
        }

        // Yaw comes from the controller's transform, while pitch comes from playerPivot's x angle.
        rotY = controller.transform.eulerAngles.y;

        rotX = playerNetwork.playerPivot.eulerAngles.x;

        // Reading the flag also resets it, so a landing is sent in one update only.
        justLanded = controller.justLanded;
        controller.justLanded = false;

        Animator anim = playerNetwork.Animator.anim;
        // Pending triggers are copied and then cleared, so each trigger goes out exactly once.
        anim_triggers = playerNetwork.Animator.networkAnimTriggers.ToArray();
        playerNetwork.Animator.networkAnimTriggers.Clear();
        // The four velocity floats and three bools are read from the local animator by parameter
        // name, so these names must match its parameters.
        animVelocityX = anim.GetFloat("VelocityX");
        animVelocityY = anim.GetFloat("VelocityY");
        animVelocityZ = anim.GetFloat("VelocityZ");
        animVelocityW = anim.GetFloat("VelocityW");

        animHammerAxeHit = anim.GetBool("ItemHit");
        animHookThrow = anim.GetBool("HookThrow");
        animHookInHand = anim.GetBool("HookInHand");
    }
}
#endregion
