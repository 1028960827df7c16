using System.Linq;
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
            dropdown.ClearOptions();
            dropdown.AddOptions(Enumerable.Range(1, LevelList.I.Count).Select(n => Level.LevelPrefix + n).ToList());
        }

        /// <summary>
        /// index is the zero-based position of the picked dropdown option.
        /// </summary>
        public void OnValueChange(int index)
        {
            // Restart's numbers from 2 on index the level list (0 and 1 are the other modes).
            SceneController.I.Find<GameplayScene>().Restart(index + 2);
        }
    }
}
