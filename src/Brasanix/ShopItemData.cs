using System;

namespace Brasanix
{
    // Token: 0x020000B9 RID: 185
    [Serializable]
    internal class ShopItemData
    {
        // Token: 0x040003E9 RID: 1001
        public string id;

        // Token: 0x040003EA RID: 1002
        public string image;
    }
}
