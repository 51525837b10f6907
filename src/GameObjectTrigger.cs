/*
 * Passes each trigger entry to the delegate assigned to onTriggerEnterDelegate, handing it the
 * other collider's GameObject, and ignores the event when none is assigned.
 */
using UnityEngine;
 
public class GameObjectTrigger : MonoBehaviour
{
    public delegate void OnTriggerEnterDelegate(GameObject GameObject);
    public OnTriggerEnterDelegate     onTriggerEnterDelegate;
     
    void    OnTriggerEnter(Collider other) 
    {
        if (onTriggerEnterDelegate != null)
            onTriggerEnterDelegate(other.gameObject);
    }
}
