/*
 * Plays music and effects through two AudioSources added, with an AudioListener, to the
 * GameManager object. Instance adds the component on first access, and Init must run before any
 * play call because it creates the sources and applies volumes saved under KeySoundBGM and
 * KeySoundEffect, defaulting to 1. Clips load from the sounds bundle by enum name on first use and
 * stay cached in m_ACDic.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
        m_ASBGM.volume = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundBGM, "1").ToFloat();
        m_ASEffect.volume = GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeySoundEffect, "1").ToFloat();
    }

    public void PlayBGM(SoundName soundName, float pitch = 1)
    {
        AudioClip _clip;
        if (!m_ACDic.TryGetValue(soundName, out _clip))
        {
            _clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, _clip);
        }
        // Kills any pitch tween left from an earlier call, then glides to the requested pitch over
        // one second; this happens even when the same track keeps playing.
        m_ASBGM.DOKill(false);
        m_ASBGM.DOPitch(pitch, 1);
        // Asking for the track already playing returns without restarting it; every other case
        // starts the clip from its beginning.
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == _clip)
            {
                return;
            }
            m_ASBGM.clip = _clip;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = _clip;
            m_ASBGM.Play();
        }
    }

    public void PlayEffect(SoundName soundName, float volumeScale = 1)
    {
        AudioClip _clip;
        if (!m_ACDic.TryGetValue(soundName, out _clip))
        {
            _clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, _clip);
        }
        // PlayOneShot lets effects overlap on the one source and scales by volumeScale on top of
        // the saved effect volume.
        m_ASEffect.PlayOneShot(_clip, volumeScale);
    }

    public void PlayEffect(string soundName)
    {
        // Enum.Parse throws when the string is not the exact name of a SoundName member.
        SoundName _soundName = (SoundName)Enum.Parse(typeof(SoundName), soundName);
        PlayEffect(_soundName);
    }

    public void PlayEffect(SoundName soundName, bool loop)
    {
        AudioClip _clip;
        if (!m_ACDic.TryGetValue(soundName, out _clip))
        {
            _clip = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, soundName.ToString());
            m_ACDic.Add(soundName, _clip);
        }
        // Sets the effect source's own clip and loop flag, and Play restarts the source with this
        // clip.
        m_ASEffect.loop = loop;
        m_ASEffect.clip = _clip;
        m_ASEffect.Play();
    }

    public void StopEffectLoop()
    {
        // Only clears the flag, so the current pass of the clip finishes before it stops;
        // StopEffect cuts it at once.
        m_ASEffect.loop = false;
    }

    public void StopEffect()
    {
        m_ASEffect.Stop();
    }

    public void StopBGM()
    {
        m_ASBGM.Stop();
    }

    public void Mute(bool IsMute)
    {
        // Muting leaves the stored volumes unchanged, so unmuting restores them.
        m_ASBGM.mute = m_ASEffect.mute = IsMute;
    }

}
