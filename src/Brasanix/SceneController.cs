using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brasanix
{
    /// <summary>
    /// Opens each screen by loading the scene its SceneID names, keeps the open screens in order and
    /// hands the back key to the top one.
    /// </summary>
    public class SceneController : Singleton<SceneController>
    {
        private static readonly Dictionary<string, SceneID> ids = new Dictionary<string, SceneID>
        {
            ["GameplayScene"] = SceneID.Gameplay,
            ["UIHome"] = SceneID.Home,
            ["UIRate"] = SceneID.Rate,
            ["UIExit"] = SceneID.Exit,
            ["UIGlobal"] = SceneID.GlobalUI,
            ["UIShop"] = SceneID.Shop,
            ["UISettings"] = SceneID.Settings,
            ["UIResult"] = SceneID.Result,
            ["UIChestRoom"] = SceneID.ChestRoom,
            ["AcademyGameplayScene"] = SceneID.AcademyGameplay,
        };

        private readonly Dictionary<SceneID, Scene> loaded = new Dictionary<SceneID, Scene>();
        private readonly List<Scene> opened = new List<Scene>();

        public Scene LastScene { get; private set; }

        /// <summary>The shop clears it on every skin change.</summary>
        public bool showDontShowAgain;

        /// <summary>Starts the gameplay scene over.</summary>
        public void LoadMainGame() => Show<GameplayScene>(null);

        public static SceneID IdOf(Type type) => ids[type.Name];

        public static SceneOpenType OpenType(SceneID id) =>
            id == SceneID.Gameplay || id == SceneID.AcademyGameplay ? SceneOpenType.Single : SceneOpenType.Additive;

        /// <summary>The screen under the back key: the last opened one, the global overlay aside.</summary>
        public Scene Top => opened.LastOrDefault(s => s && !(s is UIGlobal));

        public bool IsOpen(Scene scene) => opened.Contains(scene) && scene.gameObject.activeSelf;

        public T Find<T>() where T : Scene => loaded.Values.OfType<T>().FirstOrDefault(s => s);

        public T Show<T>(object data) where T : Scene => (T)Show(Load(typeof(T)), data);

        public Scene Show(Scene scene, object data)
        {
            opened.RemoveAll(s => !s);
            LastScene = Top;
            opened.Remove(scene);
            opened.Add(scene);
            scene.gameObject.SetActive(true);
            scene.Init(data);
            scene.AnimateIn();
            return scene;
        }

        public void Hide<T>() where T : Scene
        {
            var scene = Find<T>();
            if (scene)
                Hide(scene);
        }

        public void Hide(Scene scene)
        {
            opened.Remove(scene);
            scene.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the screen in place of the overlays: a single scene replaces everything, an additive
        /// one closes the other additive screens but the global overlay.
        /// </summary>
        public T Switch<T>() where T : Scene
        {
            if (OpenType(IdOf(typeof(T))) == SceneOpenType.Additive)
                HideAdditive(s => s is T);
            return Show<T>(null);
        }

        /// <summary>Hides the additive screens under the top one, the global overlay aside.</summary>
        public void CloseScreens()
        {
            var top = Top;
            HideAdditive(s => s == top);
        }

        private void HideAdditive(Func<Scene, bool> keep)
        {
            foreach (var s in opened.ToList())
                if (s && OpenType(IdOf(s.GetType())) == SceneOpenType.Additive && !(s is UIGlobal) && !keep(s))
                    Hide(s);
        }

        private Scene Load(Type type)
        {
            var id = IdOf(type);
            if (loaded.TryGetValue(id, out var scene) && scene)
                return scene;
            var single = OpenType(id) == SceneOpenType.Single;
            SceneManager.LoadScene(id.ToString(), single ? LoadSceneMode.Single : LoadSceneMode.Additive);
            scene = FindObjectsOfType<Scene>().First(type.IsInstanceOfType);
            // The global overlay stays open over every other scene.
            if (scene is UIGlobal)
                DontDestroyOnLoad(scene);
            return loaded[id] = scene;
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
                Top?.OnBackButtonPressed();
        }
    }
}
