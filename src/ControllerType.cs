/// <summary>
/// Names two controller kinds; Ground is the zero value, so it is the default.
/// </summary>
public enum ControllerType
{
	Ground,
	Water
}
