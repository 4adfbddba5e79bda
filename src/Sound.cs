/*
 * Holds the inspector audio settings for one clip and copies them onto an AudioSource; SetSource
 * must be called before Play, which plays through that source.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    private AudioSource source;
    public string clipName;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;

    [Range(0f, 1f)]
    public float pitch;

    public bool loop = false;

    public bool playOnAwake = false;

    public void SetSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
        source.pitch = pitch;
        source.volume = volume;
        source.playOnAwake = playOnAwake;
        source.loop = loop;
    }

    public void Play()
    {
        source.Play();
    }
}
