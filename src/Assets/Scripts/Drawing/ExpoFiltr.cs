/// <summary>
/// A plain class with no members, so instances hold no state.
/// </summary>
public class ExpoFiltr
{
}
