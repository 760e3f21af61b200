/// <summary>
/// Which menu is open; Pickup ignores Interact unless this is None.
/// </summary>
public enum MenuType
{
	None,
	PauseMenu,
	PaintMenu
}
