// Stand-in for Papae's AudioManager (Papae.UnitySDK.Managers); a plain audio device replacement that prints what it would play.
using System.Collections.Generic;
using UnityEngine;

namespace Papae.UnitySDK.Managers
{
    public enum MusicTransition { Swift, LinearFade, CrossFade }

    public class AudioManager : MonoBehaviour
    {
        private static AudioManager instance;

        /// <summary>The clips the game asks for by name (the host fills it with named placeholder clips).</summary>
        public List<AudioClip> playlist = new List<AudioClip>();

        private bool musicOn = true;
        private bool soundOn = true;
        private AudioClip currentMusic;

        public static AudioManager Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<AudioManager>();
                if (instance == null) instance = new GameObject("AudioManager").AddComponent<AudioManager>();
                return instance;
            }
        }

        /// <summary>Off stops the music; on again resumes the last music asked for.</summary>
        public bool IsMusicOn
        {
            get { return musicOn; }
            set
            {
                if (musicOn == value) return;
                musicOn = value;
                if (currentMusic != null) System.Console.WriteLine(value ? "[Audio] music: " + currentMusic.name : "[Audio] music stopped");
            }
        }

        public bool IsSoundOn
        {
            get { return soundOn; }
            set { soundOn = value; }
        }

        private void Awake()
        {
            if (instance == null) instance = this;
        }

        /// <summary>The playlist clip with that name, or null.</summary>
        public AudioClip GetClipFromPlaylist(string clipName)
        {
            foreach (AudioClip clip in playlist) if (clip != null && clip.name == clipName) return clip;
            return null;
        }

        public void PlayBGM(AudioClip clip, MusicTransition transition = MusicTransition.Swift, float transitionDuration = 1f)
        {
            if (clip == null) return;
            currentMusic = clip;
            if (musicOn) System.Console.WriteLine("[Audio] music: " + clip.name);
        }

        /// <summary>Plays a sound once; callback runs at once (the stand-in clips have no length).</summary>
        public void PlayOneShot(AudioClip clip, System.Action callback = null)
        {
            if (clip != null && soundOn) System.Console.WriteLine("[Audio] sound: " + clip.name);
            if (callback != null) callback();
        }
    }
}
