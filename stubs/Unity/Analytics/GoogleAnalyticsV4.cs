// Stand-in for Google Analytics (GoogleAnalyticsV4): events and screens printed to the console.
using System;

public class GoogleAnalyticsV4
{
	public static readonly GoogleAnalyticsV4 instance = new GoogleAnalyticsV4();

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.WriteLine("[Analytics] event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}

	public void LogScreen(string title)
	{
		Console.WriteLine("[Analytics] screen " + title);
	}
}
