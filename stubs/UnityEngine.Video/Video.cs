// Stand-in for Unity's engine (UnityEngine.Video): a VideoPlayer that prepares when its url names a file that exists and plays nothing visible.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    // A MonoBehaviour (Unity's is a Behaviour) so that the frame loop sends it Start and Update.
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        [field: NonSerialized] public event EventHandler prepareCompleted;
        [field: NonSerialized] public event ErrorEventHandler errorReceived;
        int due = -1;
        bool play;
        public string url { get; set; }
        public VideoSource source { get; set; }
        public bool isPrepared { get; private set; }
        public bool isPlaying => play && isPrepared;
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;
        public RenderTexture targetTexture { get; set; }
        public Texture texture => isPrepared ? targetTexture : null;
        public void Prepare() { if (!isPrepared && due < 0) due = Time.frameCount + 1; }
        public void Play() { Prepare(); play = true; }
        public void Pause() => play = false;
        public void Stop() { play = isPrepared = false; due = -1; }

        void Start() { if (playOnAwake && !string.IsNullOrEmpty(url)) Play(); }

        // Preparation ends on a later frame than the Prepare call.
        void Update()
        {
            if (due < 0 || Time.frameCount < due) return;
            due = -1;
            string path = url ?? "";
            if (Uri.TryCreate(path, UriKind.Absolute, out var u)) path = u.IsFile ? u.LocalPath : null;
            if (source == VideoSource.Url && path != null && File.Exists(path)) { isPrepared = true; prepareCompleted?.Invoke(this); }
            else { play = false; errorReceived?.Invoke(this, "VideoPlayer cannot play url: " + url); }
        }
    }
}
