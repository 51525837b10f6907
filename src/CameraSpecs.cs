/*
 * Stores per-vehicle camera setup: one serializable CameraInfo per camera type with field of view,
 * distance, height and damping values, Trailer-suffixed alternatives for three of them, and
 * references to external and internal cabin objects.
 */
using UnityEngine;

[System.Serializable]
public class CameraInfo {
    public VehicleCameraType cameraType;
    public Transform target;
    public float fieldOfView = 40.0f;
    public float fieldOfViewTrailer = 60.0f;
    public float distance = 14.0f;
    public float distanceTrailer = 14.0f;
    public float height = 3.5f;
    public float heightTrailer = 14.0f;
    public float viewHeightRatio = 0.5f;
    public float heightDamping = 4.35f;
    public float rotationDamping = 3.0f;
    public float velocityDamping = 8.0f;
    public float orbitMinDistance = 3.8f;
    public float orbitMinVerticalAngle = 1.8f;
};

public class CameraSpecs : MonoBehaviour {

	// Cabin Reference Settings
	public GameObject cabinExternal;
	public GameObject cabinInternal;
	
	// Camera Assignment Settings					
	public CameraInfo[] listOfCamerasInfo;
}
