// The camera buttons pass these values as their index.
public enum VehicleCameraType {
	first_person,
	smooth_follow,
	orbit,
	chopper_follow
}
