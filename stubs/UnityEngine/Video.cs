// Stand-in for Unity's Video module (UnityEngine.Video): a player that decodes nothing. Its clock runs on
// the engine's simulated time, its length is read from the WebM file, and it raises the engine's events.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        internal static readonly List<VideoPlayer> players = new List<VideoPlayer>();
        [SerializeField] private string m_Url = "";
        private double m_Time;
        private int seekFrame = -1;
        private readonly Dictionary<ushort, (bool mute, float volume)> audio = new Dictionary<ushort, (bool, float)>();

        public VideoPlayer() { players.Add(this); }

        /// <summary>Raised when playback reaches the end; the player then stops.</summary>
        public event EventHandler loopPointReached;
        /// <summary>Raised on the frame after time was set.</summary>
        public event EventHandler seekCompleted;

        /// <summary>When set, a player that is awake starts as soon as it is given a clip.</summary>
        public bool playOnAwake = true;
        public VideoSource source { get; set; }
        public bool isPlaying { get; private set; }
        public double length { get; private set; }
        public float frameRate => 30f;
        public ulong frameCount => (ulong)(length * frameRate);

        public string url
        {
            get => m_Url;
            set
            {
                m_Url = value ?? "";
                isPlaying = false;
                m_Time = 0;
                length = File.Exists(m_Url) ? Engine.ReadWebmLength(m_Url) : 0;
                if (playOnAwake && m_Url != "" && enabled && gameObject.activeInHierarchy) Play();
            }
        }

        public double time
        {
            get => m_Time;
            set
            {
                m_Time = System.Math.Clamp(value, 0, length);
                seekFrame = Engine.frameCount;
            }
        }

        public void Play()
        {
            if (length <= 0) { Debug.LogError("VideoPlayer cannot play: " + url); return; }
            isPlaying = true;
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            m_Time = 0;
        }

        public void SetDirectAudioMute(ushort trackIndex, bool mute) => audio[trackIndex] = (mute, GetDirectAudioVolume(trackIndex));
        public void SetDirectAudioVolume(ushort trackIndex, float volume) => audio[trackIndex] = (GetDirectAudioMute(trackIndex), volume);
        public bool GetDirectAudioMute(ushort trackIndex) => audio.TryGetValue(trackIndex, out var a) && a.mute;
        public float GetDirectAudioVolume(ushort trackIndex) => audio.TryGetValue(trackIndex, out var a) ? a.volume : 1f;

        internal static void Tick()
        {
            players.RemoveAll(p => p.destroyed);
            foreach (var player in players.Where(p => !p.destroyed && p.enabled && p.gameObject.activeInHierarchy).ToList())
                Engine.Call(player.Advance);
        }

        void Advance()
        {
            if (seekFrame >= 0 && seekFrame < Engine.frameCount)
            {
                seekFrame = -1;
                seekCompleted?.Invoke(this);
            }
            if (!isPlaying || seekFrame >= 0) return;
            m_Time += Time.deltaTime;
            if (m_Time < length) return;
            m_Time = length;
            isPlaying = false;
            loopPointReached?.Invoke(this);
        }
    }
}
