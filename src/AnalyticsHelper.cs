/*
 * Sends an analytics custom event named by the enum value's text.
 */
using UnityEngine.Analytics;

public class AnalyticsHelper
{
	public static void CustomEvent(AnalyticsEvent analyticsEvent)
	{
		Analytics.CustomEvent(analyticsEvent.ToString());
	}
}
