/// <summary>
/// Which of a binding's two keys is meant.
/// </summary>
public enum KeybindKey
{
	MainKey,
	AltKey
}
