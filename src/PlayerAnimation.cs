/// <summary>
/// SetAnimation fires each one as a trigger named without the Trigger_ prefix.
/// </summary>
public enum PlayerAnimation
{
	Trigger_GrabItem,
	Trigger_ItemHitTrigger,
	Trigger_Jump
}
