using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the interface sounds by index and keeps the mute flags and volumes the settings screen
/// changes. Main is the story video's sound, which VideoController reads when a clip starts.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    //点击音效在列表中的序号
    public int VOICE;

    public List<AudioClip> clips = new List<AudioClip>();

    public AudioSource bgmAudio;

    public AudioSource soundAudio;

    /// <summary>
    /// source 0 is the sound source, any other the background music.
    /// </summary>
    public void PlayAudioByIndex(int index, int source = 0)
    {
        AudioSource audioSource = source == 0 ? soundAudio : bgmAudio;
        audioSource.clip = clips[index];
        audioSource.Play();
    }

    public bool IsOnMain { get; set; }

    public bool IsOnVoice
    {
        get { return soundAudio.mute; }
        set { soundAudio.mute = value; }
    }

    public bool IsOnBGM
    {
        get { return bgmAudio.mute; }
        set { bgmAudio.mute = value; }
    }

    public float VolumeMain { get; set; } = 1f;

    public float VolumeVoice
    {
        get { return soundAudio.volume; }
        set { soundAudio.volume = value; }
    }

    public float VolumeBGM
    {
        get { return bgmAudio.volume; }
        set { bgmAudio.volume = value; }
    }
}
