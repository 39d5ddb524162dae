/*
 * Keeps one looping AudioSource with the BGM clip loaded in Awake, and DontDestroyOnLoad carries
 * it across scene loads. PlayBG does nothing while music is playing, so calling it again never
 * restarts the track.
 */
using UnityEngine;
using UnityBase.Pattern;
using UnityBase.Resource;

/// <summary>
/// Background music player, kept across scenes.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : SingletonObject<SoundManager>
{
    AudioSource BGSource;

    public void Awake()
    {
        DontDestroyOnLoad(this);
        BGSource = GetComponent<AudioSource>();
        BGSource.loop = true;
        BGSource.clip = ResourceManager._Instance.Load<AudioClip>("Sound", "BGM");
    }

    public void PlayBG()
    {
        if (!BGSource.isPlaying)
        {
            BGSource.Play();
        }
    }

    public void StopBG()
    {
        BGSource.Stop();
    }
}
