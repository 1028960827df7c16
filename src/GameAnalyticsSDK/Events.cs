/*
 * GameAnalytics enums for ad actions, error severity, progression status and resource flow. Each
 * one starts with Undefined, so its default value 0 means Undefined.
 */
namespace GameAnalyticsSDK
{
    public enum GAAdAction
    {
        Undefined,
        Clicked,
        Show,
        FailedShow,
        RewardReceived,
        Request,
        Loaded
    }

    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    }

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    }

    public enum GAResourceFlowType
    {
        Undefined, Source, Sink
    }
}
