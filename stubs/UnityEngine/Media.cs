// Stand-in for Unity's media assets: Texture2D read from PNG bytes (size from the header), Sprite,
// AudioClip decoded from MP3 bytes with the NLayer package (so its length is real), an AudioSource
// that plays a clip for its length without a sound card, TextAsset, AssetBundle and Animator.
using System;
using System.IO;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public byte[] bytes { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads the size from a PNG header; other data leaves the texture as it was.</summary>
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            bytes = data;
            return true;
        }

        Color32[] pixels;

        /// <summary>No image is decoded here: a new texture's pixels are clear.</summary>
        public Color32[] GetPixels32() { return pixels ?? (pixels = new Color32[width * height]); }
        public void SetPixels32(Color32[] colors) { pixels = colors; }
        public void Apply() { }
    }

    /// <summary>Art that this repo does not hold: a blank placeholder with a name.</summary>
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text { get; set; } = string.Empty;
    }

    public class AssetBundle : Object { }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { Debug.Log(gameObject.name + " animator trigger " + name); }
        public void Play(string stateName) { Debug.Log(gameObject.name + " animator plays " + stateName); }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }

        /// <summary>Decodes the whole MP3 to learn its length; null when the bytes are not MP3.</summary>
        public static AudioClip FromMp3(string name, byte[] mp3)
        {
            try
            {
                using (NLayer.MpegFile file = new NLayer.MpegFile(new MemoryStream(mp3)))
                {
                    float[] buffer = new float[4096];
                    long samples = 0;
                    int n;
                    while ((n = file.ReadSamples(buffer, 0, buffer.Length)) > 0) samples += n;
                    if (samples == 0 || file.SampleRate == 0) return null;
                    return new AudioClip
                    {
                        name = name,
                        frequency = file.SampleRate,
                        channels = file.Channels,
                        length = (float)samples / file.Channels / file.SampleRate,
                    };
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("AudioClip - not an MP3: " + name + " (" + e.Message + ")");
                return null;
            }
        }
    }

    /// <summary>Plays a clip for its length by the clock; nothing is heard. Play after Pause resumes.</summary>
    public class AudioSource : Behaviour
    {
        float startedAt = -1f, pausedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        public float time
        {
            get
            {
                if (clip == null || startedAt < 0) return 0f;
                float t = (pausedAt >= 0 ? pausedAt : Time.realtimeSinceStartup) - startedAt;
                return loop ? t % Math.Max(clip.length, 0.001f) : Math.Min(t, clip.length);
            }
        }

        public bool isPlaying
        {
            get { return clip != null && startedAt >= 0 && pausedAt < 0 && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
        }

        public void Play()
        {
            if (clip == null) return;
            if (pausedAt >= 0) { UnPause(); return; }
            startedAt = Time.realtimeSinceStartup;
            pausedAt = -1f;
            Debug.Log("AudioSource plays " + clip.name + " (" + clip.length.ToString("0.00") + " s)");
        }

        public void Pause()
        {
            if (isPlaying) pausedAt = Time.realtimeSinceStartup;
        }

        public void UnPause()
        {
            if (pausedAt < 0) return;
            startedAt += Time.realtimeSinceStartup - pausedAt;
            pausedAt = -1f;
        }

        public void Stop()
        {
            startedAt = -1f;
            pausedAt = -1f;
        }
    }
}
