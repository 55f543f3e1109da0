/*
 * Keeps one persistent audio object: the first instance registers itself and survives scene loads,
 * builds one AudioSource per configured Sound, and plays clips looked up by name.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public Sound[] sounds;

    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        foreach (Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;
            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;
        }

        Play("BackgroundMusic");
    }

    public void Play(string sound)
    {
        // The name must match an entry, since Array.Find returns null when none does.
        Sound s = Array.Find(sounds, item => item.name == sound);
        s.source.Play();
    }

}
