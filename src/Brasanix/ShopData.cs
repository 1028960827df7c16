using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    // Token: 0x020000BB RID: 187
    internal class ShopData : MonoBehaviour
    {
		
        // Token: 0x040003EE RID: 1006
        public List<CharacterSkin> characterSkins;
    }
}
