// A plain stand-in for the engine's audio and its web request for audio clips, so that the scripts
// run here. Nothing is sounded: a clip only knows its length, read from the file with NAudio (WAV)
// or NLayer (MP3), and a playing source's time grows with the frames.
using System;
using NAudio.Wave;
using NLayer;

namespace UnityEngine
{
    public enum AudioType
    {
        MPEG, WAV
    }

    public enum AudioDataLoadState
    {
        Unloaded, Loading, Loaded, Failed
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioDataLoadState loadState = AudioDataLoadState.Unloaded;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float time;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        internal string url;
        internal AudioType audioType;
        internal AudioClip clip;
        public bool isDone;

        /// <summary>Reads the file that the "file:///" url names and finds its length.</summary>
        public void SendWebRequest()
        {
            string path = url.StartsWith("file:///") ? url.Substring("file:///".Length) : url;
            clip = new AudioClip();
            try
            {
                if (audioType == AudioType.WAV)
                {
                    using (WaveFileReader reader = new WaveFileReader(path))
                    {
                        clip.length = (float)reader.TotalTime.TotalSeconds;
                    }
                }
                else
                {
                    using (MpegFile file = new MpegFile(path))
                    {
                        clip.length = (float)file.Duration.TotalSeconds;
                    }
                }
                clip.loadState = clip.length > 0 ? AudioDataLoadState.Loaded : AudioDataLoadState.Failed;
            }
            catch (Exception)
            {
                clip.loadState = AudioDataLoadState.Failed;
            }
            isDone = true;
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest { url = uri, audioType = audioType };
        }
    }

    public static class DownloadHandlerAudioClip
    {
        public static AudioClip GetContent(UnityWebRequest www)
        {
            return www.clip;
        }
    }
}
