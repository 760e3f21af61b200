/// <summary>
/// Shark life state; new sharks start Passive, OnDeath sets Dead.
/// </summary>
public enum SharkState
{
	Dead,
	DeadSink,
	Passive
}
