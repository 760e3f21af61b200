/// <summary>
/// Chooses which crosshair object CanvasHelper shows, matched to aimSprites by order.
/// </summary>
public enum AimSprite
{
	Default,
	Mineable
}
