// Stand-in for UnityEngine (Unity engine): AudioClip and AudioSource. A clip keeps its samples; a
// source keeps what is set on it, plays in time (isPlaying ends when the clip has run out) and logs
// every sound it starts to Stubs.AudioLog, so a run can read back the clip and the effective volume.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;

        AudioClip()
        {
        }

        /// <summary>Sample frames per channel.</summary>
        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return frequency > 0 ? samples / (float)frequency : 0f; }
        }

        /// <summary>A silent clip of the given size; its samples are filled with SetData.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        /// <summary>Writes interleaved samples from frame offsetSamples on; what runs past the end is cut.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            int n = Math.Min(data.Length, this.data.Length - start);
            if (start < 0 || n < 0) return false;
            Array.Copy(data, 0, this.data, start, n);
            return true;
        }

        /// <summary>Reads interleaved samples from frame offsetSamples on; what runs past the end reads as 0.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0) return false;
            int n = Math.Max(0, Math.Min(data.Length, this.data.Length - start));
            Array.Copy(this.data, start, data, 0, n);
            Array.Clear(data, n, data.Length - n);
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float pitchValue = 1f;
        float volumeValue = 1f;
        bool playing;
        readonly List<float> oneShotsLeft = new List<float>();

        public AudioClip clip { get; set; }

        /// <summary>Clamped to 0..1 as in Unity.</summary>
        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        /// <summary>Clamped to -3..3 as in Unity.</summary>
        public float pitch
        {
            get { return pitchValue; }
            set { pitchValue = Mathf.Clamp(value, -3f, 3f); }
        }

        /// <summary>Playback position in the clip, seconds.</summary>
        public float time { get; set; }

        public bool loop { get; set; }

        public float spatialBlend { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool mute { get; set; }

        /// <summary>True while the clip started by Play, or a one-shot, still sounds.</summary>
        public bool isPlaying
        {
            get { return playing || oneShotsLeft.Count > 0; }
        }

        /// <summary>Plays the clip from time (which a caller may have set beforehand).</summary>
        public void Play()
        {
            if (clip == null) return;
            if (time >= clip.length) time = 0f;
            playing = true;
            Stubs.AudioLog.Add(this, clip, volume, false);
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
            oneShotsLeft.Clear();
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>Plays clip over whatever is playing, at volume × volumeScale; clip and time are untouched.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShotsLeft.Add(clip.length);
            Stubs.AudioLog.Add(this, clip, volume * volumeScale, true);
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable()
        {
            playing = false;
            oneShotsLeft.Clear();
        }

        /// <summary>Sound runs on the real clock: time scale does not slow it, pitch does.</summary>
        void Update()
        {
            float step = Time.unscaledDeltaTime * Mathf.Abs(pitchValue);
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
            {
                oneShotsLeft[i] -= step;
                if (oneShotsLeft[i] <= 0f) oneShotsLeft.RemoveAt(i);
            }
            if (!playing || clip == null) return;
            time += step;
            if (time < clip.length) return;
            if (loop && clip.length > 0f) time %= clip.length;
            else
            {
                playing = false;
                time = 0f;
            }
        }
    }
}

namespace Stubs
{
    /// <summary>
    /// Stand-in-only: every sound an AudioSource started, in order, with the volume it was heard at
    /// (the source's volume, times the one-shot's scale; 0 when muted). Cleared by Engine.Reset.
    /// </summary>
    public static class AudioLog
    {
        public struct Played
        {
            public UnityEngine.AudioSource Source;
            public UnityEngine.AudioClip Clip;
            public string ClipName;
            public float Volume;
            public float Pitch;
            public bool OneShot;
            public float Time;
        }

        public static readonly List<Played> Sounds = new List<Played>();

        static AudioLog()
        {
            Engine.Resetting += () => Sounds.Clear();
        }

        internal static void Add(UnityEngine.AudioSource source, UnityEngine.AudioClip clip, float volume, bool oneShot)
        {
            Sounds.Add(new Played
            {
                Source = source,
                Clip = clip,
                ClipName = clip.name,
                Volume = source.mute ? 0f : volume,
                Pitch = source.pitch,
                OneShot = oneShot,
                Time = UnityEngine.Time.time
            });
        }
    }
}
