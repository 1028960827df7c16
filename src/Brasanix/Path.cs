using System.Collections.Generic;
using UnityEngine;
using Foundation;

namespace Brasanix
{
    /// <summary>
    /// ExecuteInEditMode lets this component run in the editor as well as in play mode, so
    /// edit-time calls must not assume a running game.
    /// </summary>
    [ExecuteInEditMode]
    public class Path : MonoBehaviour
    {
        [SerializeField]
        protected Decorator decorator;

        /// <summary>
        /// Default guideline width in world units; the guidelineWidth field holds the width
        /// actually in use.
        /// </summary>
        private const float GUIDELINE_WIDTH = 0.1f;
        private float guidelineWidth;
        private Guideline guideline;

        /// <summary>
        /// Index into Points of the segment currently being traveled; segTraveledDistance is the
        /// distance covered within that segment.
        /// </summary>
        protected int iPoint;
        protected float segTraveledDistance;
        /// <summary>
        /// Frames drawn since Init.
        /// </summary>
        protected float iFrames;
        /// <summary>
        /// A circle path's radius; it also scales a Bezier path's spacing.
        /// </summary>
        public float Radius = 1;

        /// <summary>
        /// Finished once the traveled distance reaches the length.
        /// </summary>
        public bool Finished => TraveledDistance >= Length;
        /// <summary>
        /// These mesh buffers are static, so every Path instance shares them; only one guideline
        /// should be built at a time.
        /// </summary>
        public static List<Vector3> vertices = new List<Vector3>();
        public static List<Vector3> normals = new List<Vector3>();
        public static List<Vector2> uvs = new List<Vector2>();
        public static List<int> indices = new List<int>();
        public Vector2[] Points { get; protected set; }
        public float Length { get; protected set; }
        public float TraveledDistance { get; protected set; }
        public Vector2 CurrentPosition { get; protected set; }
        /// <summary>
        /// Touched, Ready and Auto are static and shared across all paths in the scene, not held
        /// per instance.
        /// </summary>
        public static bool Touched { get; set; }
        public static bool Ready { get; set; }
        public static bool Auto { get; set; }
        public GameObject Drawing { get; set; }
        public CakeSurface Surface { get; set; }
        public Guideline Line => guideline;
        public void SetDecorator(Decorator decorator)
        {
            this.decorator = decorator;
        }
        public Decorator Decorator => decorator;
        public void Init(bool preview = false)
        {
            iFrames = 0;
            InitInternal();
            Length = 0;
            for (int i = 1; i < Points.Length; i++)
                Length += Vector2.Distance(Points[i - 1], Points[i]);
            InitGuideline();
            SetTraveledDistance(0);
            if (preview)
                RefreshPreview();
        }
        internal void StartOver()
        {
            iFrames = 0;
            SetTraveledDistance(0);
        }
        public void BeginDecoration()
        {
            if (Drawing)
                Destroy(Drawing);
            Drawing = decorator.StartDecoration(this);
            PlaceDrawing(transform);
            SetTraveledDistance(TraveledDistance);
        }
        public void EndDecoration()
        {
            decorator.EndDecoration();
        }
        private void InitGuideline()
        {
            guidelineWidth = GUIDELINE_WIDTH;
            if (!guideline)
            {
                guideline = new GameObject("Guideline").AddComponent<Guideline>();
                BrasanixUtils.CreateMeshRendererObject(guideline.transform, out guideline.back, out guideline.renderer);
                var front = new GameObject("Front").transform;
                front.SetParent(guideline.transform, false);
                BrasanixUtils.CreateMeshRendererObject(front, out guideline.front, out _);
            }
            guideline.transform.SetParent(transform, false);
        }
        /// <summary>
        /// Lays the whole decoration at once, as a finished cake shows it.
        /// </summary>
        public void RefreshPreview()
        {
            BeginDecoration();
            Paint(1f);
        }
        /// <summary>
        /// Draws the path up to fraction t of its length.
        /// </summary>
        public void Paint(float t)
        {
            SetTraveledDistance(t * Length);
        }
        protected virtual void InitInternal()
        {
        }
        public void DoFrame()
        {
            if (Finished || !Touched && !Auto)
                return;
            iFrames++;
            SetTraveledDistance(TraveledDistance + Config.DrawSpeed * Time.deltaTime);
            DoFrameInternal();
        }
        protected virtual void DoFrameInternal()
        {
        }
        /// <summary>
        /// Obstacles call this to push the traveled distance back along the path.
        /// </summary>
        public void FallBack(Obstacle obstacle)
        {
            SetTraveledDistance(TraveledDistance - Config.FallbackDistance);
        }
        /// <summary>
        /// Moves to distance d (kept within the path), lays the decoration up to it and rebuilds the guideline
        /// over what is left, up to the guideline's Max.
        /// </summary>
        private void SetTraveledDistance(float d)
        {
            TraveledDistance = Mathf.Clamp(d, 0, Length);
            iPoint = 0;
            segTraveledDistance = TraveledDistance;
            float seg;
            while (iPoint < Points.Length - 2 && segTraveledDistance > (seg = Vector2.Distance(Points[iPoint], Points[iPoint + 1])))
            {
                segTraveledDistance -= seg;
                iPoint++;
            }
            CurrentPosition = Vector2.MoveTowards(Points[iPoint], Points[iPoint + 1], segTraveledDistance);
            BeginDraw();
            AppendGuideline(CurrentPosition, (Points[iPoint + 1] - Points[iPoint]).normalized, TraveledDistance, guidelineWidth);
            float distance = TraveledDistance - segTraveledDistance;
            for (int i = iPoint + 1; i < Points.Length && distance - TraveledDistance < guideline.Max; i++)
            {
                distance += Vector2.Distance(Points[i - 1], Points[i]);
                AppendGuideline(Points[i], (Points[i] - Points[i - 1]).normalized, distance, guidelineWidth);
            }
            guideline.Length = Length - TraveledDistance;
            EndDraw();
            if (Drawing)
                decorator.UpdateDecoration();
        }
        public void SetGuidelineColor(Color color)
        {
            guideline.renderer.material.color = color;
        }
        public void PlaceDrawing(Transform t)
        {
            Drawing.transform.SetParent(t, false);
        }
        /// <summary>
        /// Empties the shared vertex lists; EndDraw hands them to the guideline's meshes.
        /// </summary>
        public void BeginDraw()
        {
            vertices.Clear();
            normals.Clear();
            uvs.Clear();
            indices.Clear();
        }
        public void EndDraw()
        {
            guideline.UpdatePoints();
        }
        /// <summary>
        /// Adds a vertex d to the side of position on the surface plane (x, z); uv runs across and along the line.
        /// </summary>
        private void AddGuidelineVertex(Vector2 position, Vector2 direction, float d, float distance)
        {
            vertices.Add(new Vector3(position.x + direction.y * d, 0, position.y - direction.x * d));
            normals.Add(Vector3.up);
            uvs.Add(new Vector2(d > 0 ? 1 : 0, distance));
        }
        private void AppendGuidelineVertices(Vector2 position, Vector2 direction, float distance, float width)
        {
            AddGuidelineVertex(position, direction, -width / 2, distance);
            AddGuidelineVertex(position, direction, width / 2, distance);
        }
        /// <summary>
        /// Appends a pair of vertices and, after the first pair, the quad joining it to the one before.
        /// </summary>
        private void AppendGuideline(Vector2 position, Vector2 direction, float distance, float width)
        {
            int n = vertices.Count;
            AppendGuidelineVertices(position, direction, distance, width);
            if (n > 0)
                indices.AddRange(new[] { n - 2, n - 1, n, n, n - 1, n + 1 });
        }
    }
}
