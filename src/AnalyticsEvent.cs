/// <summary>
/// Declares no named values, so its only value is zero.
/// </summary>
public enum AnalyticsEvent
{
}
