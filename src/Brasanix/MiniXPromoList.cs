using System;
using System.Collections.Generic;

namespace Brasanix
{
    // Token: 0x0200007E RID: 126
    [Serializable]
    internal class MiniXPromoList
    {
        // Token: 0x040002E9 RID: 745
        public List<MiniXPromoItem> items;
    }
}
