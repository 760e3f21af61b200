/*
 * Editor tool that swaps matching child objects for a prefab. For each connection, Replace picks a
 * search root: this transform, or the descendant path given by parentName. It collects the root's
 * direct children whose names contain nameOfOriginal, ignoring case. It then puts a prefab
 * instance under each child's parent with that child's world position, rotation and local scale,
 * and destroys the child at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;

/// <summary>
/// Helps creating variations of assets.
/// Functionality:
/// 1. Replace 1 prefab with another prefab.
/// </summary>
[Serializable]
public class ObjectSwitcherConnection
{
    public string nameOfOriginal;
    public string parentName;
    public Transform newPrefab;
}

public class ObjectSwitcher : MonoBehaviour
{
    public List<ObjectSwitcherConnection> objectsToSwitch = new List<ObjectSwitcherConnection>();

    [Button("Replace", ButtonSizes.Small)]
    public void Replace()
    {
        for (int i = 0; i < objectsToSwitch.Count; i++)
        {
            ObjectSwitcherConnection connection = objectsToSwitch[i];
            if (connection.nameOfOriginal == string.Empty)
                continue;

            if (connection.newPrefab == null)
                continue;

            Transform parenT = transform;
            if (!string.IsNullOrEmpty(connection.parentName))
                parenT = transform.Find(connection.parentName);

            if (parenT == null)
                continue;

            List<Transform> children = new List<Transform>();
            // Matches are gathered into a list before any are destroyed, so the hierarchy is not
            // changed while it is being scanned.
            GetChildrenWithName(parenT, children, connection.nameOfOriginal);

            for (int j = 0; j < children.Count; j++)
            {
                Transform child = children[j];

                Transform transform = Object.Instantiate(connection.newPrefab, child.parent);

                transform.transform.position = child.transform.position;
                transform.transform.rotation = child.transform.rotation;
                transform.transform.localScale = child.transform.localScale;

                Object.DestroyImmediate(child.gameObject);
            }
        }
    }

    private void GetChildrenWithName(Transform root, List<Transform> children, string name)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (child == null)
                continue;

            // Substring match, for example "wall" matches "Wall_01" and "BigWall". Only direct
            // children of root are checked, not deeper descendants.
            if (child.name.Contains(name, StringComparison.OrdinalIgnoreCase) && !children.Contains(child))
                children.Add(child);
        }
    }
}
