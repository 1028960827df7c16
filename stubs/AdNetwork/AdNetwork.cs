// Stand-in for the ad network's SDK: an ad shows at once and reports it watched, and tracks an impression; as a full-screen
// ad over the game does, it ends the held touch. Fill = false (or AD_FILL=0 in the environment) turns fill off, so no ad
// is loaded and none shows.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static bool Fill = Environment.GetEnvironmentVariable("AD_FILL") != "0";
    public static Action<string> ImpressionTracked;

    public static bool Show(string format, string placement)
    {
        if (Fill)
        {
            Input.SetPointer(Input.mousePosition, false);
            ImpressionTracked?.Invoke($"{{\"adunit_format\":\"{format}\",\"placement\":\"{placement}\"}}");
        }
        return Fill;
    }
}
