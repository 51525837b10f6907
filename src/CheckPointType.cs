/// <summary>
/// The two kinds of checkpoint a mission can place on the route.
/// </summary>
public enum CheckPointType {
	Grip,
	Delivery
}
