using System;
using System.Collections.Generic;

namespace Brasanix
{
	// Token: 0x02000058 RID: 88
	[Serializable]
	public class OpenChest
	{
		// Token: 0x04000227 RID: 551
		public List<int> manunal_prices;

		// Token: 0x04000228 RID: 552
		public float rate_top_price_is_gem;

		// Token: 0x04000229 RID: 553
		public int top_price_gem_min;

		// Token: 0x0400022A RID: 554
		public int top_price_gem_max;
	}
}
