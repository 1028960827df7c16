/*
 * Component exposing an Inspector-assignable array of tip shape segments.
 */
using UnityEngine;

namespace Brasanix
{
    public class BrushTip : MonoBehaviour
    {
        public TipShapeSegment[] segments;
    }
}
