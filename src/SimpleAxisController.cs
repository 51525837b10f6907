/*
 * Each physics step copies the target's position onto this object only along axes whose follow
 * flag is set, keeping its own coordinate on the others; with no target nothing moves.
 */
using UnityEngine;

public class SimpleAxisController : MonoBehaviour
{

    public Transform target;
    public bool followX;
    public bool followY;
    public bool followZ;

    void FixedUpdate()
    {
        if (target)
        {
            Vector3 newPosition = target.position;
            if (!followX)
            {
                newPosition.x = transform.position.x;
            }
            if (!followY)
            {
                newPosition.y = transform.position.y;
            }
            if (!followZ)
            {
                newPosition.z = transform.position.z;
            }
            transform.position = newPosition;
        }
    }
}
