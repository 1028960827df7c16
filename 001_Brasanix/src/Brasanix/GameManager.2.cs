namespace Brasanix
{
    // Token: 0x02000059 RID: 89
    internal class GameManager : Singleton<GameManager>
    {
    }
}
