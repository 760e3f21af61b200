/// <summary>
/// Enum with one value, Default, which is also its zero value.
/// </summary>
public enum DPS
{
	Default
}
