/*
 * Brush material whose AddVertex does nothing and whose MakeMesh yields null.
 */
using UnityEngine;
namespace Brasanix
{
    public class Liquid : BrushMaterial
    {
        public override void AddVertex(float vx, float vy, float vz, float nx, float ny, float nz, float length, float uv, Brush brush)
        {
        }
        public override Mesh MakeMesh()
        {
            return null;
        }

    }
}
