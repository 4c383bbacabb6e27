/*
 * Each frame, moves this object to the followed object's position plus fixed per-axis offsets, and
 * does nothing while no target is set.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{

    public GameObject objectToFollow;

    public float xOffset;
    public float yOffset;
    public float zOffset;

    void Update()
    {
        if (objectToFollow == null)
        {
            return;
        }
        float x = objectToFollow.transform.position.x + xOffset;
        float y = objectToFollow.transform.position.y + yOffset;
        float z = objectToFollow.transform.position.z + zOffset;

        // Only position is set, so this object keeps its own rotation.
        transform.position = new Vector3(x, y, z);
    }

}
