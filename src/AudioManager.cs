using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The script of the audio object that PressStartGame activates. Its Awake gives each sound an
/// audio source of its own and plays those set to play on awake, so they start with the game.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public List<Sound> ListOfSounds;

    void Awake()
    {
        foreach (Sound sound in ListOfSounds)
        {
            sound.SetSource(gameObject.AddComponent<AudioSource>());
            if (sound.playOnAwake)
            {
                sound.Play();
            }
        }
    }
}
