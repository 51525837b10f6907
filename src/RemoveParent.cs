/*
 * Moves this object to the scene root every time it is enabled.
 */
using UnityEngine;

public class RemoveParent : MonoBehaviour {

	void OnEnable () {
        transform.parent = null;
	}
}
