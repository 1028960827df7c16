namespace Brasanix
{
    // Token: 0x0200004B RID: 75
    internal enum InterstitialState
    {
        // Token: 0x040001CE RID: 462
        NotReady,
        // Token: 0x040001CF RID: 463
        LoadFailed,
        // Token: 0x040001D0 RID: 464
        Available
    }
}
