/*
 * Serializable wrapper that holds a list of MiniXPromoItem entries in one items field.
 */
using System;
using System.Collections.Generic;

namespace Brasanix
{
    [Serializable]
    internal class MiniXPromoList
    {
        public List<MiniXPromoItem> items;
    }
}
