// Stand-in for UnityEngine (Unity engine): AudioClip and AudioSource. A clip knows its name and length
// (its samples are not kept: nothing is heard); a source keeps what is set on it and logs every sound it
// starts to Stubs.AudioLog, so a run can read back the clip, the volume and pitch it was played at and
// where in the clip it started.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        /// <summary>Sample frames per channel.</summary>
        public int samples { get; private set; }

        public int frequency { get; private set; }

        /// <summary>Seconds.</summary>
        public float length
        {
            get { return samples / (float)frequency; }
        }

        /// <summary>A clip of the given size (lengthSamples frames at frequency per second).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                frequency = frequency
            };
        }

        /// <summary>Takes the clip's samples; they are not kept, since nothing is heard.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float pitchValue = 1f;
        float volumeValue = 1f;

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

        /// <summary>Plays the clip from time (which a caller may have set beforehand).</summary>
        public void Play()
        {
            if (clip == null) return;
            Stubs.AudioLog.Add(this);
        }
    }
}

namespace Stubs
{
    /// <summary>
    /// Stand-in-only: every sound an AudioSource started, in order, with the source's settings at
    /// that moment. Cleared by Engine.Reset.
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
            /// <summary>Where in the clip it started, seconds.</summary>
            public float StartTime;
            /// <summary>Game time (Time.time) when it started.</summary>
            public float Time;
        }

        public static readonly List<Played> Sounds = new List<Played>();

        static AudioLog()
        {
            Engine.Resetting += () => Sounds.Clear();
        }

        internal static void Add(UnityEngine.AudioSource source)
        {
            Sounds.Add(new Played
            {
                Source = source,
                Clip = source.clip,
                ClipName = source.clip.name,
                Volume = source.volume,
                Pitch = source.pitch,
                StartTime = source.time,
                Time = UnityEngine.Time.time
            });
        }
    }
}
