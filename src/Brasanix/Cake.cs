/*
 * Cake holds one cake's serialized meshes, textures and colours and pushes them onto a
 * CakeRenderer in its children. Awake finds that renderer, assigns the cake, shadow and collider
 * meshes, then calls UpdateColors; Disk and UpdateColors depend on that lookup having happened.
 */
using UnityEngine;
namespace Brasanix
{
    /// <summary>
    /// Awake also runs in the editor, so the assigned meshes and colours show outside play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class Cake : MonoBehaviour
    {
        [SerializeField] private CakeSurface[] surfaces;
        [SerializeField] private Vector3 cameraPosition;
        [SerializeField] private float size;
        [SerializeField] private Mesh cakeMesh;
        [SerializeField] private Mesh shadowMesh;
        [SerializeField] private Mesh colliderMesh;
        [SerializeField] private Vector2 cakeTextureScale;
        [SerializeField] private Vector2 cakeTextureOffset;
        [SerializeField] private Vector2 toppingTextureScale;
        [SerializeField] private Vector2 toppingTextureOffset;
        [SerializeField] private Texture cakeTexture;
        [SerializeField] private Color cakeColor;
        [SerializeField] private Texture toppingTexture;
        [SerializeField] private Color toppingColor;
        [SerializeField] private Color diskColor;

        private CakeRenderer cakeRenderer;

        /// <summary>
        /// Disk and UpdateColors read cakeRenderer, which Awake takes from below the cake.
        /// </summary>
        public MeshRenderer Disk => cakeRenderer.Disk;
        public float Size => size;
        public Vector3 CameraPosition => cameraPosition;
        public CakeSurface[] Surfaces => surfaces;

        private void Awake()
        {
            // If no CakeRenderer is found, the field stays null and the mesh assignments below
            // throw.
            cakeRenderer = GetComponentInChildren<CakeRenderer>();
            // The mesh assets are referenced rather than copied, so every cake using one draws the
            // same data.
            cakeRenderer.CakeMesh.sharedMesh = cakeMesh;
            cakeRenderer.ShadowMesh.sharedMesh = shadowMesh;
            cakeRenderer.MeshCollider.sharedMesh = colliderMesh;
            UpdateColors();
        }

        /// <summary>
        /// Accessing .material gives each cake its own material instance, so shared materials are
        /// left untouched.
        /// </summary>
        public void UpdateColors()
        {
            cakeRenderer.Cake.material.mainTexture = cakeTexture;
            cakeRenderer.Cake.material.color = cakeColor;
            cakeRenderer.Cake.material.mainTextureScale = cakeTextureScale;
            cakeRenderer.Cake.material.mainTextureOffset = cakeTextureOffset;
            // The disk only takes a colour; its texture is left as it is.
            cakeRenderer.Disk.material.color = diskColor;
        }
    }
}
