/*
 * Exercises small scene behaviours through the test engine: frame-rate text, steady rotation, key
 * pickup, and the tweened patrol and spin motions. Each test builds objects with Scenes.Make and
 * writes private fields through Set. It advances time with Engine.Step, reads private fields back
 * with Get, and checks transforms, text or tween state. Sixty steps make one second, as the
 * rotation figures show.
 */
using System.Reflection;
using Brasanix;
using DG.Tweening;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BehavioursTests : EngineTest
    {
        /// <summary>
        /// Looks only for non-public instance fields on the runtime type, so a field that is
        /// public, or private to a base class, is not found and the call throws.
        /// </summary>
        static void Set(object o, string field, object value) =>
            o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);

        static T Get<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        [Fact]
        public void FpsShowsTheFrameRateEachSecond()
        {
            var fps = Scenes.Make<FPS>("FPS");
            var text = Get<Text>(fps, "fpsText");
            // Half a second in, no reading has been published yet, so the text is still empty.
            Engine.Step(30);
            Assert.Equal("", text.text);
            // Sixty-one frames in all cross the one-second mark, and the frame count for that
            // second, 60, is shown.
            Engine.Step(31);
            Assert.Equal("60 FPS", text.text);
        }

        [Fact]
        public void RotateAndRotateXTurnBySpeedTimesTime()
        {
            var rotate = Scenes.Make<Rotate>("Rotate", r => Set(r, "speed", new Vector3(0, 90, 0)));
            var rotateX = Scenes.Make<RotateX>("RotateX", r => Set(r, "speed", 60f));
            // One second at 90 degrees a second gives y = 90. At 60 degrees a second the angle is
            // 60.
            Engine.Step(60);
            Assert.Equal(90, rotate.transform.eulerAngles.y, 1);
            Assert.Equal(60, Get<float>(rotateX, "angle"), 1);
            // Another half second adds 45 and 30, giving 135 and 90.
            Engine.Step(30);
            Assert.Equal(135, rotate.transform.eulerAngles.y, 1);
            Assert.Equal(90, Get<float>(rotateX, "angle"), 1);
            // The expected x comes from a round trip through Quaternion.Euler, so it matches
            // whatever eulerAngles reports at 90 degrees.
            Assert.Equal(Quaternion.Euler(90, 0, 0).eulerAngles.x, rotateX.transform.eulerAngles.x, 1);
        }

        [Fact]
        public void KeyIsCollectedOnceHoweverOftenTouched()
        {
            var key = Scenes.Make<Key>("Key");
            // The key needs a trigger collider to notice the player's box collider moving onto it.
            key.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            var effect = Get<GameObject>(key, "effect");
            effect.SetActive(false);
            var player = new GameObject("Player");
            player.AddComponent<BoxCollider>();
            player.transform.position = new Vector3(5, 0, 0);
            Engine.Step();
            Assert.False(effect.activeSelf);
            for (int i = 0; i < 3; i++)
            {
                player.transform.position = Vector3.zero;
                Engine.Step();
                // The effect turns on only on the first touch, while the key count stays at 1 and
                // the Collect flag stays set.
                Assert.Equal(i == 0, effect.activeSelf);
                Assert.Equal(1, Profile.I.KeyAmount);
                Assert.True((bool)Get<Animator>(key, "animator").values["Collect"]);
                // The effect is switched off each time so that a second activation would show.
                effect.SetActive(false);
                player.transform.position = new Vector3(5, 0, 0);
                Engine.Step();
            }
        }

        [Fact]
        public void PatrolAndRotateTweensRunAndStopWithTheirObject()
        {
            var patrol = Scenes.Make<PatrolBehavior>("Patrol", p =>
            {
                p.Destination = new Vector3(2, 0, 0);
                Set(p, "duration", 1f);
                Set(p, "loopType", LoopType.Yoyo);
            });
            var rotate = Scenes.Make<RotateBehavior>("Spin", r =>
            {
                Set(r, "duration", 1f);
                Set(r, "from", 10f);
                Set(r, "to", 50f);
            });
            // Thirty frames is half the 1-second duration. The patrol is halfway to x = 2, and the
            // spin is halfway from 10 to 50.
            Engine.Step(30);
            Assert.Equal(1, patrol.transform.localPosition.x, 1);
            Assert.Equal(30, rotate.transform.localEulerAngles.z, 1);
            Engine.Step(45);
            // At 1.25 seconds the yoyo has turned back a quarter of the way, giving 2 − 0.5 = 1.5.
            // The spin's 20 matches a fresh pass from 10, which is 10 + 40 × 0.25.
            Assert.Equal(1.5f, patrol.transform.localPosition.x, 1);
            Assert.Equal(20, rotate.transform.localEulerAngles.z, 1);
            // The tweens are read before destruction, while their owners still exist.
            var tweens = new[] { Get<Tweener>(patrol, "tween"), Get<Tweener>(rotate, "tween") };
            Object.Destroy(patrol.gameObject);
            Object.Destroy(rotate.gameObject);
            // One step lets the destruction take effect before the tweens are checked.
            Engine.Step();
            Assert.All(tweens, t => Assert.False(t.IsPlaying()));
        }
    }
}
