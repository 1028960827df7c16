using UnityEngine;

namespace Brasanix
{
    // Token: 0x02000091 RID: 145
    public class BrushTip : MonoBehaviour
    {
        // Token: 0x04000330 RID: 816
        public TipShapeSegment[] segments;
    }
}
