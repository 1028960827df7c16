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

        private CakeSurface currentSurface;
        /// <summary>
        /// Surfaces of the current level, decorated one at a time; iSurface points into this array.
        /// </summary>
        private CakeSurface[] surfaces;
        private int iSurface;
        /// <summary>
        /// The academy's own level, which its next button raises.
        /// </summary>
        private int level;


        public PastryBag PastryBag
        {
            get
            {
                return pastryBag;
            }
        }
        /// <summary>
        /// The bag lifts off, the win effect plays and the next button shows.
        /// </summary>
        public void Win()
        {
            pastryBag.Finish();
            ShowWinFx();
            nextButton.gameObject.SetActive(true);
        }
        /// <summary>
        /// The level again, its drawing gone.
        /// </summary>
        public void Restart()
        {
            Init(level);
        }
        /// <summary>
        /// Opens level i at its first surface, set up as Gameplay's first state does.
        /// </summary>
        public void Init(int i)
        {
            Level = LevelList.I.GetLevel(level = i);
            levelName.text = Level.LevelPrefix + (level + 1);
            Level.Init();
            surfaces = Level.Cake.Surfaces;
            currentSurface = surfaces[iSurface = 0];
            pastryBag.Begin();
            light.transform.eulerAngles = lightRotation;
            cameraController.Mode = CameraMode.Default;
            cameraController.ZoomToDefault();
            HideCompleteButton();
            nextButton.gameObject.SetActive(false);
        }
        public void ShowWinFx()
        {
            var fx = winFx.Clone<GameObject>(null, false);
            fx.SetActive(true);
            AudioManager.I.PlayWinSoundDelayed();
            DOVirtual.DelayedCall(5, () => DestroyImmediate(fx)).SetTarget(this);
        }

        /// <summary>
        /// The next button opens the next level.
        /// </summary>
        private void Start()
        {
            nextButton.onClick.AddListener(() => { level++; Restart(); });
        }
        /// <summary>
        /// Set only inside this class, so other code reads the scene's gameplay through it but
        /// cannot replace it.
        /// </summary>
        public static AcademyGameplay Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// While the touch is held the bag draws freely on the current surface; a release ends the stroke.
        /// </summary>
        private void Update()
        {
            Path.Touched = Input.GetMouseButton(0);
            if (iSurface == surfaces.Length)
                return;
            if (!Path.Touched)
            {
                pastryBag.Follow(pastryBag.transform.position);
                currentSurface.lastPoint = Vector3.zero;
                return;
            }
            currentSurface.Draw();
            pastryBag.Follow(currentSurface.lastPoint);
            ShowCompleteButton();
        }


        /// <summary>
        /// The current surface is done: the next one is drawn on, or after the last the decoration is won.
        /// </summary>
        public void CompleteDecoration()
        {
            HideCompleteButton();
            if (++iSurface < surfaces.Length)
                currentSurface = surfaces[iSurface];
            else
                Win();
        }

        public void ShowCompleteButton()
        {
            completeDecorationButton.SetActive(true);
        }

        public void HideCompleteButton()
        {
            completeDecorationButton.SetActive(false);
        }
    }
}
