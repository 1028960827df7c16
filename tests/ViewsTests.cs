/*
 * Drives the settings screen, remove-ads purchase, tuning sliders, level select, sliding settings
 * items and the round item view. Get reads private fields by name; Shown accepts a field holding
 * either a GameObject or a component; On reads a toggle's "on" child. Config values are static, so
 * a test that changes them puts them back in a finally.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brasanix;
using Example;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ViewsTests : EngineTest
    {
        static T Get<T>(object o, string f) => (T)o.GetType().GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Object here is UnityEngine.Object; a GameObject field is used directly, any other field
        /// is read again as a Component and its gameObject is used.
        /// </summary>
        static bool Shown(object o, string f) => (Get<Object>(o, f) as GameObject ?? Get<Component>(o, f).gameObject).activeSelf;

        static bool On(UISettings s, string t) => Shown(Get<CustomToggle>(s, t), "on");

        UISettings Settings()
        {
            StartGame();
            var home = Scene.Open<UIHome>();
            Host.Do("press Settings");
            // GetComponentInChildren skips inactive objects, so settings must be active after the
            // press.
            return home.GetComponentInChildren<UISettings>();
        }

        [Fact]
        public void SettingsTogglesFlipTheSavedSettings()
        {
            var s = Settings();
            Assert.True(On(s, "sfxToggle") && On(s, "vibrateToggle"));
            // Both toggles start on; turning them off clears the saved sound and vibration flags.
            s.ToggleSfx();
            s.ToogleVibration();
            Assert.False(AudioManager.SoundOn || Config.DrawVibrate || On(s, "sfxToggle"));
            // A second StartGame opens settings again, and both toggles must read the saved off
            // state.
            s = Settings();
            Assert.False(On(s, "sfxToggle") || On(s, "vibrateToggle"));
            MMVibrationManager.LastHaptic = null;
            // A lost game with vibration off triggers no haptic; with it on again, a loss must
            // trigger one.
            Gameplay.Instance.Lose();
            Assert.Null(MMVibrationManager.LastHaptic);
            s.ToogleVibration();
            Gameplay.Instance.Lose();
            Assert.True(On(s, "vibrateToggle") && MMVibrationManager.LastHaptic != null);
            s.Close();
            Assert.False(s.gameObject.activeSelf);
        }

        [Fact]
        public void RemoveAdsUnpaidThenVip()
        {
            var s = Settings();
            // Without a successful purchase, VIP stays off and the button stays; a successful one
            // sets VIP and hides it.
            s.RemoveAds();
            Assert.True(!Profile.I.VIP && Shown(s, "noAdsButton"));
            FakeStore.NextPurchaseSucceeds = true;
            s.RemoveAds();
            Assert.True(Profile.I.VIP && !Shown(s, "noAdsButton"));
        }

        [Fact]
        public void MovedSliderSetsFigureAndKeyLoadRestores()
        {
            UITuning Tuning()
            {
                var prefab = Scenes.Make<UISlider>("Slider").gameObject;
                // The slider prefab is inactive and is given to the tuning screen, which builds
                // its sliders on the next frame.
                prefab.SetActive(false);
                var t = Scenes.Make<UITuning>("T", t => Scenes.Set(t, "prefab", prefab));
                Engine.Step();
                return t;
            }
            try
            {
                // Moving the DrawSpeed slider to 0.5 sets both Config and the saved pref.
                Get<Slider>(Get<Transform>(Tuning(), "content").Find("DrawSpeed").GetComponent<UISlider>(), "slider").value = 0.5f;
                Assert.Equal((0.5f, 0.5f), (Config.DrawSpeed, PlayerPrefs.GetFloat("DrawSpeed")));
                Config.DrawSpeed = 0.25f;
                // After the reset, Load must bring DrawSpeed back to the saved 0.5.
                Engine.Reset();
                Get<Button>(Tuning(), "btnLoad").onClick.Invoke();
                // The distance's key, never written, reads 0.
                Assert.Equal((0.5f, 0f), (Config.DrawSpeed, Config.FallbackDistance));
            }
            finally { (Config.DrawSpeed, Config.FallbackDistance) = (0.25f, 500f); }
        }

        [Fact]
        public void LevelSelectListsAndPlays()
        {
            StartGame();
            var l = Scenes.Make<LevelSelect>("Select");
            Engine.Step();
            // The dropdown is expected to list 4 levels; choosing index 1 loads a level whose cake
            // has 2 surfaces.
            Assert.Equal(new[] { "Level 1", "Level 2", "Level 3", "Level 4" }, Get<List<string>>(Get<Dropdown>(l, "dropdown"), "opts"));
            l.OnValueChange(1);
            Assert.Equal(2, Gameplay.Instance.Level.Cake.Surfaces.Length);
        }

        [Fact]
        public void SettingsItemsSlide()
        {
            var items = new[] { (RectTransform)new GameObject().transform, (RectTransform)new GameObject().transform };
            var ui = Scenes.Make<SettingsUI>("UI", u => Scenes.Set(u, "items", items));
            (float, float, float) Toggle()
            {
                ui.Toggle();
                Engine.Step(30);
                return (items[0].localPosition.y, items[1].localPosition.y, Get<RectTransform>(ui, "slider").localScale.y);
            }
            // After 30 frames, the first toggle moves the items to -100 and -200 and grows the
            // slider to scale 1; the second returns all three to 0.
            Assert.Equal((-100f, -200f, 1f), Toggle());
            Assert.Equal((0f, 0f, 0f), Toggle());
        }

        [Fact]
        public void RoundViewStates()
        {
            var r = Scenes.Make<RoundItemView>("Round");
            var check = Get<RectTransform>(r, "checkRT");
            // Builds a mask over checkOn, checkOff, winObject, loseObject and nextObject; for
            // example, "01001" means checkOff and nextObject are shown.
            string Shows() => string.Concat("checkOn checkOff winObject loseObject nextObject".Split().Select(f => Shown(r, f) ? 1 : 0));
            // The default state shows only checkOff and sets the name; SetNext adds nextObject.
            r.SetDefault("Round 2");
            Assert.Equal(("Round 2", "01000"), (Get<Text>(r, "nameText").text, Shows()));
            r.SetNext();
            Assert.Equal("01001", Shows());
            // A win shows checkOn and winObject; the check starts below half scale and reaches 1
            // within 30 frames.
            r.Win(true);
            Engine.Step();
            Assert.Equal(("10100", true), (Shows(), check.localScale.x < 0.5f));
            Engine.Step(30);
            Assert.Equal(1f, check.localScale.x);
            // A loss shows checkOff, loseObject and nextObject.
            r.Lose();
            Assert.Equal("01110", Shows());
        }
    }
}
