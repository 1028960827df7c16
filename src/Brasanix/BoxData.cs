using System.Runtime.CompilerServices;
using UnityEngine;

namespace Brasanix
{
    // Token: 0x0200008D RID: 141
    [CreateAssetMenu(menuName = "BrasanixDraw/Box Data")]
    public class BoxData : ScriptableObject
    {
        // Token: 0x04000321 RID: 801
        public string[] boxes;
    }
}
