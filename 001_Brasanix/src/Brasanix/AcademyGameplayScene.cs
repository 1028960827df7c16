using UnityEngine;
using UnityEngine.UI;


namespace Brasanix
{
    public class AcademyGameplayScene : Scene
    {
        /// <summary>
        /// Scene data comes untyped as object and must be cast by the receiver.
        /// </summary>
        public override void Init(object data)
        {
        }

        public override void OnBackButtonPressed()
        {
        }

        /// <summary>
        /// Restarts the level chosen by index i.
        /// </summary>
        public void Restart(int i)
        {
        }

        public void TakeScreenShot()
        {
        }
    }
}
