using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sound player for every scene. Sound effects are one-shots; music is kept per path (or id)
/// so StopMusicByPath can stop it by name; the background music is a single track. Paths are
/// Resources paths of AudioClips, e.g. "UI/button" or "stir".
/// </summary>
public class AudioManager : MonoBehaviour
{
    static AudioManager m_instance;
    public static AudioManager Instance
    {
        get
        {
            // Created on first use and kept across scene loads, as RoleManager does.
            if (m_instance == null)
            {
                var temp = new GameObject("[AudioManager]");
                m_instance = temp.AddComponent<AudioManager>();
                DontDestroyOnLoad(temp);
            }
            return m_instance;
        }
    }

    AudioSource m_effectSource;
    AudioSource m_bgSource;
    Dictionary<string, AudioSource> m_musicSources = new Dictionary<string, AudioSource>();

    void Awake()
    {
        // Keeps one instance across scene loads by destroying any later duplicate.
        if (m_instance != null && m_instance != this)
        {
            Destroy(gameObject);
            return;
        }
        name = "[AudioManager]";
        m_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    AudioSource effectSource
    {
        get
        {
            // One source serves all effects; PlayOneShot lets them overlap.
            if (!m_effectSource)
            {
                m_effectSource = CreateSource();
            }
            return m_effectSource;
        }
    }

    AudioSource bgSource
    {
        get
        {
            if (!m_bgSource)
            {
                m_bgSource = CreateSource();
            }
            return m_bgSource;
        }
    }

    AudioSource CreateSource()
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        source.loop = false;
        return source;
    }

    /// <summary>
    /// Plays the clip at the Resources path once. A delay (in seconds of game time) postpones it,
    /// e.g. to stagger sounds with the tweens they go with.
    /// </summary>
    public void PlaySoundEffect(string path, float volume = 1f, float delay = 0f)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        if (delay > 0f)
        {
            StartCoroutine(PlaySoundEffectLater(path, volume, delay));
            return;
        }
        PlayEffect(LoadClip(path), volume);
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        PlayEffect(clip, 1f);
    }

    IEnumerator PlaySoundEffectLater(string path, float volume, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlayEffect(LoadClip(path), volume);
    }

    void PlayEffect(AudioClip clip, float volume)
    {
        if (!clip)
        {
            return;
        }
        effectSource.PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Plays the clip at the Resources path as music, kept under that path so StopMusicByPath can
    /// stop it. If that music is already playing it carries on, unless restart is true.
    /// </summary>
    public void PlayMusic(string path, float volume = 1f, bool loop = true, bool restart = false)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        AudioSource source;
        if (!m_musicSources.TryGetValue(path, out source) || !source)
        {
            source = CreateSource();
            m_musicSources[path] = source;
        }
        source.volume = volume;
        source.loop = loop;
        if (source.isPlaying && !restart)
        {
            return;
        }
        AudioClip clip = LoadClip(path);
        if (!clip)
        {
            return;
        }
        source.Stop();
        source.clip = clip;
        source.Play();
    }

    /// <summary>
    /// Stops the music started under this path or id; nothing happens when it is not playing.
    /// </summary>
    public void StopMusicByPath(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        AudioSource source;
        if (m_musicSources.TryGetValue(path, out source) && source)
        {
            source.Stop();
        }
    }

    /// <summary>
    /// Plays the background track; there is one at a time, so a new clip replaces the old one,
    /// while the clip already playing carries on (pages sharing a track do not restart it).
    /// </summary>
    public void PlayBgMusic(AudioClip clip, bool loop)
    {
        if (!clip)
        {
            return;
        }
        AudioSource source = bgSource;
        source.loop = loop;
        if (source.clip == clip && source.isPlaying)
        {
            return;
        }
        source.Stop();
        source.clip = clip;
        source.Play();
    }

    public void PlayBgMusic(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        PlayBgMusic(LoadClip(path), true);
    }

    AudioClip LoadClip(string path)
    {
        AudioClip clip = Resources.Load<AudioClip>(path);
        if (!clip)
        {
            Debug.LogWarning("AudioManager: no AudioClip at Resources path \"" + path + "\"");
        }
        return clip;
    }
}
