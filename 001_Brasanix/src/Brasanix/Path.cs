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
        /// Finished has no setter, so nothing can assign it after construction.
        /// </summary>
        public bool Finished { get; }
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
        public void SetDecorator(Decorator decorator)
        {
        }
        public Decorator Decorator { get; }
        public void Init(bool preview = false)
        {
        }
        internal void StartOver()
        {
        }
        public void BeginDecoration()
        {
        }
        public void EndDecoration()
        {
        }
        private void InitGuideline()
        {
        }
        public void RefreshPreview()
        {
        }
        protected virtual void InitInternal()
        {
        }
        public void DoFrame()
        {
        }
        protected virtual void DoFrameInternal()
        {
        }
        /// <summary>
        /// Obstacles call this to push the traveled distance back along the path.
        /// </summary>
        public void FallBack(Obstacle obstacle)
        {
        }
        private void SetTraveledDistance(float d)
        {
        }
        public void SetGuidelineColor(Color color)
        {
        }
        public void PlaceDrawing(Transform t)
        {
        }
        public void BeginDraw()
        {
        }
        public void EndDraw()
        {
        }
        private void AddGuidelineVertex(Vector2 position, Vector2 direction, float d, float distance)
        {
        }
        private void AppendGuidelineVertices(Vector2 position, Vector2 direction, float distance, float width)
        {
        }
        private void AppendGuideline(Vector2 position, Vector2 direction, float distance, float width)
        {
        }
    }
}
