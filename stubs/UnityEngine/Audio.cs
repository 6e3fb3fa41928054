// Stand-in for UnityEngine's audio: clips (WAV files read for their length), sources that play for a clip's length.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };

        /// <summary>
        /// Reads the byte rate from the header and the size of the data chunk; length is size
        /// divided by byte rate, and no samples are kept.
        /// </summary>
        internal static AudioClip FromWav(string path)
        {
            byte[] wav = File.ReadAllBytes(path);
            int rate = BitConverter.ToInt32(wav, 24), bytesPerSecond = BitConverter.ToInt32(wav, 28), pos = 12;
            while (pos + 8 <= wav.Length && System.Text.Encoding.ASCII.GetString(wav, pos, 4) != "data")
                pos += 8 + BitConverter.ToInt32(wav, pos + 4);
            int size = pos + 8 <= wav.Length ? BitConverter.ToInt32(wav, pos + 4) : 0;
            return new AudioClip { name = Path.GetFileNameWithoutExtension(path), length = (float)size / bytesPerSecond };
        }
    }

    /// <summary>
    /// No sound is made; the source only tracks start and pause times against unscaled time to
    /// judge whether it is still playing.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool mute, loop;
        [NonSerialized] bool m_playing, m_paused;
        [NonSerialized] float m_start, m_pausedAt;

        public bool isPlaying => m_playing && !m_paused && clip != null && (loop || Time.unscaledTime - m_start < clip.length);

        public void Play()
        {
            if (clip == null) return;
            m_playing = true;
            m_paused = false;
            m_start = Time.unscaledTime;
            Debug.Log("Sound: " + clip.name + " plays on " + name + (mute ? " (muted)" : ""));
        }

        public void Stop() => m_playing = m_paused = false;

        public void Pause()
        {
            if (!isPlaying) return;
            m_paused = true;
            m_pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!m_paused) return;
            m_paused = false;
            m_start += Time.unscaledTime - m_pausedAt;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource src = go.AddComponent<AudioSource>();
            src.clip = clip;
            src.volume = volume;
            src.Play();
            Destroy(go, clip.length);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!s_loaded.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
                asset = typeof(T) == typeof(AudioClip) && File.Exists(file) ? AudioClip.FromWav(file) : null;
                s_loaded[path] = asset;
            }
            return asset as T;
        }
    }
}
