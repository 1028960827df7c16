/*
 * Serializable holder of two integer bounds for the gems collected when a cup is completed.
 */
using System;

namespace Brasanix
{
    [Serializable]
    public class CupComplete
    {
        public int gem_collect_min;
        public int gem_collect_max;
    }
}
