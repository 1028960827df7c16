using System;
using UnityEngine;

namespace Brasanix
{
    /// <summary>
    /// Base of every screen; the scene manager opens it, calls Init with its data, then AnimateIn.
    /// </summary>
    public class Scene : MonoBehaviour
    {
        protected Action uiOpenAction;
        protected Action uiCloseAction;

        public SceneController Manager => SceneController.I;

        public bool Opened => Manager.IsOpen(this);

        public virtual void Init(object data)
        {
        }

        public virtual void AnimateIn()
        {
            uiOpenAction?.Invoke();
        }

        /// <summary>
        /// Screens that animate out call uiCloseAction when done; the manager hides them there.
        /// </summary>
        public virtual void AnimateOut()
        {
            uiCloseAction?.Invoke();
        }

        public virtual void OnBackButtonPressed()
        {
        }

        public void Open(object data = null)
        {
            Manager.Show(this, data);
        }

        public void Close(object data = null)
        {
            uiCloseAction = () => Manager.Hide(this);
            AnimateOut();
        }

        public static T Open<T>(object data = null) where T : Scene => SceneController.I.Show<T>(data);

        public static T Push<T>() where T : Scene => SceneController.I.Show<T>(null);

        public static T Switch<T>() where T : Scene => SceneController.I.Switch<T>();
    }

    public class Popup : Scene
    {
    }
}
