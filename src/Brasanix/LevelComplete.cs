/*
 * Serializable integer tuning values for level completion. Most come as min/max pairs for the
 * three offers, the market and the price, and two more set the ads multiples (default and bonus).
 */
using System;

namespace Brasanix
{
    [Serializable]
    public class LevelComplete
    {
        public int offer_1_min;
        public int offer_1_max;
        public int offer_2_min;
        public int offer_2_max;
        public int offer_3_min;
        public int offer_3_max;
        public int market_min_low;
        public int market_min_high;
        public int market_max_low;
        public int market_max_high;
        public int price_min;
        public int price_max;
        public int ads_multiple_default;
        public int ads_multiple_bonus;
    }
}
