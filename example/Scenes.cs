// The scene files' part: one builder per SceneID the game opens, making the screen's objects and setting what
// matters; unset references are filled by the engine stand-in.
using System;
using Brasanix;
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene(nameof(SceneID.GlobalUI), () => Make<UIGlobal>("UIGlobal"));
        }

        /// <summary>Makes an object inactive, adds the component and lets the builder set it before it wakes.</summary>
        public static T Make<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent) go.transform.SetParent(parent, false);
            var c = go.AddComponent<T>();
            set?.Invoke(c);
            go.SetActive(true);
            return c;
        }
    }
}
