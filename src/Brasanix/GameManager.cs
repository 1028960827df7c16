/*
 * Caps the frame rate at 60 on Awake and, unless the Game singleton is already loaded, starts a
 * coroutine that waits frame by frame until FirebaseOK is true before calling Game.I.Load.
 * FirebaseOK starts true from the static constructor, but Init replaces it with the saved
 * PolicyDate check.
 */
using System.Collections;

using UnityEngine;

namespace Brasanix
{
    class GameManager : Singleton<GameManager>
    {
        public static bool FirebaseOK { get; private set; }

        private void Init()
        {
            // A missing "PolicyDate" key reads as 0, which leaves FirebaseOK false.
            FirebaseOK = PlayerPrefs.GetInt("PolicyDate", 0) != 0;
        }

        public void StartGame()
        {
            StartCoroutine(LoadGame());
        }

        private IEnumerator LoadGame()
        {
            if (!FirebaseOK)
            {
                // Yielding null rechecks the flag once per frame.
                while (!FirebaseOK)
                    yield return null;
            }

            Game.I.Load();
        }

        private void Awake()
        {
            Init();

            Application.targetFrameRate = 60;

            if (!Singleton<Game>.Loaded)
                StartGame();
        }

        static GameManager()
        {
            FirebaseOK = true;
        }
    }
}
