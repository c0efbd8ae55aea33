/// <summary>
/// Four direction values named for the truck, numbered 0 to 3.
/// </summary>
public enum DurectionTruck {
	up,
	down,
	left,
	right
}
