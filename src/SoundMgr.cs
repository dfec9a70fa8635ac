using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kind of a sound in the sound tables; it picks the folder the clip is loaded from.
/// </summary>
public enum SoundType
{
    BGM,
    FX,
    UI
}

/// <summary>
/// Plays the game's sounds by their sound-table key: one looping background track, and one-shot
/// effects in 2D or at a world position. Clips come from ResourceMgr.LoadAudio and are kept once
/// loaded. The BGM and effect options of OptionMgr are honoured: effects (FX and UI sounds) are not
/// played while off, and the background track plays silent while off.
/// </summary>
public class SoundMgr : MonoBehaviour
{
    private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();

    private AudioSource _bgmSource;
    private AudioSource _fxSource;

    private float _bgmVolume = 1f;
    private float _fxVolume = 1f;

    public void Init()
    {
        _bgmSource = gameObject.AddComponent<AudioSource>();
        _bgmSource.loop = true;
        _fxSource = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>
    /// Loads the clip for soundKey ahead of its first play.
    /// </summary>
    public IEnumerator Load(string soundKey)
    {
        GetClip(soundKey);
        yield break;
    }

    /// <summary>
    /// Starts soundKey as the looping background track, replacing the current one.
    /// </summary>
    public void PlayBgm(string soundKey)
    {
        _bgmSource.Stop();
        _bgmSource.clip = GetClip(soundKey);
        _bgmSource.volume = OptionMgr.IsBgmPlaying ? _bgmVolume : 0f;
        if (_bgmSource.clip != null)
        {
            _bgmSource.Play();
        }
    }

    public void Play2D(string soundKey)
    {
        var clip = GetFxClip(soundKey);
        if (clip != null)
        {
            _fxSource.PlayOneShot(clip, _fxVolume);
        }
    }

    public void Play3D(string soundKey, Vector3 position)
    {
        var clip = GetFxClip(soundKey);
        if (clip != null)
        {
            AudioSource.PlayClipAtPoint(clip, position, _fxVolume);
        }
    }

    /// <summary>
    /// Stops the background track and the 2D effects.
    /// </summary>
    public void Stop()
    {
        _bgmSource.Stop();
        _fxSource.Stop();
    }

    /// <summary>
    /// Pauses the background track; effects still play (the pause sound itself).
    /// </summary>
    public void Pause()
    {
        _bgmSource.Pause();
    }

    public void Resume()
    {
        _bgmSource.UnPause();
    }

    /// <summary>
    /// Sets the volume of the background track (BGM) or of the effects (FX and UI).
    /// </summary>
    public void SetVolume(SoundType type, float volume)
    {
        if (type == SoundType.BGM)
        {
            _bgmVolume = volume;
            _bgmSource.volume = volume;
        }
        else
        {
            _fxVolume = volume;
            _fxSource.volume = volume;
        }
    }

    /// <summary>
    /// The clip of an effect, or null when effects are off or the key has no clip.
    /// </summary>
    private AudioClip GetFxClip(string soundKey)
    {
        if (!OptionMgr.IsFxSoundPlaying)
        {
            return null;
        }

        return GetClip(soundKey);
    }

    private AudioClip GetClip(string soundKey)
    {
        AudioClip clip;
        if (_clips.TryGetValue(soundKey, out clip))
        {
            return clip;
        }

        clip = ResourceMgr.LoadAudio(soundKey);
        if (clip != null)
        {
            _clips.Add(soundKey, clip);
        }
        return clip;
    }
}
