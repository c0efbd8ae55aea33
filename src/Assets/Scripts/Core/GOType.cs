/// <summary>
/// Five object kinds: line, star, figure, truck, cargo, numbered 0 to 4.
/// </summary>
public enum GOType {
	line,
	star,
	figure,
	truck,
	cargo
}
