/*
 * Draws a two-color quad behind the scene, in edit mode as well as in play. OnEnable runs Reset,
 * which creates the BackgroundGradient object once and sizes it from the camera. Reset then adds
 * the mesh components and builds the mesh through UpdateGradient. SetGradient, FadeTo and
 * SetGradientColor each rebuild that mesh on the same bgObj.
 */
using DG.Tweening;
using UnityEngine;

namespace Brasanix
{
    [ExecuteInEditMode]
    public class GradientBackground : MonoBehaviour
    {
        [SerializeField] private Camera camera;
        [SerializeField] private Gradient gradient;
        [SerializeField] private Shader shader;
        private GameObject bgObj;
        private Color color0;
        private Color color1;

        /// <summary>
        /// The quad spans -1 to 1, so its world size is twice the object's scale. Color0 sits on
        /// both x = -1 vertices and color1 on both x = 1 vertices, so the blend runs along local x.
        /// </summary>
        private Mesh CreateMesh(Color color0, Color color1)
        {
            Mesh mesh = new Mesh();
            mesh.vertices = new Vector3[]
            {
                new Vector3(-1, -1, 0),  // Left Bottom (WebGl Left Top)
                new Vector3(-1, 1, 0),   // Left Top    (WebGl Left Bottom)
                new Vector3(1, 1, 0),    // Right Top   (WebGl Right Bottom)
                new Vector3(1, -1, 0)    // Right Bottom (WebGl Right Top)
            };
            mesh.uv = new Vector2[]
            {
                new Vector2(0f, 0f),
                new Vector2(0f, 1f),
                new Vector2(1f, 1f),
                new Vector2(1f, 0f)
            };
            mesh.colors = new Color[]
            {
                color0,
                color0,
                color1,
                color1
            };
            mesh.triangles = new int[]
            {
                0, 1, 2,
                0, 2, 3
            };
            mesh.UploadMeshData(false);
            return mesh;
        }

        private void OnEnable()
        {
            Reset();
        }

        private void Reset()
        {
            CreateOrGetBackgroundObject();
            CreateMeshRenderer();
        }

        /// <summary>
        /// Only the first call creates and sizes the object. Later calls return the cached bgObj,
        /// so camera changes after creation are not applied here.
        /// </summary>
        private GameObject CreateGradientObject(float distance)
        {
            if (bgObj)
                return bgObj;
            bgObj = new GameObject() { name = "BackgroundGradient" };
            if (!camera)
                return bgObj;
            float height;
            float aspect;
            if (camera.orthographic)
            {
                // orthographicSize is half the view height, so this gives 1.5 view heights. Size 5
                // gives 15, and the 2-unit quad then spans 30 units.
                height = camera.orthographicSize * 3f;
                aspect = camera.aspect;
            }
            else
            {
                // Twice the view height at that distance. Distance 10 and fov 60 give 2 × 10 ×
                // 0.577 × 2 ≈ 23.1.
                height = 2f * distance * Mathf.Tan(camera.fieldOfView * Mathf.Deg2Rad * 0.5f) * 2;
                aspect = camera.aspect;
            }
            // Turning 180° about z swaps left and right, putting color0 on the world-space right.
            bgObj.transform.rotation = Quaternion.Euler(0, 0, 180);
            bgObj.transform.localScale = new Vector3(height * aspect, height, 0);
            return bgObj;
        }

        private void CreateOrGetBackgroundObject()
        {
            if (!camera)
            {
                CreateGradientObject(0);
                return;
            }
            CreateGradientObject(Vector3.Distance(camera.transform.position, Vector3.zero));
        }

        protected virtual void CreateMeshRenderer(Transform _transform = null)
        {
            // Reset passes no transform, so on that path only the component checks below run.
            if (_transform != null)
            {
                BrasanixUtils.CreateMeshRendererObject( bgObj.transform, out MeshFilter filter, out MeshRenderer renderer);
                shader = Shader.Find("UI/Hidden/GradientShader");
                renderer.sharedMaterial = new Material(shader);
            }
            
            if(!bgObj.GetComponent<MeshFilter>())
                bgObj.AddComponent<MeshFilter>();

            if(!bgObj.GetComponent<MeshRenderer>())
                bgObj.AddComponent<MeshRenderer>();
            UpdateGradient();
        }

        public void UpdateGradient()
        {
            MeshFilter filter = bgObj.GetComponent<MeshFilter>();
            MeshRenderer renderer = bgObj.GetComponent<MeshRenderer>();
            renderer.sortingOrder = -1;
            SetMeshLocalScale();
            // Only the two ends are sampled, and keys between them never show, since the quad
            // blends just its vertex colors.
            color0 = gradient.Evaluate(0);
            color1 = gradient.Evaluate(1);
            filter.mesh = CreateMesh(color0, color1);
        }

        private void SetMeshLocalScale()
        {
            // Canvas Mesh Scale Setting
            var canvas = GetComponent<Canvas>();
            if (canvas != null && canvas.renderMode == RenderMode.WorldSpace && canvas.worldCamera != null)
            {
                var rt = bgObj.transform.localScale;
                // Unlike at creation, this is the plain view height at the origin distance, not
                // doubled. It is divided by this component's scale.
                float height = Vector3.Distance(canvas.worldCamera.transform.position, Vector3.zero) * 2 * Mathf.Tan(canvas.worldCamera.fieldOfView * Mathf.Deg2Rad * 0.5f);
                float aspect = canvas.worldCamera.aspect;
                rt.x = height * aspect/ transform.localScale.x;
                rt.y = height / transform.localScale.y;
                bgObj.transform.localScale = rt;
            }
        }
        public void SetGradient(Gradient gradient)
        {
            this.gradient = gradient;
            UpdateGradient();
        }
        
        public void FadeTo(Gradient gradient)
        {
            var newColor0 = gradient.Evaluate(0);
            // The start colors are copied into locals here, so every step lerps from the same
            // start even though SetGradientColor overwrites the fields.
            var color0 = this.color0;
            var newColor1 = gradient.Evaluate(1);
            var color1 = this.color1;
           
            void fade(float t)
            {
                SetGradientColor(Color.Lerp(color0, newColor0, t), Color.Lerp(color1, newColor1, t));
            }
            fade(0);
            // fade(0) shows the start at once, and the tween then drives t from 0 to 1 over 0.35
            // seconds with this component as target. The gradient field stays unchanged, so a
            // later UpdateGradient uses the old gradient.
            DOTween.To(fade, 0f, 1f, 0.35f).SetTarget(this);
        }

        public void SetGradientColor(Color color0, Color color1)
        {
            this.color0 = color0;
            this.color1 = color1;
            // A new mesh is built and assigned on every call, which means once per tween step
            // during a fade.
            bgObj.GetComponent<MeshFilter>().mesh = CreateMesh(this.color0, this.color1);
        }
    }
}
