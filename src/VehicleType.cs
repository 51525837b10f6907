/// <summary>
/// Truck models in truck-name order; none is -1, so accelo is 0.
/// </summary>
public enum VehicleType {
	none = -1,
	accelo,
	atego,
	atron,
	axor,
	actros,
	mb1518
}
