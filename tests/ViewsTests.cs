using System.Reflection;
using Brasanix;
using Example;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ViewsTests : EngineTest
    {
        static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        static bool Shown(object o, string field) => Get<Object>(o, field) is GameObject g ? g.activeSelf : Get<Component>(o, field).gameObject.activeSelf;

        private UISettings Settings()
        {
            PlayerPrefs.SetInt("PolicyDate", 1);
            Host.Start(DataDir);
            return Scenes.Make<UISettings>("Settings");
        }

        private static bool On(UISettings s, string toggle) => Get<GameObject>(Get<CustomToggle>(s, toggle), "on").activeSelf;

        [Fact]
        public void TogglesShowAndFlipTheSavedSettingsAcrossARestart()
        {
            var s = Settings();
            Assert.True(On(s, "sfxToggle") && On(s, "vibrateToggle"));
            s.ToggleSfx();
            s.ToogleVibration();
            Assert.False(AudioManager.SoundOn || Config.DrawVibrate || On(s, "sfxToggle") || On(s, "vibrateToggle"));
            s = Settings();
            Assert.False(On(s, "sfxToggle") || On(s, "vibrateToggle"));
            s.ToggleSfx();
            Assert.True(AudioManager.SoundOn && On(s, "sfxToggle"));
            s.FB();
            Assert.Single(Application.OpenedUrls);
            s.Close();
            Assert.False(s.gameObject.activeSelf);
        }

        [Fact]
        public void RemoveAdsComesBackUnpaidAndAPurchaseMakesVip()
        {
            var s = Settings();
            s.RemoveAds();
            Assert.False(Profile.I.VIP || IAP.I.Purchasing);
            Assert.True(Shown(s, "noAdsButton"));
            FakeStore.NextPurchaseSucceeds = true;
            s.RemoveAds();
            Assert.True(Profile.I.VIP);
            Assert.False(Shown(s, "noAdsButton"));
        }

        [Fact]
        public void MovedSliderSetsTheFigureAndItsKeyAndLoadRestoresIt()
        {
            UITuning Tuning()
            {
                var prefab = Scenes.Make<UISlider>("Slider").gameObject;
                prefab.SetActive(false);
                return Scenes.Make<UITuning>("Tuning", t => Scenes.Set(t, "prefab", prefab));
            }
            var tuning = Tuning();
            Engine.Step();
            try
            {
                var slider = Get<Slider>(Get<Transform>(tuning, "content").Find("DrawSpeed").GetComponent<UISlider>(), "slider");
                Assert.Equal(0.25f, slider.value);
                slider.value = 0.5f;
                Assert.Equal((0.5f, 0.5f), (Config.DrawSpeed, PlayerPrefs.GetFloat("DrawSpeed")));
                Config.DrawSpeed = 0.25f;
                Engine.Reset();
                tuning = Tuning();
                Engine.Step();
                Assert.Equal(0.25f, Config.DrawSpeed);
                Get<Button>(tuning, "btnLoad").onClick.Invoke();
                // A key never written (the fall-back distance was not moved) reads as 0.
                Assert.Equal((0.5f, 0f), (Config.DrawSpeed, Config.FallbackDistance));
            }
            finally { (Config.DrawSpeed, Config.FallbackDistance) = (0.25f, 500f); }
        }

        [Fact]
        public void SettingsItemsSlideOpenAndShut()
        {
            var items = new[] { new GameObject("A").transform as RectTransform, new GameObject("B").transform as RectTransform };
            var ui = Scenes.Make<SettingsUI>("SettingsUI", u => Scenes.Set(u, "items", items));
            ui.Toggle();
            Engine.Step(30);
            Assert.Equal((-100f, -200f, 1f), (items[0].localPosition.y, items[1].localPosition.y, Get<RectTransform>(ui, "slider").localScale.y));
            ui.Toggle();
            Engine.Step(30);
            Assert.Equal((0f, 0f, 0f), (items[0].localPosition.y, items[1].localPosition.y, Get<RectTransform>(ui, "slider").localScale.y));
        }

        [Fact]
        public void RoundViewStates()
        {
            var r = Scenes.Make<RoundItemView>("Round");
            r.SetDefault("Round 2");
            Assert.Equal("Round 2", Get<Text>(r, "nameText").text);
            Assert.True(Shown(r, "checkOff") && !Shown(r, "checkOn") && !Shown(r, "winObject") && !Shown(r, "loseObject") && !Shown(r, "nextObject"));
            r.SetNext();
            Assert.True(Shown(r, "nextObject"));
            r.Win(true);
            var check = Get<RectTransform>(r, "checkRT");
            Engine.Step();
            Assert.True(Shown(r, "checkOn") && !Shown(r, "checkOff") && Shown(r, "winObject") && !Shown(r, "nextObject"));
            Assert.InRange(check.localScale.x, 0.01f, 0.99f);
            Engine.Step(30);
            Assert.Equal(1f, check.localScale.x);
            r.Lose();
            Assert.True(Shown(r, "checkOff") && !Shown(r, "checkOn") && Shown(r, "loseObject"));
        }
    }
}
