using System;

namespace Brasanix
{
    // Token: 0x0200007D RID: 125
    [Serializable]
    internal class MiniXPromoItem
    {
    }
}
