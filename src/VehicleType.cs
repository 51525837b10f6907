// cadillac shares accelo's value and follows it, so the value's name stays "accelo".
public enum VehicleType {
	none = -1,
	accelo,
	cadillac = accelo,
	atego,
	atron,
	axor,
	actros,
	mb1518
}
