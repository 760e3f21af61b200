using UltimateWater;
using UnityEngine;

/// <summary>
/// Clients ease their water time toward the host's value. The host keeps its own time.
/// </summary>
public class Network_Water : MonoBehaviour
{
    private Dravelin_Network network;

    private Water playwayWater;

    private float networkTime;

    /// <summary>Just a reference field (read-only).</summary>
    public float WaterTime { get { return playwayWater.Time; } }

    [Range(0f, 100f)]
    [SerializeField]
    private float lerpSpeed = 20f;

    private void Start()
    {
        playwayWater = GetComponent<Water>();
        network = ComponentManager<Dravelin_Network>.Value;
    }

    private void Update()
    {
        // The network may not exist at Start, so it is looked up again each frame until found.
        if (network == null)
            network = ComponentManager<Dravelin_Network>.Value;

        if (network != null && !Dravelin_Network.IsHost)
        {
            // Mathf.Lerp clamps its factor, so slow frames snap to the target. With lerpSpeed 20,
            // a 0.1 s frame gives a factor of 2, clamped to 1.
            SetWaterTime(Mathf.Lerp(playwayWater.Time, networkTime, Time.deltaTime * lerpSpeed));
        }
    }

    /// <summary>Update network time from calling method.</summary>
    public void SetNetworkWaterTime(float newWaterTime)
    {
        this.networkTime = newWaterTime;
    }

    /// <summary>Change water time. (Normally performs lerp every frame so not assigned precisely from host)</summary>
    public void SetWaterTime(float newTime)
    {
        playwayWater.Time = newTime;
    }
}
