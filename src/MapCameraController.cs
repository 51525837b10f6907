/*
 * Keeps the minimap camera 400 units above the player's truck each physics step and turns it with
 * the truck. Zeroing the quaternion's x and z components drops the truck's tilt around those axes.
 */
using UnityEngine;

public class MapCameraController : MonoBehaviour {

	void Start () {
		
	}
	
	void FixedUpdate () {

		if (GameController.GetVehicle() != null) {

			Vector3 newPosition = GameController.GetVehicle ().transform.position;
			newPosition.y = 400;
			transform.position = newPosition;

			Quaternion newRotation = GameController.GetVehicle ().transform.rotation;
			newRotation.x = 0;
			newRotation.z = 0;
			transform.rotation = newRotation;
		}
	}
}
