using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    public class LevelSelect : MonoBehaviour
    {
        [SerializeField] private Dropdown dropdown;

        // Start is called before the first frame update
        void Start()
        {
        }

        /// <summary>
        /// index is the zero-based position of the picked dropdown option.
        /// </summary>
        public void OnValueChange(int index)
        {
        }
    }
}
