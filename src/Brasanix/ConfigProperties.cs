/*
 * Serializable container that groups the CharacterShop, LevelComplete, CupComplete and OpenChest
 * config sections into one object.
 */
using System;

namespace Brasanix
{
    [Serializable]
    public class ConfigProperties
    {
        public CharacterShop CharacterShop;
        public LevelComplete LevelComplete;
        public CupComplete CupComplete;
        public OpenChest OpenChest;
    }
}
