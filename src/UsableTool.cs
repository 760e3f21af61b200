/*
 * Base class for held tools. It finds the owning Network_Player and its animator, and turns the
 * public select, deselect, use and reset-use calls into virtual hooks that subclasses override.
 * The file also holds two small data classes: a networked item-select message and an inspector
 * link between an inventory item and scene objects.
 */
using UnityEngine;

public class UsableTool : MonoBehaviour
{
    protected Network_Player playerNetwork;
    protected PlayerAnimator playerAnimator;

    protected virtual void Start()
    {
        playerNetwork = GetComponentInParent<Network_Player>();
        playerAnimator = playerNetwork.Animator;
    }

    #region Events

    public void OnSelect()
    {
        // If OnSelect runs before Start has cached the player and animator, they are looked up
        // here instead.
        if (playerNetwork == null)
            playerNetwork = GetComponentInParent<Network_Player>();

        if (playerAnimator == null)
            playerAnimator = playerNetwork.Animator;

        OnToolSelect();
    }

    public void OnDeSelect()
    {
        OnToolDeSelect();
    }

    public void OnUse()
    {
        OnToolUse();
    }

    public void OnResetUse()
    {
        OnToolResetUse();
    }

    protected virtual void OnToolSelect() { }
    protected virtual void OnToolDeSelect() { }
    protected virtual void OnToolUse() { }
    protected virtual void OnToolResetUse() { }

    #endregion
}

[System.Serializable]
public class Message_SelectItem : Message_NetworkBehaviour
{
    public int itemIndex;

    public Message_SelectItem(Messages type, MonoBehaviour_Network behaviour, int itemIndex) : base(type, behaviour)
    {
        this.itemIndex = itemIndex;
    }
}

[System.Serializable]
public class ItemConnection
{
    [HideInInspector]
    public string name = "ItemConnection";
    public Item_Base inventoryItem;
    public GameObject obj;
    public System.Collections.Generic.List<GameObject> objs = new System.Collections.Generic.List<GameObject>();
}
