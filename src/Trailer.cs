/*
 * Keeps a trailer's physics and visuals in step. Start moves the center of mass to the marker's
 * position, and each physics step copies every wheel collider's pose onto its wheel mesh.
 */
using UnityEngine;

public class Trailer : MonoBehaviour {
    public Rigidbody localRigidbody;
    public Transform centerOfMass;
    public Transform connectionPoint;

    public WheelCollider wheelAux;
    public Transform[] listOfWheels;
    public WheelCollider[] listOfWheelColliders;

    private void Start() {
        SetupCenterOfMass();
    }

    private void SetupCenterOfMass() {
        this.localRigidbody.centerOfMass = this.centerOfMass.localPosition;
    }

    private void FixedUpdate() {
        Vector3 position;
        Quaternion rotation;
        // Meshes and colliders are paired by index, so listOfWheelColliders needs at least as many
        // entries as listOfWheels.
        for (int i = 0; i < listOfWheels.Length; i++) {
            listOfWheelColliders[i].GetWorldPose(out position, out rotation);

            listOfWheels[i].transform.position = position;
            listOfWheels[i].transform.rotation = rotation;
        }

        if (wheelAux) {
            wheelAux.motorTorque = 0.0001f;
        }
    }
}
