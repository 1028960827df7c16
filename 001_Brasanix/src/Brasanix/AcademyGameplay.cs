using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Brasanix
{
    public class AcademyGameplay : MonoBehaviour
    {
        [SerializeField] private Camera camera;
        [SerializeField] private CameraController cameraController;

        [SerializeField] private GameObject winFx;
        [SerializeField] private Text levelName;

        [SerializeField] private Light light;
        /// <summary>
        /// Euler angles kept for the light and exposed read-only.
        /// </summary>
        [SerializeField] private Vector3 lightRotation;

        [SerializeField] private PastryBag pastryBag;
        [SerializeField] private Renderer table;

        [SerializeField] private GameObject completeDecorationButton;
        [SerializeField] private Button nextButton;


        public Camera Camera
        {
            get
            {
                return camera;
            }
        }
        public Light Light
        {
            get
            {
                return light;
            }
        }
        public Vector3 LightRotation
        {
            get
            {
                return lightRotation;
            }
        }
        public CameraController CameraController
        {
            get
            {
                return cameraController;
            }
        }
        /// <summary>
        /// Set only inside this class.
        /// </summary>
        public Level Level { get; private set; }

        private DrawSurface currentSurface;
        /// <summary>
        /// Surfaces of the current level, decorated one at a time; iSurface points into this array.
        /// </summary>
        private DrawSurface[] surfaces;
        private int iSurface;


        public PastryBag PastryBag
        {
            get
            {
                return pastryBag;
            }
        }
        public void Win()
        {
        }
        public void Restart()
        {
        }
        public void Init()
        {
        }
        public void ShowWinFx()
        {
        }

        private void Start()
        {
        }
        /// <summary>
        /// Set only inside this class, so other code reads the scene's gameplay through it but
        /// cannot replace it.
        /// </summary>
        public static AcademyGameplay Instance { get; private set; }

        private void Awake()
        {
        }

        private void OnDestroy()
        {
        }

        private void Update()
        {
        }


        public void CompleteDecoration()
        {
        }

        public void ShowCompleteButton()
        {
        }

        public void HideCompleteButton()
        {
        }
    }
}
