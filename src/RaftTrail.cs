using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// This positions a foam particle trail outside of the raft.
/// It would look bad if the trail gets generated from the middle of the raft.
/// If the foam is generated at the sides of the raft it looks way better.
/// 
/// Important to note, the trail can float on water, but we must clamp it to position 0
/// otherwise some bad stuff will happen that looks really ugly.
/// </summary>
public class RaftTrail : MonoBehaviour
{
    [SerializeField] private ParticleSystem trailL = null;
    [SerializeField] private ParticleSystem trailR = null;
    [SerializeField] private Raft raft = null;
    [SerializeField] private Transform raftCenterTransform = null;
    [SerializeField, SuffixLabel("Min")] private float updateTrailPosRate = 1f;

    private float timer = 0f;
    private Block leftBlock;
    private Block rightBlock;

    private void Start()
    {
        FindCorrectBlocks();
    }

    private void Update()
    {
        timer += Time.deltaTime;
        // The rate is set in minutes, so 1 means a search every 60 seconds; a missing block forces
        // an immediate search.
        if (timer >= updateTrailPosRate * 60f || leftBlock == null || rightBlock == null)
        {
            timer = 0;
            FindCorrectBlocks();
        }

        if (!raft.Moving)
        {
            if (trailL.isPlaying)
                trailL.Stop();
            if (trailR.isPlaying)
                trailR.Stop();
        }
        else
        {
            if (!trailL.isPlaying)
                trailL.Play();
            if (!trailR.isPlaying)
                trailR.Play();
        }

        if (leftBlock != null)
        {
            Vector3 pos = leftBlock.transform.position;
            // Y is forced to 0 so the trail stays on the water surface no matter how the block
            // bobs.
            trailL.transform.position = new Vector3(pos.x, 0, pos.z);
        }

        if (rightBlock != null)
        {
            Vector3 pos = rightBlock.transform.position;
            trailR.transform.position = new Vector3(pos.x, 0, pos.z);
        }
    }

    /// <summary>
    /// TrailL should be updated to the corner block closest to a position LEFT from our raft.
    /// TrailR should be updated to the corner block closest to a position RIGHT from our raft.
    /// </summary>
    private void FindCorrectBlocks()
    {
        Vector3 forward = Raft.direction.normalized;
        // Crossing forward with up gives a horizontal side axis, so the probe points stay level
        // with the raft.
        Vector3 right = Vector3.Cross(forward, Vector3.up);

        Vector3 center = raftCenterTransform.position;
        // The Y values are zeroed so only horizontal distance decides which foundation is closest.
        forward.y = right.y = center.y = 0;

        // Position to check
        float checkDistance = 1000;

        // FIND LEFT BLOCK
        Block newBlock = BlockCreator.ClosestFoundationToPosition(center + right * checkDistance - forward * (checkDistance / 2), false);
        // If no foundation is found, the previous block is kept.
        if (newBlock != null)
            leftBlock = newBlock;

        // FIND RIGHT BLOCK
        newBlock = BlockCreator.ClosestFoundationToPosition(center - right * checkDistance - forward * (checkDistance / 2), false);
        if (newBlock != null)
            rightBlock = newBlock;
    }
}
