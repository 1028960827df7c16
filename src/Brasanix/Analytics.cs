/*
 * Queues analytics events and sends them from Update, one per queue per frame at most. Every
 * LogEvent call adds a matching entry to both the Firebase and the Facebook queue. The static
 * helpers reach LogEvent through the singleton instance I.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    internal class Analytics : Singleton<Analytics>
    {
        /// <summary>
        /// Only the head is examined, so an event that cannot be sent holds back every later one.
        /// </summary>
        private Queue<FirebaseEvent> firebaseEvents = new Queue<FirebaseEvent>();
        private Queue<FacebookEvent> facebookEvents = new Queue<FacebookEvent>();

        public void LogEvent(string name)
        {
            firebaseEvents.Enqueue(new FirebaseEvent(0f, name));
            facebookEvents.Enqueue(new FacebookEvent(0f, name));
        }

        public void LogEvent(string name, string paramName, string paramValue)
        {
            firebaseEvents.Enqueue(new FirebaseEvent(0f, name, paramName, paramValue));
            facebookEvents.Enqueue(new FacebookEvent(0f, name, paramName, paramValue));
        }

        // The other trackers' calls (level, first-time, action, shop and chest events), each logged as an event.
        public const string first_time_win = "first_time_win", replay = "replay", win_first = "win_first", replay_win = "replay_win", lose = "lose";
        /// <summary>
        /// The level number is read and turned into a string when this is called, not when the
        /// event leaves the queue.
        /// </summary>
        public static void SendKey() => I.LogEvent("level_key", "level", Profile.CurrentLevelNumber.ToString());
        public static void SendAdjust(string token) => I.LogEvent(token);
        public static void firstTime(string step) => I.LogEvent("first_time", "step", step);
        public static void SendAction(string action) => I.LogEvent("action", "name", action);
        /// <summary>
        /// The won flag only picks the event name; the level is the one parameter either way.
        /// </summary>
        public static void LevelComplete(int level, float score, bool won) => I.LogEvent(won ? "level_complete" : "level_fail", "level", level.ToString());
        public void ChangedSkinTo(int index) => LogEvent("skin_changed", "skin", index.ToString());
        public void ClickedRandomSkinUnlock() => LogEvent("random_skin_unlock");
        public void ChestOpened(int count, RewardItem reward) => LogEvent("chest_opened", "count", count.ToString());

        private void Update()
        {
            // 업데이트에서 이벤트 매서드 호출
            FirebaseEvent firebaseEvent = firebaseEvents.Count > 0 ? firebaseEvents.Peek() : null;
            if (firebaseEvent != null)
            {
                // This check repeats every frame while an event waits, and the event is logged
                // only when Firebase reports Available.
                if (Firebase.FirebaseApp.CheckDependencies() == Firebase.DependencyStatus.Available)
                {
                    if (firebaseEvent.GetElapsedSeconds() > 0.5f)
                    {
                        if(firebaseEvent.Param_Name == null)
                            Firebase.Analytics.FirebaseAnalytics.LogEvent(firebaseEvent.Name);
                        else
                            Firebase.Analytics.FirebaseAnalytics.LogEvent(firebaseEvent.Name, firebaseEvent.Param_Name, firebaseEvent.Param_Value);
                        // Dequeue comes after the log call, so if that call throws, the event
                        // stays at the head for the next frame.
                        firebaseEvents.Dequeue();
                    }
                }
                else
                {
                    // While dependencies stay unavailable, this adds one EventManager entry every
                    // frame and the event remains queued.
                    EventManager.I.Add(EVENT_TYPE.FIREBASE_ANALYTICS_PROPERTIES_CHECK, "Eorror");
                }
            }

            FacebookEvent facebookEvent = facebookEvents.Count > 0 ? facebookEvents.Peek() : null;
            if (facebookEvent != null)
            {
                // Facebook entries skip the dependency check, and the head is removed once past
                // the same 0.5 threshold.
                if (facebookEvent.GetElapsedSeconds() > 0.5f)
                {
                    facebookEvents.Dequeue();
                }
            }
        }
    }
}
