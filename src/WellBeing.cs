/// <summary>
/// A two-valued rating, with Bad as 0 and Good as 1.
/// </summary>
public enum WellBeing
{
	Bad,
	Good
}
