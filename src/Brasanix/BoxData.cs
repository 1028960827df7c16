/*
 * Editor-creatable asset that holds an array of box strings.
 */
using UnityEngine;

namespace Brasanix
{
    [CreateAssetMenu(menuName = "BrasanixDraw/Box Data")]
    public class BoxData : ScriptableObject
    {
        public string[] boxes;
    }
}
