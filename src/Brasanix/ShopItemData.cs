/*
 * Serializable record of two strings, an id and an image.
 */
using System;

namespace Brasanix
{
    [Serializable]
    internal class ShopItemData
    {
        public string id;

        public string image;
    }
}
