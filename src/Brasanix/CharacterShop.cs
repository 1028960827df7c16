/*
 * Serializable container that keeps skin prices as a list of integers.
 */
using System;
using System.Collections.Generic;

namespace Brasanix
{
    [Serializable]
    public class CharacterShop
    {
        public List<int> skin_prices;
    }
}
