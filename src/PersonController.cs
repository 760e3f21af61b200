/*
 * Moves a player's character both for the locally controlled player and for remote copies. For the
 * local player, Update compares the camera height with the float component's previous Y to set the
 * submersion state, which can switch to the Water controller. It then runs GroundControll or
 * WaterControll to build moveDirection, moves the CharacterController and snaps the player down
 * slopes. For remote players, SetNetworkProperties stores the received position, rotation,
 * controller type and parenting, and Update eases the transform toward them and plays step sounds
 * from the measured motion. The FMOD jump and land instances are created in Start and released in
 * OnDestroy.
 */
using FMOD.Studio;
using FMODUnity;
using Sirenix.OdinInspector;
using System;
using UltimateWater;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PersonController : MonoBehaviour
{
	/// <summary>
	/// Static, so subscribers hear about submersion changes from any instance;
	/// CameraSubmersionChanged invokes it whenever the incoming state differs from the stored one.
	/// </summary>
	public static Action<SubmersionState> CameraSubmersionAction;
	SubmersionState submersionState;
	[Title("Flags")]
	[Space(10)]
	public ControllerType controllerType = ControllerType.Ground;
	public bool moving = false;
	public bool sprinting = false;
	/// <summary>
	/// True only when the direct parent is buoyancyTransform; returns false when there is no
	/// parent.
	/// </summary>
	public bool HasRaftAsParent
	{
		get
		{
			if (transform == null || transform.parent == null)
				return false;

			return transform.parent == buoyancyTransform;
		}
	}


	[Title("Movement settings")]
	public float normalSpeed = 3;
	public float sprintSpeed = 6;
	public float swimSpeed = 2f;
	public float jumpSpeed = 8;
	public float gravity = 20;
	/// <summary>
	/// Rate at which WaterControll eases leftover vertical velocity toward zero.
	/// </summary>
	public float stopGravitySpeed = 5;
	[SerializeField]
	float jumpCooldown = 0.3f;
	[MinValue(0.01f)]
	public float groundRayLength = 0.02f;
	public float downwardSlopeRayLength = 2f;
	/// <summary>
	/// HandleSlopes snaps the player down only when the ground below is at least this far away.
	/// </summary>
	public float slopeMinDistance = 0.05f;
	public float submersionCameraOffset = 0;

	[HideInInspector]
	public bool justLanded = false;


	[Title("Network settings")]
	public float network_movementLerpSpeed = 8;
	public float network_rotationLerpSpeed = 10;
	[LabelText("Min magnitute limit for moving flag")]
	public float moveMagLimit = 0.1f;

	[Title("FMOD")]
	[SerializeField]
	[EventRef]
	string eventRef_Jump = string.Empty;
	[SerializeField]
	[EventRef]
	string eventRef_LandGround = string.Empty;
	[SerializeField]
	[EventRef]
	string eventRef_LandWater = string.Empty;
	[SerializeField]
	StudioEventEmitter eventEmitter_footstep;
	[SerializeField]
	float stepDistance = 0.25f;
	[SerializeField]
	StudioEventEmitter eventEmitter_swim;
	[SerializeField]
	float swimStepDistance = 0.25f;
	EventInstance eventInstance_jump;
	EventInstance eventInstance_land;
	/// <summary>
	/// Shared by footstep and swim sounds; it holds raft-local coordinates for footsteps while
	/// riding the raft, and world coordinates otherwise.
	/// </summary>
	Vector3 lastPlayedFootstepPos;

	WaterCamera waterCamera;

	Vector3 moveDirection = Vector3.zero;
	[HideInInspector]
	public CharacterController controller;
	[ReadOnly]
	public float yVelocity;
	[SerializeField]
	[ReadOnly]
	bool recentlyJumped;
	Transform camTransform;
	Transform buoyancyTransform;
	WaterFloatDravelin2 waterFloatDravelin;

	void Awake()
	{
		// Cached here because Start and Update read these components, and Start needs
		// playerNetwork already set.
		playerNetwork = GetComponent<Network_Player>();
		waterFloatDravelin = GetComponent<WaterFloatDravelin2>();
		controller = GetComponent<CharacterController>();
	}

	/// <summary>
	/// Latest position received from the network; Update treats it as raft-local while the player
	/// is parented to the raft.
	/// </summary>
	Vector3 networkPosition;
	float networkRotationY;
	float networkRotationX;
	Network_Player playerNetwork;

	void Start()
	{
		camTransform = playerNetwork.CameraTransform;

		if (SingletonGeneric<GameManager>.Singleton != null)
		{
			// Stays null if there is no GameManager yet; SetCorrectGroundParent retries the
			// lookup.
			buoyancyTransform = SingletonGeneric<GameManager>.Singleton.lockedPivot;
		}

		waterCamera = playerNetwork.CameraTransform.GetComponent<WaterCamera>();

		if (playerNetwork.IsLocalPlayer)
		{
			Helper.SetCursorVisibleAndLockState(false, CursorLockMode.Locked);
		}

		eventInstance_jump = RuntimeManager.CreateInstance(eventRef_Jump);
		eventInstance_land = RuntimeManager.CreateInstance(eventRef_LandGround);
		RuntimeManager.AttachInstanceToGameObject(eventInstance_land, transform, -Vector3.up, false);
		RuntimeManager.AttachInstanceToGameObject(eventInstance_jump, transform, -Vector3.up, false);

		// Starting the step distance from the spawn point stops a footstep from playing on the
		// first frame.
		lastPlayedFootstepPos = transform.position;
	}

	void Update()
	{
		if (playerNetwork.IsLocalPlayer)
		{
			float submarinePosY = waterFloatDravelin.PrevYPos;
			float cameraY = playerNetwork.Camera.transform.position.y;

			// Exactly one of the two calls runs each frame: a camera above the float component's
			// previous Y means None, and a camera at or below it means Full.
			if (cameraY > submarinePosY)
			{
				// With cheats off, the controller type may always change; with cheats on, it may
				// change only while the flight camera is disabled.
				CameraSubmersionChanged(SubmersionState.None, GameManager.UseCheats == false ? true : playerNetwork.flightCamera.enabled == false);
			}

			if (cameraY <= submarinePosY)
			{
				CameraSubmersionChanged(SubmersionState.Full, GameManager.UseCheats == false ? true : playerNetwork.flightCamera.enabled == false);
			}

			switch (controllerType)
			{
				case ControllerType.Ground:
					GroundControll();
					break;
				case ControllerType.Water:
                    if (playerNetwork.PlayerScript.IsDead)
                    {
                        // A dead swimmer disables this component and skips the move and rotation
                        // for the frame.
                        enabled = false;
                        return;
                    }
                    WaterControll();
					break;
				default:
					break;
			}

			// moveDirection holds units per second, so it is scaled by the frame time here.
			controller.Move(moveDirection * Time.deltaTime);
			// Runs after Move so that isGrounded reflects this frame's movement.
			HandleSlopes();
		}
		else // NON-LOCAL
		{
			// Remote players have no input, so moving is derived from this frame's displacement.
			Vector3 prevPos = transform.position;

            if (playerNetwork.BedComponent != null && !playerNetwork.BedComponent.Sleeping) // !sleeping so the spectator wont look in the same direction as the dead body (sleeping = dead body).
            {
                // LerpAngle takes the short way around, so a turn from 359 to 1 degree does not
                // sweep through 180.
                float networkRotYLerped = Mathf.LerpAngle(transform.eulerAngles.y, networkRotationY, Time.deltaTime * network_rotationLerpSpeed);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, networkRotYLerped, transform.eulerAngles.z);

                if (controllerType == ControllerType.Water)
                {
                    Vector3 playerPivotEulerAngles = playerNetwork.playerPivot.eulerAngles;
                    playerPivotEulerAngles.x = Mathf.LerpAngle(playerPivotEulerAngles.x, networkRotationX, Time.deltaTime * network_rotationLerpSpeed);
                    playerNetwork.playerPivot.eulerAngles = playerPivotEulerAngles;
                }

                if (HasRaftAsParent)
                {
                    // While riding the raft, the target is local, so the player moves with the
                    // raft between messages.
                    transform.localPosition = Vector3.Lerp(transform.localPosition, networkPosition, Time.deltaTime * network_movementLerpSpeed);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, networkPosition, Time.deltaTime * network_movementLerpSpeed);
                }
            }

			// A dead remote body stays active until it lands, then its collider and this component
			// are switched off.
			if (controller.isGrounded)
			{
				playerNetwork.Animator.animTargetVelocity.y = 0f;
				playerNetwork.Animator.anim.SetFloat("VelocityY", 0f);

				if (playerNetwork.PlayerScript.IsDead)
				{
					playerNetwork.PlayerScript.characterControllerCollider.enabled = false;
					enabled = false;
					return;
				}
			}

            float currentPosDiff = (transform.position - prevPos).magnitude;
			moving = currentPosDiff > moveMagLimit;

            SetGroundMaterial();

            HandleFootstepSound();

            HandleSwimSound();
		}

		HandleRotationOfPlayer();
	}

	void OnDestroy()
	{
		eventInstance_jump.stopReleaseClear(STOP_MODE.IMMEDIATE);
		eventInstance_land.stopReleaseClear(STOP_MODE.IMMEDIATE);
	}

	void OnTriggerStay(Collider other)
	{
		// Being inside a Ladder trigger sets climbing and ladder; leaving clears them, and
		// GroundControll also clears climbing if ladder becomes null.
		if (other.tag == "Ladder")
		{
			climbing = true;
			ladder = other.transform;
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Ladder")
		{
			climbing = false;
			ladder = null;
		}
	}

	public void SubmersionChanged()
	{
	}

	public SubmersionState SubmersionState { get {  return submersionState; } }

	/// <summary>
	/// Does nothing for remote players. Partial is folded into Full before it is stored, so the
	/// state stored here is None or Full. Only Full requests a controller switch, and that call
	/// returns at once when the controller is already Water; switching back to Ground happens in
	/// WaterControll.
	/// </summary>
	public void CameraSubmersionChanged(SubmersionState state, bool setControllerType)
	{
        if (!playerNetwork.IsLocalPlayer)
			return;

		if (submersionState != state)
		{
			if (state == SubmersionState.Partial)
				state = SubmersionState.Full;

			submersionState = state;
			if (CameraSubmersionAction != null)
				CameraSubmersionAction(submersionState);
		}

		if (setControllerType)
		{
			switch (submersionState)
			{
				case SubmersionState.None:
					break;
				case SubmersionState.Partial:
					break;
				case SubmersionState.Full:
					SwitchControllerType(ControllerType.Water);
					break;
				default:
					break;
			}
		}
	}

	/// <summary>
	/// Only to be used with non-local players!
	/// </summary>
	public void SetNetworkProperties(Message_Player_Update msg)
	{
		// MoveSpeed is 1 whenever either horizontal animation velocity is non-zero, and 0
		// otherwise.
		if (playerNetwork.Animator != null)
		{
			if (msg.animVelocityX != 0f || msg.animVelocityZ != 0f)
			{
				playerNetwork.Animator.anim.SetFloat("MoveSpeed", 1f);
			}
			else
			{
				playerNetwork.Animator.anim.SetFloat("MoveSpeed", 0f);
			}
		}

		networkPosition = new Vector3(msg.posX, msg.posY, msg.posZ);
		networkRotationX = msg.rotX;
		networkRotationY = msg.rotY;

		// Switches the controller before reparenting, so entering water is refused if the player
		// is still on the raft at that moment.
		if (controllerType != msg.controllerType)
		{
			SwitchControllerType(msg.controllerType);
		}

		// SetParent keeps the world position by default; from the next Update on, networkPosition
		// is read as raft-local.
		if (msg.raftAsParent && transform.parent != buoyancyTransform)
		{
			transform.SetParent(buoyancyTransform);
		}
		else if (!msg.raftAsParent && transform.parent == buoyancyTransform)
		{
			transform.SetParent(null);
		}

		if (controllerType == ControllerType.Ground)
		{
			for (int i = 0; i < msg.anim_triggers.Length; i++)
			{
				if (msg.anim_triggers[i] == "Jump")
				{
					RuntimeManager.PlayOneShot(eventRef_Jump, transform.position);
				}
			}
		}

		if (msg.justLanded)
		{
			eventInstance_land.start();
		}
	}


	public void SetNetworkPosition(Vector3 position)
	{
		networkPosition = position;
	}

	public bool climbing = false;
	public Transform ladder;

	/// <summary>
	/// Keeps a walker on downward slopes. When the player is airborne without climbing or a recent
	/// jump, a ray is cast from half the controller height below the position. A hit 0.3 below
	/// moves the player down 0.3, with collision stopping the move at the ground; a hit 0.03 below
	/// is under slopeMinDistance and is ignored.
	/// </summary>
	void HandleSlopes()
	{
		if (controllerType != ControllerType.Ground)
			return;

		if (climbing)
			return;

		if (controller.isGrounded)
			return;

		if (recentlyJumped)
			return;

		Vector3 rayStartPos = transform.position;
		rayStartPos = rayStartPos - Vector3.up * (controller.height / 2);

		RaycastHit hit;
		bool slopeRayHit = Physics.Raycast(rayStartPos, Vector3.down, out hit, downwardSlopeRayLength, LayerMasks.MASK_GroundMask, QueryTriggerInteraction.Ignore);

		Debug.DrawRay(rayStartPos, Vector3.down * downwardSlopeRayLength, slopeRayHit ? Color.red : Color.yellow);
		if (slopeRayHit)
		{
			if (hit.distance >= slopeMinDistance)
			{
				controller.Move(Vector3.down * hit.distance);
			}
		}
	}

	/// <summary>
	/// Zeroes pitch and roll on the body. Remote players use local angles. The local player on the
	/// ground uses local angles while aiming a placeable, and world angles otherwise unless carried
	/// or dead. Nothing is changed while swimming, so pitch is kept.
	/// </summary>
	void HandleRotationOfPlayer()
	{
		if (playerNetwork.IsLocalPlayer == false)
		{
			transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
		}
		else // Local
		{
			if (controllerType == ControllerType.Ground)
			{
				if (playerNetwork.BlockCreator.aimingWithPlaceable)
				{
					transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
				}
				else if (!playerNetwork.RessurectComponent.BeingCarried && Player.LocalPlayerIsDead == false)
				{
					transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
				}
			}
		}
	}

	void GroundControll()
	{
		SetCorrectGroundParent();
		SetGroundMaterial();

		if (climbing && ladder == null)
			climbing = false;

		if (playerNetwork.PlayerScript.IsDead)
		{
			// A dead player only falls; once grounded, the collider and this component turn off,
			// although Update still applies this frame's Move.
			yVelocity -= gravity * Time.deltaTime;
			moveDirection = Vector3.up * yVelocity;
			if (controller.isGrounded)
			{
				yVelocity = 0;
				playerNetwork.PlayerScript.characterControllerCollider.enabled = false;
				enabled = false;
			}
			return;
		}

		sprinting = MyInput.GetButton("Sprint");
		Vector3 v3 = new Vector3(MyInput.GetAxis("Strafe"), 0, MyInput.GetAxis("Walk"));
		moving = v3 != Vector3.zero;

		if (climbing == false)
		{
			// Walking follows the body's facing, while climbing follows the camera, so looking up
			// while pushing forward climbs.
			moveDirection = transform.right * v3.x + transform.forward * v3.z;
		}
		else
		{
			moveDirection = camTransform.forward.normalized * v3.z + camTransform.right * v3.x;
		}

		if (controller.isGrounded && climbing == false)
		{
			// With gravity at 20, the speed passes -4 after about 0.2 s of falling, about 0.4
			// units, which counts as a landing.
			if (yVelocity < -4)
			{
				eventInstance_land.start();
				justLanded = true;
			}

			yVelocity = 0;


			// GetButton reads a held button, so a new jump starts on every grounded frame it is
			// held. CancelInvoke restarts the cooldown instead of stacking timers.
			if (MyInput.GetButton("Jump"))
			{
				recentlyJumped = true;
				playerNetwork.Animator.SetAnimation(PlayerAnimation.Trigger_Jump);

				CancelInvoke("ResetJump");
				Invoke("ResetJump", jumpCooldown);

				yVelocity = jumpSpeed;

				eventInstance_jump.start();
			}
		}
		else
		{
			yVelocity -= gravity * Time.deltaTime;
		}

		if (climbing)
			yVelocity = 0f;

		// Converts the camera pitch from 0 to 360 into a signed angle, so 350 becomes -10.
		float camAngleX = camTransform.eulerAngles.x > 180 ? -(360 - camTransform.eulerAngles.x) : camTransform.eulerAngles.x;
		Vector4 animVelocity = Vector4.zero;
		// Strafe is mirrored when walking backward.
		animVelocity.x = v3.z < 0 ? -v3.x : v3.x;
		animVelocity.y = yVelocity;
		animVelocity.z = v3.z;
		animVelocity.w = Helper.MapValue(playerNetwork.PlayerScript.mouseLookYScript.minimumY, playerNetwork.PlayerScript.mouseLookYScript.maximumY, camAngleX, -1, 1f);

		// Cut the speed in half
		if (Stat_WellBeing.Factor == WellBeing.Bad)
			animVelocity *= 0.5f;

		playerNetwork.Animator.anim.SetBool("InAir", !controller.isGrounded);
		playerNetwork.Animator.SetAnimVelocity(animVelocity);
		playerNetwork.Animator.anim.SetFloat("MoveSpeed", (v3.x != 0 || v3.z != 0) ? 1 : 0);

		float speed = sprinting ? sprintSpeed : normalSpeed;

		// Bad well-being overrides sprinting, so the speed always comes from normalSpeed times the
		// multiplier.
		if (Stat_WellBeing.Factor == WellBeing.Bad)
			speed = normalSpeed * Stat_WellBeing.groundSpeedMultiplier;

		if (climbing)
		{

			if (moving && moveDirection.y >= -0.5f && v3.z != 0)
			{
				// moving upwards while at the top
				moveDirection.y = 1f;
			}
		}

		// Normalizing before scaling keeps diagonal input from being faster: an input of (1,0,1)
		// has length 1.41, which becomes 1 and then 3 at normal speed. Gravity is added after this
		// step, so it is not scaled.
		moveDirection.Normalize();
		moveDirection *= speed;

		float headbobSpeed = 0f;
		if (v3 == Vector3.zero)
		{
			// Idle-bob speed
			headbobSpeed = 0.15f;
		}
		else
		{
			// Sprinting with the defaults gives a bob speed of 6 / 3 = 2.
			headbobSpeed = sprinting ? sprintSpeed / normalSpeed : 1f;

			if (Stat_WellBeing.Factor == WellBeing.Bad)
				headbobSpeed *= Stat_WellBeing.groundSpeedMultiplier;
		}

		playerNetwork.cameraBobAnimator.SetFloat("Speed", headbobSpeed);

		if (climbing == false)
		{
			moveDirection.y = yVelocity;
		}

		HandleFootstepSound();
	}

	void WaterControll()
	{
		Vector3 v3 = new Vector3(MyInput.GetAxis("Strafe"), 0, MyInput.GetAxis("Walk"));
		moving = v3 != Vector3.zero;

		moveDirection = camTransform.forward.normalized * v3.z + camTransform.right * v3.x;

		// Leftover vertical speed, for example from falling into the water, decays first. With
		// stopGravitySpeed 5 at 60 fps, -10 becomes about -9.2 in one frame and snaps to 0 below
		// 0.1. Rising with Jump is possible only after it reaches zero.
		if (yVelocity != 0)
		{
			yVelocity = Mathf.Lerp(yVelocity, 0, Time.deltaTime * stopGravitySpeed);
			if (Mathf.Abs(yVelocity) <= 0.1f)
			{
				yVelocity = 0;
			}
		}
		else if (MyInput.GetButton("Jump") && SubmersionState != SubmersionState.None)
		{
			moveDirection.y = 1;
			moving = true;
		}

		if (MyInput.GetButton("LeftControl"))
		{
			moveDirection.y = -1;
			moving = true;
		}


		// At the surface, touching ground or pressing Jump returns to Ground; the jump gives 1.25
		// × 8 = 10 units per second.
		if (SubmersionState == SubmersionState.None)
		{
			if (controller.isGrounded)
			{
				SwitchControllerType(ControllerType.Ground);
			}
			else if (MyInput.GetButtonDown("Jump"))
			{
				SwitchControllerType(ControllerType.Ground);
				yVelocity = jumpSpeed * 1.25f;
			}

			// Stops the player rising above the surface while keeping dives: -1 from LeftControl,
			// or a camera tilt giving -0.7, is kept, while -0.3 is zeroed.
			if (moveDirection.y > -0.5f)
				moveDirection.y = 0;
		}

		waterFloatDravelin.setToSurface = controllerType == ControllerType.Water && SubmersionState == SubmersionState.None && moveDirection.y >= 0 && yVelocity == 0;

		playerNetwork.Animator.SetAnimVelocity(new Vector3(v3.x, 0, v3.z));
		float speed = swimSpeed;

		if (Stat_WellBeing.Factor == WellBeing.Bad)
			speed = swimSpeed * Stat_WellBeing.swimSpeedMultiplier;

		moveDirection.Normalize();
		moveDirection *= speed;

		float headbobSpeed = 0f;
		if (moving)
		{
			// Moving bob speed
			headbobSpeed = 0.5f;
		}
		else
		{
			// Idle-bob speed
			headbobSpeed = 1f;

			if (Stat_WellBeing.Factor == WellBeing.Bad)
				headbobSpeed *= Stat_WellBeing.swimSpeedMultiplier;
		}
		playerNetwork.cameraBobAnimator.SetFloat("Speed", headbobSpeed);

		// Leftover vertical speed replaces the normalized vertical part, so it is not scaled by
		// swimSpeed.
		if (yVelocity != 0)
		{
			moveDirection.y = yVelocity;
		}

		HandleSwimSound();
	}

	public void SetCorrectGroundParent()
	{
		if (buoyancyTransform == null && SingletonGeneric<GameManager>.Singleton != null)
		{
			buoyancyTransform = SingletonGeneric<GameManager>.Singleton.lockedPivot;
		}

		bool hitIsRaft = false;

		RaycastHit hit;
		// Sphere-casts far enough down to reach ground below any built height. If the object hit
		// is not on the non-raft layers, the player is parented to buoyancyTransform. The player
		// is unparented when nothing is hit while airborne and parented, or when the hit object is
		// on those layers.
		bool hitSomethingThatCouldBeRaft = Physics.SphereCast(transform.position, 0.5f, Vector3.down, out hit, 100 + BlockCreator.MaxHeight, LayerMasks.MASK_GroundMask, QueryTriggerInteraction.Ignore);
		if (hitSomethingThatCouldBeRaft)
		{
			hitIsRaft = Helper.ObjectIsOnLayer(hit.transform.gameObject, LayerMasks.MASK_GroundMask_NonRaft);

			if (!hitIsRaft)
			{
				if (transform.parent == null || HasRaftAsParent == false)
				{
					transform.SetParent(buoyancyTransform);
					if (playerNetwork.IsLocalPlayer)
					{
						// Subtracts the pivot's yaw so the view keeps its world heading once the
						// look rotation becomes relative to the pivot; for example, a yaw of 100
						// under a pivot at 30 becomes 70.
						playerNetwork.PlayerScript.mouseLookXScript.rotationX -= buoyancyTransform.transform.eulerAngles.y;
					}
					return;
				}
			}
		}

		if ((!hitSomethingThatCouldBeRaft && !controller.isGrounded && transform.parent != null) || (hitSomethingThatCouldBeRaft && hitIsRaft))
		{
			transform.SetParent(null);

			if (playerNetwork.IsLocalPlayer)
			{
				// Once unparented, local and world yaw are the same, so the look yaw is reset to
				// the body's world yaw.
				playerNetwork.PlayerScript.mouseLookXScript.rotationX = transform.eulerAngles.y;
			}
		}
	}

	void SetGroundMaterial()
	{
		RaycastHit hit;
		bool result = Physics.Raycast(transform.position, Vector3.down, out hit, groundRayLength, LayerMasks.MASK_GroundMask, QueryTriggerInteraction.Ignore);

		if (result)
		{
			bool hitIsRaft = Helper.ObjectIsOnLayer(hit.transform.gameObject, LayerMasks.MASK_GroundMask_NonRaft);
			// Ground on the non-raft layers gives material 2, and any other ground gives 1.
			float value = hitIsRaft ? 2f : 1f;

			eventEmitter_footstep.SetParameter("material", value);
			eventInstance_jump.setParameterValue("material", value);
			eventInstance_land.setParameterValue("material", value);
		}
	}

	void ResetJump()
	{
		recentlyJumped = false;
	}

	/// <summary>
	/// Ignores requests to switch to the current type or to switch while carried. Entering Water
	/// returns before controllerType is set while the player is parented to the raft. Both
	/// directions play the water landing sound, and remote players also get a splash particle.
	/// </summary>
	public void SwitchControllerType(ControllerType newType)
	{
		if (newType == controllerType)
			return;

		// Can't let player swap controller while being carried
		if (playerNetwork.RessurectComponent.BeingCarried)
			return;

        switch (newType)
		{
			case ControllerType.Ground:
				waterFloatDravelin.setToSurface = false;
				if (playerNetwork.IsLocalPlayer)
				{
					playerNetwork.cameraBobAnimator.SetBool("InWater", false);
				}

				playerNetwork.Animator.anim.SetBool("InWater", false);
				if ((playerNetwork.IsLocalPlayer == false))
				{
					Vector3 playerPivotEulerAngles = playerNetwork.playerPivot.eulerAngles;
					playerPivotEulerAngles.x = 0f;
					playerNetwork.playerPivot.eulerAngles = playerPivotEulerAngles;
				}

				RuntimeManager.PlayOneShot(eventRef_LandWater, transform.position);
				if ((playerNetwork.IsLocalPlayer == false))
					ParticleManager.PlaySystem("WaterSplash_Player", transform.position);
				break;
			case ControllerType.Water:
				if (HasRaftAsParent)
				{
					return;
				}
				if (playerNetwork.IsLocalPlayer)
				{
					playerNetwork.cameraBobAnimator.SetBool("InWater", true);
				}

				playerNetwork.Animator.anim.SetBool("InWater", true);
				playerNetwork.Animator.anim.SetBool("InAir", false);

				RuntimeManager.PlayOneShot(eventRef_LandWater, transform.position);
				if ((playerNetwork.IsLocalPlayer == false))
					ParticleManager.PlaySystem("WaterSplash_Player", transform.position);
				break;
			default:
				break;
		}

		controllerType = newType;
	}

	/// <summary>
	/// Plays a step each time the grounded player covers stepDistance horizontally. The height is
	/// pinned to the last step, so slopes add no distance. While riding the raft, local coordinates
	/// are used so the raft's drift alone does not trigger steps. At 3 units per second with 0.25
	/// spacing, that is 12 steps per second.
	/// </summary>
	void HandleFootstepSound()
	{
		if (controllerType != ControllerType.Ground)
			return;

		if (!controller.isGrounded)
			return;

		bool hasRaftAsParent = HasRaftAsParent;

		if (moving == false)
		{
			// Not moving, reset footstep timer and return
			lastPlayedFootstepPos = hasRaftAsParent ? transform.localPosition : transform.position;
			return;
		}

		Vector3 pos = hasRaftAsParent ? transform.localPosition : transform.position;
		pos.y = lastPlayedFootstepPos.y;

		float dist = Vector3.Distance(lastPlayedFootstepPos, pos);
		if (dist >= stepDistance)
		{
			lastPlayedFootstepPos = hasRaftAsParent ? transform.localPosition : transform.position;
			eventEmitter_footstep.Play();
		}
	}

	/// <summary>
	/// Unlike footsteps, this uses world coordinates and counts vertical motion toward
	/// swimStepDistance.
	/// </summary>
	void HandleSwimSound()
	{
		if (controllerType != ControllerType.Water)
			return;

		if (moving == false)
		{
			// Not moving, reset footstep timer and return
			lastPlayedFootstepPos = transform.position;
			return;
		}

		Vector3 pos = transform.position; // Not in parent
		float dist = Vector3.Distance(lastPlayedFootstepPos, pos);
		if (dist >= swimStepDistance)
		{
			lastPlayedFootstepPos = transform.position;
			eventEmitter_swim.Play();
		}
	}
}
