// The scene files' part: one builder per SceneID the game opens, making the screen's objects and setting what
// matters; unset references are filled by the engine stand-in.
using System;
using System.Linq;
using System.Reflection;
using Brasanix;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene(nameof(SceneID.GlobalUI), () => Make<UIGlobal>("UIGlobal", g => Make<SceneShield>("SceneShield", null, g.transform)));
            Engine.RegisterScene(nameof(SceneID.Gameplay), () =>
            {
                // As the academy's: the camera with its controller on it, and the background behind the cake.
                var camera = Make<Camera>("Camera");
                camera.transform.position = new Vector3(0, 1, -1);
                Make<GradientBackground>("Background", b => Set(b, "camera", camera));
                Make<GameplayScene>("GameplayScene", s => Set(s, "gameplay", Make<Gameplay>("Gameplay", g =>
                {
                    Set(g, "camera", camera);
                    Set(g, "cameraController", camera.gameObject.AddComponent<CameraController>());
                }, s.transform))).GetComponentInChildren<PastryBag>().gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.01f;
            });
            Engine.RegisterScene(nameof(SceneID.Home), () => Make<UIHome>("UIHome", h => Set(h, "settingsGO", Make<UISettings>("UISettings", null, h.transform).gameObject)));
            // Next and restart are bound to the result's one action: the next level after a win, the same one after a loss.
            Engine.RegisterScene(nameof(SceneID.Result), () => Make<UIResult>("UIResult", r =>
            {
                foreach (var button in new[] { "nextButton", "restartButton" })
                    Set(r, button, Make<Button>(button, b => b.onClick.AddListener(r.Next), r.transform));
            }));
            Engine.RegisterScene(nameof(SceneID.Rate), () => Make<UIRate>("UIRate", r => Set(r, "buttons", Enumerable.Range(0, 5).Select(i => Hidden("Stars" + i, r.transform)).ToArray())));
            Engine.RegisterScene(nameof(SceneID.Exit), () => Make<UIExit>("UIExit"));
            Engine.RegisterScene(nameof(SceneID.Shop), Shop);
            Engine.RegisterScene(nameof(SceneID.ChestRoom), () =>
            {
                var chests = new ChestItemView[9];
                var room = Make<UIChestRoom>("UIChestRoom", r =>
                {
                    for (int i = 0; i < chests.Length; i++)
                        chests[i] = Make<ChestItemView>("Chest" + i, c => Set(c, "coinText", Label("Coins", c.transform)));
                    Set(r, "chestArray", chests);
                    Set(r, "keyArray", Enumerable.Range(0, 3).Select(i => Hidden("Key" + i, r.transform)).ToArray());
                    Set(r, "cointext", Label("BestCoins", r.transform));
                });
                // After the room's own objects, so that no chest starts at sibling 1 (where the room takes it for opened).
                foreach (var c in chests)
                    c.transform.SetParent(room.transform, false);
            });
            Engine.RegisterScene(nameof(SceneID.AcademyGameplay), () =>
            {
                // The camera looks at the cake from above and in front, its controller on it.
                var camera = Make<Camera>("Camera");
                camera.transform.position = new Vector3(0, 1, -1);
                Make<AcademyGameplay>("AcademyGameplay", g =>
                {
                    Set(g, "camera", camera);
                    Set(g, "cameraController", camera.gameObject.AddComponent<CameraController>());
                });
                Make<AcademyGameplayScene>("AcademyGameplayScene");
            });
        }

        /// <summary>The shop: one item per skin along the scroll's content, 205 apart, and a dot for each.</summary>
        private static void Shop() => Make<UIShop>("UIShop", s =>
        {
            var skins = Game.GetModel<CharacterSkinModel>().Query();
            var scroll = Make<ScrollRect>("Scroll", null, s.transform);
            scroll.viewport = Make<Image>("Viewport", null, scroll.transform).rectTransform;
            scroll.content = Make<Image>("Content", null, scroll.viewport).rectTransform;
            Set(s, "scroll", scroll);
            Set(s, "characterItems", skins.Select(k => Make<ShopItemView>(k.name, v => { v.CharacterSkin = k; v.transform.localPosition = new Vector3(205 * k.index, 0); }, scroll.content)).ToArray());
            Set(s, "dots", skins.Select(k => Make<Image>("Dot", null, s.transform)).ToArray());
            Set(s, "unlockRandomButton", Make<Button>("UnlockRandom", b => b.gameObject.AddComponent<AdButtonInstructions>(), s.transform));
        });

        /// <summary>Sets a screen's private serialized field, as the scene file does.</summary>
        public static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        private static GameObject Hidden(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A Text in a panel of its own (the screens show and hide a text's parent).</summary>
        private static Text Label(string name, Transform parent)
        {
            var panel = new GameObject(name + "Panel");
            panel.transform.SetParent(parent, false);
            return Make<Text>(name, null, panel.transform);
        }

        /// <summary>Makes an object inactive, adds the component as a scene file holds it and lets the builder set it before it wakes.</summary>
        public static T Make<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent) go.transform.SetParent(parent, false);
            T c = null;
            Engine.Build(() => c = go.AddComponent<T>());
            set?.Invoke(c);
            go.SetActive(true);
            return c;
        }
    }
}
