/// <summary>How well the local player is doing; a bad factor slows it down. Set by the local <see cref="PlayerStats"/>.</summary>
public static class Stat_WellBeing
{
	public static WellBeing Factor = WellBeing.Good;

	public static float groundSpeedMultiplier = 0.5f;
	public static float swimSpeedMultiplier = 0.5f;
}
