/*
 * Base component pairing a serialized material with a brush; its virtual AddVertex does nothing
 * and its MakeMesh returns null.
 */
using UnityEngine;
namespace Brasanix
{
    public class BrushMaterial : MonoBehaviour
    {
        [SerializeField] private Material material;
        [SerializeField] private Brush brush;
        public Material Material => material;
        public Brush Brush => brush;
        public virtual void AddVertex(float vx, float vy, float vz, float nx, float ny, float nz, float length, float uv, Brush brush) { }
        public virtual Mesh MakeMesh() { return null; }
    }
}
