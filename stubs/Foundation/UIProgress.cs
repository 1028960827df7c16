// Stand-in for Foundation's UI progress widget (Foundation.UI.UIProgress): holds a progress value.
using UnityEngine;

namespace Foundation.UI
{
    public class UIProgress : MonoBehaviour
    {
        public float Progress;
    }
}
