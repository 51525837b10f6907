/// <summary>
/// The two states a light can show: red or green.
/// </summary>
public enum LightStatus {
	red,
	green
}
