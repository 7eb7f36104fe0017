/// <summary>
/// The three sides something can belong to: red, blue or neither.
/// </summary>
public enum AllianceColor
{
	Red,
	Blue,
	Neutral
}
