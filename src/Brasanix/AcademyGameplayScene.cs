/*
 * Connects the scene system to the academy gameplay. Opening the scene passes a level index to
 * AcademyGameplay.Instance, restarting reopens the scene, and a screenshot renders the academy
 * camera off-screen into a PNG.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Brasanix
{
    public class AcademyGameplayScene : Scene
    {
        public override void Init(object data)
        {
            // Null data opens level 0. Any other value must be a boxed int, or the unboxing cast
            // throws.
            AcademyGameplay.Instance.Init((int)(data ?? 0));
        }

        public override void OnBackButtonPressed()
        {
            // Home sits over the gameplay scene, which the academy replaced.
            Scene.Switch<GameplayScene>();
            Scene.Switch<UIHome>();
        }

        public void Restart(int i)
        {
            Scene.Open<AcademyGameplayScene>(i);
        }

        /// <summary>
        /// Saves what the academy's camera sees, at the screen's size, as GameplayScene does.
        /// </summary>
        public void TakeScreenShot()
        {
            var camera = AcademyGameplay.Instance.Camera;
            var active = RenderTexture.active;
            var renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
            camera.targetTexture = renderTexture;
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
            camera.Render();
            // ReadPixels copies from whichever render texture is active, so the camera's target is
            // made active first and the saved one is restored afterwards.
            RenderTexture.active = renderTexture;
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            camera.targetTexture = null;
            RenderTexture.active = active;
            Destroy(renderTexture);
            System.IO.File.WriteAllBytes(GameplayScene.ScreenShotName(Screen.width, Screen.height), texture.EncodeToPNG());
            Destroy(texture);
        }
    }
}
