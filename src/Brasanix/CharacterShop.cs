using System;
using System.Collections.Generic;

namespace Brasanix
{
    // Token: 0x02000055 RID: 85
    [Serializable]
    public class CharacterShop
    {
        // Token: 0x04000216 RID: 534
        public List<int> skin_prices;
    }
}
