namespace Brasanix
{
    // Token: 0x02000074 RID: 116
    internal class UIGlobal : Scene
    {
    }
}
