using System.Collections.Generic;

/// <summary>Keeps the player's stats (counts toward achievements).</summary>
public static class AchievementHandler
{
	public static int Stat_build_paintCount;

	public static Dictionary<StatType, int> stats = new Dictionary<StatType, int>();

	public static void SetStat(StatType stat, int value)
	{
		stats[stat] = value;
	}
}
