/// <summary>
/// The three truck parts a decal can be placed on.
/// </summary>
public enum DecalPosition {
	door,
	hood,
	bumper
}
