/// <summary>
/// Static registry that holds one instance of a type for global access. Components set Value in
/// their Awake and other scripts read it.
/// </summary>
public static class ComponentManager<T>
{
	public static T Value;
}
