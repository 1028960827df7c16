/*
 * Holds serializable chest pricing values: an int list, a rate and a gem range.
 */
using System;
using System.Collections.Generic;

namespace Brasanix
{
	[Serializable]
	public class OpenChest
	{
		public List<int> manunal_prices;

		public float rate_top_price_is_gem;

		public int top_price_gem_min;

		public int top_price_gem_max;
	}
}
