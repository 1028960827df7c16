namespace Brasanix
{
    // Token: 0x0200007F RID: 127
    internal class MiniXPromoManager : Singleton<MiniXPromoManager>
    {
    }
}
