using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MultiverseCards.Util;

/// <summary>
/// The mod's sounds: WAV clips embedded in the plug-in (Sounds/&lt;clip&gt;.wav), read once and
/// kept, so an effect only names its clip. Each play gets its own short-lived source, so sounds
/// started in the same moment overlap instead of cutting each other off.
/// </summary>
internal static class Sfx
{
    private static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Clips that failed to load once are never retried, so a missing sound warns once and
    /// later plays cost no resource read.
    /// </summary>
    private static readonly HashSet<string> Missing = new HashSet<string>();

    /// <summary>Plays <paramref name="clip"/> at <paramref name="volume"/> × the Sound Volume
    /// setting, at <paramref name="pitch"/>, from <paramref name="startTime"/> seconds into the
    /// clip. A clip that cannot be loaded is skipped.</summary>
    internal static void Play(string clip, float volume = 1f, float pitch = 1f, float startTime = 0f)
    {
        AudioClip c = Clip(clip);
        if (c == null) return;
        GameObject go = new GameObject("MV_Sfx_" + clip);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = c;
        source.volume = volume * Plugin.SoundVolume.Value;
        source.pitch = pitch;
        // A start past the end would leave nothing to hear; it is held at the end so the seek
        // stays inside the clip.
        source.time = Mathf.Min(startTime, c.length);
        source.Play();
        // The source goes once what is left of the clip has played at this pitch.
        Object.Destroy(go, (c.length - source.time) / pitch);
    }

    /// <summary>The clip by name, loaded and cached on first use; null when it is missing or
    /// unreadable.</summary>
    private static AudioClip Clip(string name)
    {
        AudioClip c;
        if (Clips.TryGetValue(name, out c) && c != null) return c;
        if (Missing.Contains(name)) return null;
        c = Load(name);
        if (c == null) { Missing.Add(name); return null; }
        return Clips[name] = c;
    }

    /// <summary>Reads an embedded PCM WAV into an AudioClip.</summary>
    private static AudioClip Load(string name)
    {
        string resource = "MultiverseCards.Sounds." + name + ".wav";
        using (Stream stream = typeof(Sfx).Assembly.GetManifestResourceStream(resource))
        {
            if (stream == null)
            {
                Plugin.Log?.LogWarning("Missing sound '" + resource + "'.");
                return null;
            }
            using (BinaryReader reader = new BinaryReader(stream))
            {
                // RIFF header: "RIFF", size, "WAVE"; then chunks of id, size and data, padded to
                // an even length. Only "fmt " and "data" matter here.
                if (new string(reader.ReadChars(4)) != "RIFF") return Unreadable(resource);
                reader.ReadInt32();
                if (new string(reader.ReadChars(4)) != "WAVE") return Unreadable(resource);
                int format = 0, channels = 0, rate = 0, bits = 0;
                byte[] data = null;
                while (data == null && stream.Position + 8 <= stream.Length)
                {
                    string id = new string(reader.ReadChars(4));
                    int size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        format = reader.ReadInt16();
                        channels = reader.ReadInt16();
                        rate = reader.ReadInt32();
                        reader.ReadInt32();  // byte rate
                        reader.ReadInt16();  // block align
                        bits = reader.ReadInt16();
                        reader.ReadBytes(size - 16);
                    }
                    else if (id == "data") data = reader.ReadBytes(size);
                    else reader.ReadBytes(size);
                    if ((size & 1) == 1 && data == null) reader.ReadByte();
                }
                // Format 1 is integer PCM, 3 is IEEE float (32-bit only).
                if (data == null || channels <= 0 || (format != 1 && format != 3) || (format == 3 && bits != 32))
                    return Unreadable(resource);
                float[] samples = Samples(data, bits, format == 3);
                if (samples == null) return Unreadable(resource);
                AudioClip clip = AudioClip.Create(name, samples.Length / channels, channels, rate, false);
                clip.SetData(samples, 0);
                return clip;
            }
        }
    }

    /// <summary>Interleaved samples as floats in -1..1, the form AudioClip.SetData takes.
    /// Null for a sample size it does not know.</summary>
    private static float[] Samples(byte[] data, int bits, bool isFloat)
    {
        int bytes = bits / 8;
        if (bytes < 1 || bytes > 4) return null;
        float[] samples = new float[data.Length / bytes];
        for (int i = 0; i < samples.Length; i++)
        {
            int o = i * bytes;
            if (isFloat) samples[i] = System.BitConverter.ToSingle(data, o);
            // 8-bit WAV is unsigned around 128; wider sizes are signed little-endian.
            else if (bytes == 1) samples[i] = (data[o] - 128) / 128f;
            else if (bytes == 2) samples[i] = (short)(data[o] | data[o + 1] << 8) / 32768f;
            else if (bytes == 3) samples[i] = ((data[o] << 8 | data[o + 1] << 16 | data[o + 2] << 24) >> 8) / 8388608f;
            else samples[i] = System.BitConverter.ToInt32(data, o) / 2147483648f;
        }
        return samples;
    }

    private static AudioClip Unreadable(string resource)
    {
        Plugin.Log?.LogWarning("Unreadable sound '" + resource + "'.");
        return null;
    }
}
