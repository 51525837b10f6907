using UnityEngine;


public class RotateGameObject : MonoBehaviour {
	public Vector3 axisSpeed;

	// Update is called once per frame
	void Update () {
		// Degrees per second on each axis; scaling by deltaTime keeps the speed independent of
		// frame rate.
		transform.Rotate(axisSpeed * Time.deltaTime);
	}
}
