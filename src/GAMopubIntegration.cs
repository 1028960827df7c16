/*
 * Hands the caller's callback to AdNetwork as its impression-tracked handler.
 */
using System;

public class GAMopubIntegration
{
    public static void ListenForImpressions(Action<string> callback)
    {
        AdNetwork.ImpressionTracked = callback;
    }
}
