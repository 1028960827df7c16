/*
 * Holds serialized references to a cake's two mesh renderers, two mesh filters and mesh collider,
 * exposed through read-only properties.
 */
using UnityEngine;
namespace Brasanix
{
    public class CakeRenderer : MonoBehaviour
    {
        [SerializeField] private MeshRenderer cake;
        [SerializeField] private MeshRenderer disk;
        [SerializeField] private MeshFilter cakeMesh;
        [SerializeField] private MeshFilter shadowMesh;
        [SerializeField] private MeshCollider meshCollider;

        public MeshRenderer Cake => cake;
        public MeshRenderer Disk => disk;
        public MeshFilter CakeMesh => cakeMesh;
        public MeshFilter ShadowMesh => shadowMesh;
        public MeshCollider MeshCollider => meshCollider;
    }
}
