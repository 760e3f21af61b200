/*
 * Keeps an Obi rope stretched between a start and an end handle. Each frame while the object is
 * active, it measures the distance between the handles and multiplies it by particlesPerMeter to
 * get a target rest length. It resizes the rope through the cursor and sets the vertical UV scale
 * from the unscaled distance. Setting the start position or reparenting a handle shows the rope
 * first, but setting the end position does not.
 */
using Obi;
using UnityEngine;

public class Rope2 : MonoBehaviour
{
    [SerializeField] private ObiRope rope;
    [SerializeField] private ObiRopeCursor cursor;
    [SerializeField] private Transform startHandle, endHandle;

    [SerializeField] private float particlesPerMeter = 1;
    [SerializeField] private float UVPerMeter = 1;

    public bool Visible => gameObject.activeSelf;

    private void Update()
    {
        if (!gameObject.activeInHierarchy)
            return;

        // Resizing waits until the rope uses at least two particles.
        if (rope.UsedParticles < 2)
            return;

        var newLength = Vector3.Distance(startHandle.position, endHandle.position);

        var newLength2 = newLength * particlesPerMeter;

        // Handles 3 m apart with particlesPerMeter 2 give a target of 6, and the resize runs only
        // when that target differs exactly from the current rest length.
        if (rope.RestLength != newLength2)
        {
            cursor.ChangeLength(newLength2);
        }

        var uvScale = rope.uvScale;
        uvScale.y = newLength * UVPerMeter;
        rope.uvScale = uvScale;
    }

    public void Show()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }
    public void Hide()
    {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
    }

    public void SetStartPosition(Vector3 position)
    {
        Show();
        startHandle.position = position;
    }
    public void SetEndPosition(Vector3 position)
    {
        endHandle.position = position;
    }

    public void SetParentAndPos(int index, Transform transformToFollow)
    {
        Show();
        // Index 0 picks the start handle, and any other value picks the end handle.
        var handleToSet = index == 0 ? startHandle : endHandle;
        if (handleToSet.parent == transformToFollow)
            return;

        handleToSet.SetParent(transformToFollow);

        // A non-null parent snaps the handle onto its origin.
        if (transformToFollow != null && handleToSet.localPosition != Vector3.zero)
        {
            handleToSet.localPosition = Vector3.zero;
        }
    }
}
