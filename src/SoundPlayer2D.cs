using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's 2D sounds: effects, solo effects that never overlap themselves, and one
/// looping background music. It lives on its own GameObject, made on the first Get, which
/// survives scene loads. Effects play only while use_sound is on, music only while use_music is
/// on, and nothing at all while RuntimeData.share.m_disable_sound is set.
/// </summary>
[AddComponentMenu("Game/Sound/SoundPlayer2D")]
public class SoundPlayer2D : MonoBehaviour
{
    private static SoundPlayer2D m_instance;

    private AudioSource m_music;
    private AudioSource m_effect;

    /// <summary>
    /// The solo clip playing now and the seconds it has left.
    /// </summary>
    private SoloClip m_solo;

    /// <summary>
    /// Effects waiting for their delay; duration holds the seconds left before each starts.
    /// </summary>
    private List<SoloClip> m_delayed = new List<SoloClip>();

    public static SoundPlayer2D Get
    {
        get
        {
            if (m_instance == null)
            {
                GameObject go = new GameObject("SoundPlayer2D");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<SoundPlayer2D>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_music = gameObject.AddComponent<AudioSource>();
        m_music.loop = true;
        m_effect = gameObject.AddComponent<AudioSource>();
        m_effect.loop = false;
    }

    void Update()
    {
        float dt = Time.deltaTime;

        if (m_solo != null)
        {
            m_solo.duration -= dt;
            if (m_solo.duration <= 0)
            {
                m_solo = null;
            }
        }

        for (int i = m_delayed.Count - 1; i >= 0; i--)
        {
            SoloClip sc = m_delayed[i];
            sc.duration -= dt;
            if (sc.duration <= 0)
            {
                m_delayed.RemoveAt(i);
                if (SoundOn())
                {
                    m_effect.PlayOneShot(sc.clip);
                }
            }
        }

        // Music turned off without Stop (a share turns use_music off for its duration) falls silent.
        if (!MusicOn() && m_music.isPlaying)
        {
            m_music.Stop();
        }
    }

    private bool SoundOn()
    {
        return !RuntimeData.share.m_disable_sound && RuntimeData.userData.usersettings.use_sound;
    }

    private bool MusicOn()
    {
        return !RuntimeData.share.m_disable_sound && RuntimeData.userData.usersettings.use_music;
    }

    /// <summary>
    /// Plays an effect after delay seconds (0: at once). Effects may overlap.
    /// </summary>
    public void PlayOnce(AudioClip clip, float delay)
    {
        if (clip == null || !SoundOn())
        {
            return;
        }

        if (delay <= 0)
        {
            m_effect.PlayOneShot(clip);
        }
        else
        {
            SoloClip sc = new SoloClip();
            sc.clip = clip;
            sc.duration = delay;
            m_delayed.Add(sc);
        }
    }

    /// <summary>
    /// Plays an effect only when the solo effect before it has ended, so calling it on every frame
    /// plays the clip back to back instead of piling it up.
    /// </summary>
    public void PlaySolo(AudioClip clip)
    {
        if (clip == null || m_solo != null || !SoundOn())
        {
            return;
        }

        m_solo = new SoloClip();
        m_solo.clip = clip;
        m_solo.duration = clip.length;
        m_effect.PlayOneShot(clip);
    }

    /// <summary>
    /// Makes clip the background music and starts it. Passing the clip already set changes
    /// nothing, so a music stopped by Stop stays stopped until Loop().
    /// </summary>
    public void Loop(AudioClip clip)
    {
        if (clip == null || m_music.clip == clip)
        {
            return;
        }

        m_music.Stop();
        m_music.clip = clip;
        Loop();
    }

    /// <summary>
    /// Starts the background music again, if music is on.
    /// </summary>
    public void Loop()
    {
        if (m_music.clip == null || m_music.isPlaying || !MusicOn())
        {
            return;
        }

        m_music.loop = true;
        m_music.Play();
    }

    /// <summary>
    /// Stops the background music. The clip is kept for Loop().
    /// </summary>
    public void Stop()
    {
        m_music.Stop();
    }
}
