using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// We are handling our own collision detection to reduce stuttering issues when
/// colliders get rebuilt.
/// 
/// Walkable block positions are tracked in a grid, and the colliders are rebuilt
/// whenever a walkable block is added or removed.
/// </summary>
public class RaftCollisionManager : MonoBehaviour
{
    [TitleAttribute("CHEAT")]
    public bool forceSetY;

    [TitleAttribute("References")]
    [SerializeField] private Rigidbody body;
    [SerializeField] private Buoyancy buoyancy;
    [SerializeField] private RaftBounds raftBounds;
    [SerializeField] private Transform blockParent;

    [SerializeField]
    private float foundationSizeY = .5f;
    [SerializeField] private float floorSizeY = .1f;
    [SerializeField]
    [TitleAttribute("Collider settings")]
    private string colliderPoolName;

    private List<Vector3> blocks = new List<Vector3>();

    private PoolManager poolManager;
    private Dravelin_Network network;

    private void Awake()
    {
        ComponentManager<RaftCollisionManager>.Value = this;
    }

    private void Start()
    {
        network = ComponentManager<Dravelin_Network>.Value;
        poolManager = ComponentManager<PoolManager>.Value;

        // Only the host listens for block changes, so clients never build these colliders.
        if (network != null && Dravelin_Network.IsHost)
        {
            if (raftBounds != null)
            {
                raftBounds.OnAddWalkableBlock += OnAddWalkableBlock;
                raftBounds.OnRemoveWalkableBlock += OnRemoveWalkableBlock;
            }
        }

        body.freezeRotation = true;
        body.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    }

    private void Update()
    {
        if (Dravelin_Network.InLobbyScene)
        {
            SetYPosition();
            return;
        }
        else if (network != null && Dravelin_Network.IsHost || forceSetY)
        {
            if (buoyancy.active)
                SetYPosition();
        }
    }

    private void OnDestroy()
    {
        if (network != null && Dravelin_Network.IsHost)
        {
            if (raftBounds != null)
            {
                raftBounds.OnAddWalkableBlock -= OnAddWalkableBlock;
                raftBounds.OnRemoveWalkableBlock -= OnRemoveWalkableBlock;
            }
        }
    }

    /// <summary>
    /// Generates foundation and floor colliders.
    /// </summary>
    public void Initialize()
    {
        if (!Dravelin_Network.IsHost)
            return;

        UpdateGrid();
    }

    /// <summary>
    /// Generate the foundation collider beneath the raft.
    /// We first delete the old colliders and then build new colliders above.
    /// If blocks disconnect from the raft we should rebuild the colliders to
    /// remove the orphaned collider that floats.
    /// </summary>
    private void UpdateGrid()
    {
        if (!Dravelin_Network.IsHost)
            return;

        // Delete old colliders
        for (int i = transform.childCount, j = 0; j < i; j++)
        {
            // Each returned collider leaves this transform, so the first child is taken every
            // pass; the count is read once up front because childCount shrinks as objects go back
            // to the pool.
            PoolManager.ReturnObject(transform.GetChild(0).gameObject);
        }

        // The grid is rebuilt from scratch in blockParent space, so each call costs a full scan of
        // the raft bounds times the floor count.
        Vector3 startPosition = raftBounds.BottomLeft;
        // Move to starting position relative to blockParent
        startPosition = blockParent.InverseTransformPoint(startPosition);
        // Set it to our block grid position
        startPosition.y = 0;
        // A collider starts at the corner of a block
        // So we need to move it to the center of the block.
        // Otherwise our collider is not aligned with our grid.
        startPosition += (Vector3.forward * BlockCreator.HalfBlockSize) + (Vector3.right * BlockCreator.HalfBlockSize);

        // Width is rounded up before dividing, so a partial block at the edge still gets a column
        // scanned.
        int xAmount = (int)(Mathf.CeilToInt(raftBounds.Width) / BlockCreator.BlockSize);
        int zAmount = (int)(Mathf.CeilToInt(raftBounds.Length) / BlockCreator.BlockSize);

        // Current floor count + 1 for foundation
        for (int f = BlockCreator.FloorCount + 1, i = 0; i < f; i++)
        {
            Vector3 pos = startPosition;
            for (int x = 0; x < xAmount; x++)
            {
                GenerateColliderAbove(pos, zAmount, i);
                pos += Vector3.right * BlockCreator.BlockSize;
            }

            startPosition += Vector3.up * BlockCreator.HalfFloorHeight;
        }
    }

    private void SetYPosition()
    {
        Vector3 pos = body.position;
        pos.y = buoyancy.CenterPointY;
        body.MovePosition(pos);
    }

    /// <summary>
    /// Check if the grid contains this pos
    /// </summary>
    private bool ContainsGridPos(Vector3 pos)
    {
        // Positions are matched within 0.05 units rather than exactly, so float drift in
        // localPosition does not create duplicate grid entries.
        for (int i = 0; i < blocks.Count; i++)
        {
            Vector3 currentPos = blocks[i];
            float distance = Vector3.Distance(currentPos, pos);
            if (distance <= 0.05f)
                return true;
        }
        return false;
    }

    /// <summary>
    /// When we remove a box we want to make sure we rebuild our collider.
    /// </summary>
    private bool RemoveGridPos(Vector3 pos)
    {
        // Every entry within tolerance is removed, with i stepped back after RemoveAt so the
        // element shifted into slot i is still checked.
        bool removed = false;
        for (int i = 0; i < blocks.Count; i++)
        {
            Vector3 currentPos = blocks[i];
            float distance = Vector3.Distance(currentPos, pos);
            if (distance <= 0.05f)
            {
                blocks.RemoveAt(i);
                i--;
                removed = true;
            }
        }
        return removed;
    }

    /// <summary>
    /// Checks if there is a block above. If there is a block it updates the pos according
    /// to the blocksize so our colliders are only placed where we have blocks.
    /// </summary>
    private void GenerateColliderAbove(Vector3 startPosition, int lengthCount, int floor)
    {
        int count = 0;

        // Make sure we are positioned at the correct floor height
        startPosition.y = floor * BlockCreator.HalfFloorHeight;

        Vector3 pos = startPosition;
        Vector3 colliderStartPos = Vector3.positiveInfinity;
        // One extra step past lengthCount makes the last cell always empty, so a run that reaches
        // the far edge is still closed and emitted.
        for (int i = 0; i < lengthCount + 1; i++)
        {
            if (ContainsGridPos(pos))
            {
                count++;
                // Make sure we don't overwrite the starting position of our collider
                if (count == 1)
                    colliderStartPos = pos;
            }
            else if (count >= 1)
            {
                GameObject gameObject = poolManager.GetObject(colliderPoolName);
                BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();

                float colliderSizeY = floor == 0
                                    ? foundationSizeY   // If we are at the foundation floor use foundationSizeY
                                    : floorSizeY;       // If not we are on a floor and use floor size

                // A run of 3 blocks with BlockSize 1.5 gives a collider 4.5 long, centred 1.5
                // forward of the first block's centre.
                float colliderSizeZ = count * BlockCreator.BlockSize;
                Vector3 finalPos = colliderStartPos + Vector3.forward * ((colliderSizeZ / 2f) - BlockCreator.HalfBlockSize);

                boxCollider.size = new Vector3(BlockCreator.BlockSize, colliderSizeY, colliderSizeZ);
                // The centre is dropped by half the height so the top face sits at the block's
                // floor level and the box extends downward.
                boxCollider.center = new Vector3(0, -colliderSizeY / 2f, 0);

                gameObject.transform.SetParent(transform);
                // Make sure it aligns with grid
                gameObject.transform.localPosition = finalPos;
                gameObject.transform.localEulerAngles = Vector3.zero;
                gameObject.SetActive(true);
                count = 0;
            }
            else
            {
                count = 0;
            }

            pos += Vector3.forward * BlockCreator.BlockSize;
        }
    }

    private void OnAddWalkableBlock(Block block, bool replicating)
    {
        if (block == null)
            return;

        // Blocks are keyed by local position, which matches the blockParent-relative grid built in
        // UpdateGrid.
        Vector3 pos = block.transform.localPosition;
        if (!ContainsGridPos(pos))
        {
            blocks.Add(pos);
            // Replicated adds only record the position; the colliders are rebuilt on the next
            // non-replicated change or Initialize call.
            if (!replicating)
                UpdateGrid();
        }
    }

    private void OnRemoveWalkableBlock(Block block, bool replicating)
    {
        if (block == null)
            return;

        Vector3 pos = block.transform.localPosition;
        // The rebuild only runs when something was actually removed, so removing an untracked
        // block costs nothing.
        if (RemoveGridPos(pos))
            if (!replicating)
                UpdateGrid();
    }
}
