/// <summary>
/// Stat kinds; the single entry is stat_build_paintCount.
/// </summary>
public enum StatType
{
	stat_build_paintCount
}
