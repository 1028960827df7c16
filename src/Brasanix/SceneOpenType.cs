using System;

namespace Brasanix
{
	// Token: 0x0200006E RID: 110
	public enum SceneOpenType
	{
		// Token: 0x04000297 RID: 663
		Single,
		// Token: 0x04000298 RID: 664
		Additive
	}
}
