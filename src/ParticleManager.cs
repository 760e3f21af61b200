/*
 * Static entry points for placing pooled particle objects. Each PlaySystem overload fetches an
 * inactive object from the PoolManager found in Start, positions it and can activate it. It
 * returns null when no pool matches.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    static PoolManager poolManager;

    void Start()
    {
        poolManager = ComponentManager<PoolManager>.Value;
    }

    public static GameObject PlaySystem(string poolName, Vector3 position, bool activateSystem = true)
    {
        // The object is fetched inactive so its position is set before it activates.
        var particleSystem = poolManager.GetObject(poolName, false);

        if (particleSystem != null)
        {
            particleSystem.transform.position = position;

            if (activateSystem && !particleSystem.activeSelf)
            {
                particleSystem.SetActive(true);
            }
        }

        return particleSystem;
    }

    public static GameObject PlaySystem(string poolName, Vector3 position, Quaternion rotation, bool activateSystem = true)
    {
        // Passes false so the rotation is applied before activation, and then activates here if
        // requested.
        var particleSystem = PlaySystem(poolName, position, false);

        if (particleSystem != null)
        {
            particleSystem.transform.rotation = rotation;

            if (activateSystem && !particleSystem.activeSelf)
            {
                particleSystem.SetActive(true);
            }
        }

        return particleSystem;
    }

    public static GameObject PlaySystem(string poolName, Vector3 position, Transform parent, bool activateSystem = true)
    {
        // Activation happens before parenting; SetParent keeps the world position, so the object
        // stays at position under its new parent.
        var particleSystem = PlaySystem(poolName, position, activateSystem);

        if (particleSystem != null)
        {
            particleSystem.transform.SetParent(parent);
        }

        return particleSystem;
    }

}
