using System.Collections.Generic;
using UnityEngine;

namespace HDSound
{
    /// <summary>
    /// Sound names; each is also its clip's path under Resources/Sound.
    /// </summary>
    public enum eSound
    {
        TitleBGM = 0,
        HeroHouseLevelUp,
        LegendItemGet,
    }

    /// <summary>
    /// Plays the background music on one looping source and effects on another.
    /// </summary>
    public class SoundManager : MonoBehaviour
    {
        private static SoundManager _instance;
        public static SoundManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
                    if (_instance == null)
                    {
                        var obj = new GameObject("SoundManager");
                        DontDestroyOnLoad(obj);
                        _instance = obj.AddComponent(typeof(SoundManager)) as SoundManager;
                    }
                }
                return _instance;
            }
        }

        private AudioSource mBGMSource;
        private AudioSource mEffectSource;
        private readonly Dictionary<eSound, AudioClip> mClips = new Dictionary<eSound, AudioClip>();

        /// <summary>
        /// Makes the two sources once; later calls keep them.
        /// </summary>
        public void Initialize()
        {
            if (mBGMSource == null)
            {
                mBGMSource = gameObject.AddComponent<AudioSource>();
                mBGMSource.loop = true;
                mBGMSource.playOnAwake = false;
            }
            if (mEffectSource == null)
            {
                mEffectSource = gameObject.AddComponent<AudioSource>();
                mEffectSource.playOnAwake = false;
            }
        }

        public void PlayBGM(eSound sound)
        {
            Initialize();
            mBGMSource.Stop();
            mBGMSource.clip = GetClip(sound);
            mBGMSource.Play();
        }

        public void SoundPlay(eSound sound, float volume = 1f)
        {
            Initialize();
            mEffectSource.PlayOneShot(GetClip(sound), volume);
        }

        /// <summary>
        /// The clip from Resources/Sound, or a silent clip of that name when the build has none.
        /// </summary>
        private AudioClip GetClip(eSound sound)
        {
            AudioClip clip;
            if (!mClips.TryGetValue(sound, out clip) || clip == null)
            {
                clip = Resources.Load("Sound/" + sound, typeof(AudioClip)) as AudioClip;
                if (clip == null)
                {
                    clip = new AudioClip(sound.ToString());
                }
                mClips[sound] = clip;
            }
            return clip;
        }
    }
}
