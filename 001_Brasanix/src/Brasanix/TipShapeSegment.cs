using System;
using UnityEngine;

namespace Brasanix
{
	// Token: 0x02000090 RID: 144
	[Serializable]
	public class TipShapeSegment
	{
		// Token: 0x0400032D RID: 813
		public Vector2[] points;

		// Token: 0x0400032E RID: 814
		public Vector2[] normals;

		// Token: 0x0400032F RID: 815
		public float[] uvs;
	}
}
