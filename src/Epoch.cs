using System;

/// <summary>
/// Whole seconds since 1970-01-01 UTC, read from the real clock; TimedAdsManager keeps its ad
/// interval in PlayerPrefs with these.
/// </summary>
public static class Epoch
{
    public static int Current()
    {
        return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public static int SecondsElapsed(int then)
    {
        return Current() - then;
    }
}
