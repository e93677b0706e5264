using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the background music and the one-shot sounds. The audio files are not part of the
/// scripts, so each clip is a blank one named after its BGMName or SoundName.
/// </summary>
public class MusicManager : SingletonMono<MusicManager>
{
    private AudioSource BGMSource;
    private AudioSource SoundSource;
    private Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();

    private void Awake()
    {
        BGMSource = gameObject.AddComponent<AudioSource>();
        BGMSource.mute = PlayerPrefsManager.IsMuteBGM;
        SoundSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBGM(BGMName bgmName, bool loop)
    {
        BGMSource.clip = GetClip(bgmName.ToString());
        BGMSource.loop = loop;
        BGMSource.Play();
    }

    /// <summary>
    /// Nothing plays while sound is muted.
    /// </summary>
    public void PlaySound(SoundName soundName)
    {
        if (PlayerPrefsManager.IsMuteSound) return;
        SoundSource.PlayOneShot(GetClip(soundName.ToString()));
    }

    /// <summary>
    /// The flag is saved at once; PopupOption reads it back on the next line.
    /// </summary>
    public void SetBGMMute(bool mute)
    {
        PlayerPrefsManager.IsMuteBGM = mute;
        PlayerPrefs.Save();
        BGMSource.mute = mute;
    }

    public void SetSoundMute(bool mute)
    {
        PlayerPrefsManager.IsMuteSound = mute;
        PlayerPrefs.Save();
    }

    private AudioClip GetClip(string clipName)
    {
        if (!Clips.ContainsKey(clipName))
        {
            Clips.Add(clipName, new AudioClip { name = clipName });
        }
        return Clips[clipName];
    }
}
