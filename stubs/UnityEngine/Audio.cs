// Stand-in for the game engine's UnityEngine API: AudioClip, AudioSource and ParticleSystem (playing prints, nothing renders).
using System;

namespace UnityEngine;

public class AudioClip : Object
{
    public AudioClip(string name)
    {
        this.name = name;
    }
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    public bool loop;
    public bool playOnAwake = true;

    public bool isPlaying { get; private set; }

    public void Play()
    {
        if (clip != null)
        {
            PlayOneShot(clip);
            isPlaying = true;
        }
    }

    public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
    {
        if (clip != null)
        {
            Console.Out.WriteLine("Audio: " + clip.name);
        }
    }

    public void Stop()
    {
        isPlaying = false;
    }
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
    }

    public void Stop()
    {
        isPlaying = false;
    }
}
