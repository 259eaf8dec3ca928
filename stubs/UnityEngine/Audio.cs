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
    public bool loop;
    public bool playOnAwake = true;

    public void Play()
    {
        if (clip != null)
        {
            PlayOneShot(clip);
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
    }
}

public class ParticleSystem : Component
{
    public void Play()
    {
    }
}
