/*
 * Keeps this object behind and above target, height up and distance back in the target's local
 * frame. Position and rotation are eased each late frame, or snapped when smoothRotation is off.
 */
using UnityEngine;

public class SmoothFollow3D : MonoBehaviour {
    public Transform target;
    public float distance = 3.0f;
    public float height = 3.0f;
    public float damping = 5.0f;
    public bool  smoothRotation = true;
    public float rotationDamping = 10.0f;

	// Use this for initialization
	void Start () { 
		// Forces smooth mode on, overriding the Inspector value.
		smoothRotation = true;
	}

	void LateUpdate () {
	   if (target){
			var wantedPosition = Vector3.zero;
			if (smoothRotation) {
				wantedPosition = target.TransformPoint(0, height, -distance);
				// t is deltaTime times damping, for example 0.02 × 5 = 0.1, which closes a tenth
				// of the gap per frame.
				transform.position = Vector3.Lerp (transform.position, wantedPosition, Time.deltaTime * damping);
				var wantedRotation = Quaternion.LookRotation(target.position - transform.position, target.up);
				transform.rotation = Quaternion.Slerp (transform.rotation, wantedRotation, Time.deltaTime * rotationDamping);
			} else {
				wantedPosition = target.TransformPoint(0, height, -distance);
				transform.position = wantedPosition;
				transform.LookAt (target, target.up);
			}
	   }
	}
}
