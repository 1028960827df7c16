/*
 * Unity component holding a character skin list, editable in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    internal class ShopData : MonoBehaviour
    {
        public List<CharacterSkin> characterSkins;
    }
}
