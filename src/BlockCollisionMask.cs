/*
 * Asset deciding whether a block item is ignored: every item when ignoreAll is set, otherwise any
 * item whose UniqueIndex matches an entry in the ignore list.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BlockCollisionMask", menuName = "Dravelin/BlockCollisionMask", order = 1)]
public class BlockCollisionMask : ScriptableObject
{
    [Title("Ignore all blocks?")]
    public bool ignoreAll;

    [Title("Should the block ignore itself?"), HideIf("ignoreAll", true)]
    public bool ignoreSelf;

    [HideIf("ignoreAll", true),SerializeField] private List<Item_Base> blockTypesToIgnore = new List<Item_Base>();

    public void Initialize()
    {

    }

    public bool IgnoresBlock(Item_Base itemToCheck)
    {
        // The list is not read in this case, so its contents have no effect.
        if (ignoreAll)
            return true;

        foreach (var item in blockTypesToIgnore)
        {
            // Items are matched by UniqueIndex rather than by reference, so two distinct Item_Base
            // objects with the same index match.
            if (item.UniqueIndex == itemToCheck.UniqueIndex)
            {
                return true;
            }
        }

        return false;
    }
}
