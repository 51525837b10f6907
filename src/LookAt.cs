/*
 * Each frame turns the object to face target, then sets each locked Euler angle to zero. With
 * lockX set, a target above the object still leaves the rotation level, so the object turns only
 * around y.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public Transform target;
    public bool      lockX;
    public bool      lockY;
    public bool    lockZ;

    void    Update ()
    {
        if (target != null)
            transform.LookAt(target);

        if (lockX == true || lockY == true || lockZ == true)
        {
            // The locks act on the resulting rotation, so they apply even when target is null.
            Vector3 _rotation = transform.eulerAngles;

            if (lockX == true)
                _rotation.x = 0.0f;

            if (lockY == true)
                _rotation.y = 0.0f;

            if (lockZ == true)
                _rotation.z = 0.0f;

            transform.eulerAngles = _rotation;
        }
    }
}
