/*
 * Places the main camera every frame around a target truck, in one of four modes. SetupCamera
 * picks the target and reads the CameraSpecs on it. It switches the cabin models, copies the
 * matching CameraInfo into the follow and orbit settings, and seeds the smoothing state.
 * LateUpdate then moves the camera according to cameraType, using that state. First-person mode
 * moves nothing until SetupCamera has found a CameraInfo, because that mode reads cameraInfo.
 */
using UnityEngine;

public class VehicleCameraController : MonoBehaviour {

	public Camera targetCamera;
	public VehicleCameraType cameraType;
	public Transform target;

	public CameraSmoothFollowSettings smoothFollow = new CameraSmoothFollowSettings();
	public CameraOrbitSettings orbit = new CameraOrbitSettings();
	public CameraChopperFollowSettings chopperFollow = new CameraChopperFollowSettings();

	/// <summary>
	/// The CameraSpecs entry that matches cameraType; it stays null until SetupCamera finds one,
	/// and while it is null first-person mode leaves the camera where it is.
	/// </summary>
	private CameraInfo cameraInfo;
	/// <summary>
	/// Smoothed heading and height for smooth_follow, kept between frames so the camera eases
	/// toward the truck instead of snapping to it.
	/// </summary>
	private Quaternion followRotation = Quaternion.identity;
	private float followHeight;
	/// <summary>
	/// Orbit angles in degrees and distance in world units; inside this class only SetupCamera sets
	/// them, and LateUpdate re-clamps pitch and distance every frame.
	/// </summary>
	private float orbitYaw;
	private float orbitPitch;
	private float orbitDistance;

	// A null target keeps the current one.
	public void SetupCamera(VehicleCameraType type, Transform newTarget) {
		// Forwards with the arguments swapped, so both overloads behave the same.
		SetupCamera(newTarget, type);
	}

	public void SetupCamera(Transform newTarget, VehicleCameraType type) {
		cameraType = type;
		if(newTarget != null){
			target = newTarget;
		}
		// Cleared first so that a failed lookup below leaves no stale entry from the previous
		// truck.
		cameraInfo = null;
		if(target == null){
			return;
		}

		CameraSpecs specs = target.GetComponent<CameraSpecs>();
		if(specs == null){
			return;
		}
		// The inside cabin shows only in first person; the outside cabin shows in the other three
		// modes.
		specs.cabinInternal.SetActive(type == VehicleCameraType.first_person);
		specs.cabinExternal.SetActive(type != VehicleCameraType.first_person);

		// The first entry whose cameraType matches wins, and any later duplicates are ignored.
		foreach(CameraInfo info in specs.listOfCamerasInfo){
			if(info.cameraType == type){
				cameraInfo = info;
				break;
			}
		}
		if(cameraInfo == null){
			return;
		}

		targetCamera.fieldOfView = cameraInfo.fieldOfView;

		smoothFollow.distance = cameraInfo.distance;
		smoothFollow.height = cameraInfo.height;
		smoothFollow.viewHeightRatio = cameraInfo.viewHeightRatio;
		smoothFollow.heightDamping = cameraInfo.heightDamping;
		smoothFollow.rotationDamping = cameraInfo.rotationDamping;
		smoothFollow.velocityDamping = cameraInfo.velocityDamping;

		// Orbit reuses the follow distance; maxDistance and maxVerticalAngle keep whatever values
		// the settings already hold.
		orbit.distance = cameraInfo.distance;
		orbit.minDistance = cameraInfo.orbitMinDistance;
		orbit.minVerticalAngle = cameraInfo.orbitMinVerticalAngle;

		// Follow and orbit start behind the truck.
		followRotation = Quaternion.Euler(0, target.eulerAngles.y, 0);
		followHeight = target.position.y + smoothFollow.height;
		orbitYaw = target.eulerAngles.y;
		// Pitch keeps its last value and is only pulled into the new range; for example, a pitch
		// of 5 with a minimum of 10 becomes 10.
		orbitPitch = Mathf.Clamp(orbitPitch, orbit.minVerticalAngle, orbit.maxVerticalAngle);
		orbitDistance = Mathf.Clamp(orbit.distance, orbit.minDistance, orbit.maxDistance);
	}

	void LateUpdate() {
		if(target == null){
			return;
		}

		Transform cameraTransform = targetCamera.transform;

		switch(cameraType){
		case VehicleCameraType.first_person:
			if(cameraInfo != null){
				cameraTransform.position = cameraInfo.target.position;
				cameraTransform.rotation = cameraInfo.target.rotation;
			}
			break;

		case VehicleCameraType.smooth_follow:
			Quaternion wantedRotation = Quaternion.Euler(0, target.eulerAngles.y, 0);
			// Slerp with t = damping × deltaTime; with rotationDamping 3 at 60 frames per second,
			// t = 0.05, so each frame closes about 5% of the remaining angle.
			followRotation = Quaternion.Slerp(followRotation, wantedRotation, smoothFollow.rotationDamping * Time.deltaTime);
			followHeight = Mathf.Lerp(followHeight, target.position.y + smoothFollow.height, smoothFollow.heightDamping * Time.deltaTime);

			// The point distance units behind the truck along the smoothed heading, then lifted to
			// the smoothed height.
			Vector3 wantedPosition = target.position + followRotation * (Vector3.back * smoothFollow.distance);
			wantedPosition.y = followHeight;
			Vector3 position = wantedPosition;
			// With followVelocity set, the camera also lags in x and z; y is reset afterwards so
			// the height easing stays separate.
			if(smoothFollow.followVelocity){
				position = Vector3.Lerp(cameraTransform.position, wantedPosition, smoothFollow.velocityDamping * Time.deltaTime);
				position.y = followHeight;
			}
			cameraTransform.position = position;
			// Aims above the truck's pivot at height × viewHeightRatio; for example, height 5 and
			// ratio 0.5 aim 2.5 units up.
			cameraTransform.LookAt(target.position + Vector3.up * (smoothFollow.height * smoothFollow.viewHeightRatio));
			break;

		case VehicleCameraType.orbit:
			orbitPitch = Mathf.Clamp(orbitPitch, orbit.minVerticalAngle, orbit.maxVerticalAngle);
			orbitDistance = Mathf.Clamp(orbitDistance, orbit.minDistance, orbit.maxDistance);
			// Turns a point distance units behind the target by pitch, then by yaw, around the
			// target.
			cameraTransform.position = target.position + Quaternion.Euler(orbitPitch, orbitYaw, 0) * (Vector3.back * orbitDistance);
			cameraTransform.LookAt(target);
			break;

		case VehicleCameraType.chopper_follow:
			// Tracks the container's world position plus a fixed offset, not the target's
			// position.
			cameraTransform.position = chopperFollow.cameraContainer.transform.position + chopperFollow.positionVariation;
			cameraTransform.LookAt(target);
			break;
		}
	}
}
