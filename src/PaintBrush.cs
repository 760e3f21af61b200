/*
 * Paints the raft block under the cursor with the color chosen in the paint menu, paying that
 * color's dye costs from the inventory. Update shows the cost next to the cursor, opens the paint
 * menu when right-click is pressed and closes it on release. OnToolUse checks the materials and
 * the target block. The host then paints and relays a Message_PaintBlock, while a client sends the
 * message to the host. PaintBlock applies the color and effects on each machine where it runs, but
 * only the local player pays.
 */
using FMODUnity;
using UnityEngine;

public class PaintBrush : UsableTool
{
    public ParticleSystem paintParticles;

    private PlayerInventory playerInventory;

    private CanvasHelper canvas;

    private ColorPicker colorPicker;

    private ParticleSystem[] particleSystems;

    [SerializeField, Sirenix.OdinInspector.Title("FMOD")]
    [EventRef]
    private string eventRef_paint;

    protected override void Start()
    {
        base.Start();

        playerInventory = ComponentManager<PlayerInventory>.Value;

        canvas = ComponentManager<CanvasHelper>.Value;

        // The paint menu is opened just for the ColorPicker lookup and closed straight after.
        // Update and OnToolUse fetch the picker again if it is still null.
        canvas.OpenMenu(MenuType.PaintMenu);
        colorPicker = ComponentManager<ColorPicker>.Value;
        canvas.CloseMenu(MenuType.PaintMenu);

        particleSystems = paintParticles.GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {

        if (!playerNetwork.IsLocalPlayer) return;

        if (colorPicker == null)
            colorPicker = ComponentManager<ColorPicker>.Value;

        // The cost display is turned on every frame and then hidden again while any menu is open,
        // so the cost shows only when no menu is up.
        if (!colorPicker.cursorCostCollection.gameObject.activeInHierarchy)
            colorPicker.cursorCostCollection.gameObject.SetActive(true);

        if (CanvasHelper.ActiveMenu != MenuType.None && colorPicker.cursorCostCollection.gameObject.activeInHierarchy)
            colorPicker.cursorCostCollection.gameObject.SetActive(false);
        else
            colorPicker.cursorCostCollection.ShowCost(colorPicker.SelectedColorValue.PaintCost);



        if (CanvasHelper.ActiveMenu == MenuType.None)
        {
            canvas.displayTextManager.ShowText(Helper.GetTerm("Game/ColorMenu"), MyInput.Keybinds["RMB"].MainKey);

            if (MyInput.GetButtonDown("RMB"))
            {
                canvas.OpenMenu(MenuType.PaintMenu);
            }
        }
        else
        {
            // Closing requires the paint menu itself to be the open one, so releasing right-click
            // leaves other menus alone.
            if (MyInput.GetButtonUp("RMB") && CanvasHelper.ActiveMenu == MenuType.PaintMenu)
            {
                canvas.CloseMenu(MenuType.PaintMenu);
                canvas.displayTextManager.HideDisplayTexts(1);
            }
        }
    }

    #region Events

    protected override void OnToolDeSelect()
    {
        if (canvas != null)
            canvas.CloseMenu(MenuType.PaintMenu);

        if (colorPicker != null)
            colorPicker.cursorCostCollection.gameObject.SetActive(false);


        canvas.displayTextManager.HideDisplayTexts(1);
    }

    protected override void OnToolUse()
    {
        if (colorPicker == null)
            colorPicker = ComponentManager<ColorPicker>.Value;


        ColorValue color = colorPicker.SelectedColorValue;
        if (color == null)
            return;


        // The swing animation plays whenever the materials suffice, even if the raycast misses.
        if (colorPicker.HasEnoughMaterialsToPaint(color))
        {
            // Reach is 1.5 times the player's normal use distance, and the raycast only hits the
            // block layer.
            if (Helper.HitAtCursor(out RaycastHit _hit, Player.UseDistance * 1.5f, LayerMasks.MASK_Block))
            {
                Block block = _hit.transform.GetComponentInParent<Block>();
                // Unpaintable blocks, and blocks already in this color, cost nothing.
                if (!block.paintable || block.HasColor(color))
                {
                    return;
                }


                Message_PaintBlock msg = new Message_PaintBlock(Messages.PaintBlock, playerNetwork, block.ObjectIndex, color);
                if (Dravelin_Network.IsHost)
                {
                    playerNetwork.Network.RPC(msg, Target.Other, Steamworks.EP2PSend.k_EP2PSendReliable, NetworkChannel.Channel_Game);
                    // skipValidChecks is true because the same checks have just passed above.
                    PaintBlock(block, color, true);
                }
                else
                {
                    playerNetwork.SendP2P(msg);
                }

            }

            playerAnimator.SetAnimation(PlayerAnimation.Trigger_ItemHitTrigger, false);
        }

    }


    #endregion

    public bool PaintBlock(Block block, ColorValue color, bool skipValidChecks)
    {
        if (block == null)
            return false;

        if (!skipValidChecks)
        {
            if (!block.paintable || block.HasColor(color))
                return false;
        }

        // Every machine that runs PaintBlock recolors the block, but only the painter's inventory
        // pays all five dye costs and counts the stat.
        if (playerNetwork.IsLocalPlayer)
        {
            playerInventory.RemoveItem("Color_Red", color.redCost.amount);
            playerInventory.RemoveItem("Color_Yellow", color.yellowCost.amount);
            playerInventory.RemoveItem("Color_Blue", color.blueCost.amount);
            playerInventory.RemoveItem("Color_White", color.whiteCost.amount);
            playerInventory.RemoveItem("Color_Black", color.blackCost.amount);

            AchievementHandler.SetStat(StatType.stat_build_paintCount, ++AchievementHandler.Stat_build_paintCount);
        }

        block.SetInstanceColor(color);
        paintParticles.Play();
        FMODUnity.RuntimeManager.PlayOneShot(eventRef_paint, block.transform.position);

        foreach (ParticleSystem particle in particleSystems)
        {
            ParticleSystem.MainModule module = particle.main;
            module.startColor = color.buttonColor;
        }

        return true;
    }
}


[System.Serializable]
public class Message_PaintBlock : Message_NetworkBehaviour
{
    public uint blockObjectIndex;

    public uint uniqueColorIndex;

    public Message_PaintBlock(Messages type, MonoBehaviour_Network behaviour, uint blockObjectIndex, ColorValue colorValue) : base(type, behaviour)
    {
        this.blockObjectIndex = blockObjectIndex;
        // Only the color's unique index is stored in the message, not the ColorValue itself.
        this.uniqueColorIndex = colorValue.uniqueColorIndex;
    }
}
