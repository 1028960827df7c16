/*
 * Component with no logic that only exposes public MeshFilter and MeshRenderer references.
 */
using UnityEngine;

namespace Brasanix
{
    public class Drawing : MonoBehaviour
    {
        public MeshFilter meshFilter;
        public MeshRenderer meshRenderer;
    }
}
