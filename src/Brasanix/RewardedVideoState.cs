/*
 * Rewarded video results; UIGlobal counts only Watched as complete.
 */
namespace Brasanix
{
	internal enum RewardedVideoState
	{
		Closed,
		NotReady,
		Failed,
		Watched,
		Revise,
		SkipFrosting
	}
}
