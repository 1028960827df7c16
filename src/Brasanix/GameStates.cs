using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Runs one state at a time: the current state is the one enabled.
    /// </summary>
    public class GameStateManager : MonoBehaviour
    {
        public GameState CurrentState { get; private set; }

        public void Switch(GameState state)
        {
            if (CurrentState)
                CurrentState.enabled = false;
            CurrentState = state;
            if (state)
                state.enabled = true;
        }
    }

    /// <summary>
    /// A state of the level, on Gameplay's object: OnEnable enters it, Update runs it, OnDisable leaves it.
    /// </summary>
    public abstract class GameState : MonoBehaviour
    {
        protected Gameplay Gameplay => Gameplay.Instance;

        private void Awake() => enabled = false;

        protected void Switch<T>() where T : GameState => GetComponent<GameStateManager>().Switch(GetComponent<T>());
    }

    /// <summary>
    /// Sets the level up: its cake and surfaces, the bag and the camera; then the box.
    /// </summary>
    public class InitState : GameState
    {
        private void OnEnable()
        {
            var level = Gameplay.Level;
            level.Init();
            level.Begin(Gameplay.PastryBag, Gameplay);
            Gameplay.Light.transform.eulerAngles = Gameplay.LightRotation;
            Gameplay.CameraController.Mode = CameraMode.Default;
            Gameplay.CameraController.ZoomToDefault();
            Switch<BoxState>();
        }
    }

    /// <summary>
    /// Shows the box progress until the touch starts the play.
    /// </summary>
    public class BoxState : GameState
    {
        private void OnEnable() => Gameplay.ShowBoxProgress();

        private void Update()
        {
            if (Input.GetMouseButton(0))
                Switch<PlayState>();
        }
    }

    /// <summary>
    /// Runs the current surface each frame while the touch is held; the last one finished wins.
    /// </summary>
    public class PlayState : GameState
    {
        private void Update()
        {
            Path.Touched = Input.GetMouseButton(0);
            var level = Gameplay.Level;
            level.CurrentSurface.DoFrame();
            if (level.CurrentSurface.Finished && !level.NextSurface())
                Gameplay.Win();
        }

        private void OnDisable() => Path.Touched = false;
    }

    public class PauseState : GameState
    {
    }

    /// <summary>
    /// Shows the win effect and boxes the cake.
    /// </summary>
    public class WinState : GameState
    {
        private void OnEnable()
        {
            Gameplay.ShowWinFx();
            Gameplay.CakeBox.Animate(Gameplay.Level.Cake);
            Scene.Open<UIResult>(true);
        }
    }

    public class LoseState : GameState
    {
        private void OnEnable() => Scene.Open<UIResult>(false);
    }
}
