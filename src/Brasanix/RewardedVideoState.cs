namespace Brasanix
{
	// Token: 0x0200004A RID: 74
	internal enum RewardedVideoState
	{
		// Token: 0x040001C9 RID: 457
		Closed,
		// Token: 0x040001CA RID: 458
		NotReady,
		// Token: 0x040001CB RID: 459
		Failed,
		// Token: 0x040001CC RID: 460
		Watched,
		Revise,
		SkipFrosting
	}
}
