using System.Collections.Generic;
using UnityEngine;

namespace Brasanix
{
    internal class Analytics : Singleton<Analytics>
    {
        private Queue<FirebaseEvent> firebaseEvents = new Queue<FirebaseEvent>();
        private Queue<FacebookEvent> facebookEvents = new Queue<FacebookEvent>();

        /// <summary>
        /// Every event goes into both queues.
        /// </summary>
        public void LogEvent(string name)
        {
            FirebaseEvent firebaseEvent = new FirebaseEvent(0f, name);
            firebaseEvents.Enqueue(firebaseEvent);
            FacebookEvent facebookEvent = new FacebookEvent(0f, name);
            facebookEvents.Enqueue(facebookEvent);
        }

        public void LogEvent(string name, string paramName, string paramValue)
        {
            FirebaseEvent firebaseEvent = new FirebaseEvent(0f, name, paramName, paramValue);
            firebaseEvents.Enqueue(firebaseEvent);
            FacebookEvent facebookEvent = new FacebookEvent(0f, name, paramName, paramValue);
            facebookEvents.Enqueue(facebookEvent);
        }

        /// <summary>
        /// Each queue handles only its head, at most one event per frame. An event is eligible once
        /// GetElapsedSeconds reports more than 0.5 s.
        /// </summary>
        private void Update()
        {
            // 업데이트에서 이벤트 매서드 호출
            FirebaseEvent firebaseEvent = firebaseEvents.Count > 0 ? firebaseEvents.Peek() : null;
            if (firebaseEvent != null)
            {
                // Firebase events stay queued until dependencies report Available. Until then the
                // check message is sent every frame.
                if (Firebase.FirebaseApp.CheckDependencies() == Firebase.DependencyStatus.Available)
                {
                    float diff = firebaseEvent.GetElapsedSeconds();
                    if (diff > 0.5f)
                    {
                        // A null parameter name selects the overload without a parameter.
                        if(firebaseEvent.Param_Name == null)
                            Firebase.Analytics.FirebaseAnalytics.LogEvent(firebaseEvent.Name);
                        else
                            Firebase.Analytics.FirebaseAnalytics.LogEvent(firebaseEvent.Name, firebaseEvent.Param_Name, firebaseEvent.Param_Value);
                        // The event is dequeued only after LogEvent returns.
                        firebaseEvents.Dequeue();
                    }
                }
                else
                {
                    Messaging.Instance.Send(MessagingEvent.FIREBASE_ANALYTICS_PROPERTIES_CHECK, "Eorror");
                }
            }

            FacebookEvent facebookEvent = facebookEvents.Count > 0 ? facebookEvents.Peek() : null;
            if (facebookEvent != null)
            {
                float diff = facebookEvent.GetElapsedSeconds();
                if (diff > 0.5f)
                {
                    facebookEvents.Dequeue();
                }
            }
        }
    }
}
