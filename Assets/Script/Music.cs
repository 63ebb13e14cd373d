/*
 * Plays one background track at a time on a single AudioSource, picking the clip from musicClips
 * by the Type value and fading the old track out before switching. Whether music is enabled is
 * stored in CPlayerPrefs, and IronSource view-disappear and view-appear events stop and restart
 * playback through the shared isPause flag. Awake sets the static instance. Start subscribes to
 * the events only once per process, guarded by the static finished flag.
 */
using UnityEngine;
using System;
using System.Collections;
public class Music : MonoBehaviour
{
    public enum Type
    {
        None,
        Menu,
        Main_0,
        Main_1,
        Main_2,
        Main_3,
        Daily
    }

    /// <summary>
    /// The number of Main_ tracks that GetMusicTypeByWorld cycles through.
    /// </summary>
    private int PlaySceneMusicNum = 4;

    public AudioSource audioSource;
    [HideInInspector]
    public AudioClip[] musicClips;
    public static Music instance;
    private bool isPause = false;

    private Type currentType;
    private static bool finished = false;
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!finished)
        {
            finished = true;
            IronSourceEvents.onUnityViewDisAppearEvent += OnMusicPause;
            IronSourceEvents.onUnityViewDidAppearEvent += OnMusicPlay;
        }

    }

    public bool IsMuted()
    {
        return !IsEnabled();
    }

    public bool IsEnabled()
    {
        return CPlayerPrefs.GetBool("music_enabled", true);
    }

    public void SetEnabled(bool enabled, bool updateMusic = false)
    {
        CPlayerPrefs.SetBool("music_enabled", enabled);

        if (updateMusic)
            UpdateSetting();
    }

    public void Play(Type type)
    {

        if (type == Type.None)
        {
            return;
        }

        // The same type is restarted if the source is no longer playing, for example after Stop or
        // a pause.
        if (currentType != type || !audioSource.isPlaying)
        {
            StartCoroutine(PlayNewMusic(type));
        }
                
    }

    public void Play()
    {
        Play(currentType);
    }

    public void Stop()
    {
        audioSource.Stop();
    }

    IEnumerator PlayNewMusic(Type type)
    {
        // Fade-out lowers the volume by 0.2 every 0.1 s until it drops below 0.1. Starting from
        // 1.0 this takes five steps, about 0.5 s.
        while (audioSource.volume >= 0.1f)
        {
            audioSource.volume -= 0.2f;            
            yield return new WaitForSeconds(0.1f);
        }
        
        audioSource.Stop();
        currentType = type;
        // Depends on musicClips being ordered like Type, so index 0 lines up with None.
        audioSource.clip = musicClips[(int) type];
        // The clip is assigned even when music is disabled or paused, so a later Play or
        // UnPauseMusic starts the right track.
        if (IsEnabled() && !isPause)
            audioSource.Play();
        // The volume is restored after the fade so the next track plays at full level.
        audioSource.volume = 1f;
    }

    void UpdateSetting()
    {
        if (audioSource == null)
            return;

        if (IsEnabled())
        {
            Play();
        }
        else
        {
            audioSource.Stop();
        }
    }

    void OnApplicationPause(bool pause)
    {
    }

    void OnMusicPlay()
    {
        isPause = false;
        // isPause is cleared whether or not music is enabled, so a later PlayNewMusic can start
        // playback.
        if (instance.IsEnabled())
        {
            UnPauseMusic();
        }
        TalvoZa.Log.Info("TestMusic music play.");
    }

    void OnMusicPause()
    {
        isPause = true;
        if (instance.IsEnabled())
        {
            PauseMuisc();
        }

        TalvoZa.Log.Info("TestMusic music pause.");
    }

    /// <summary>
    /// Uses Stop rather than Pause, so UnPauseMusic restarts the clip from its beginning.
    /// </summary>
    public void PauseMuisc()
    {
        if (audioSource)
        {
            audioSource.Stop();
        }
    }

    public void UnPauseMusic()
    {
        if (audioSource)
        {
            audioSource.Play();
        }       
    }

    private void OnDestroy()
    {
        IronSourceEvents.onUnityViewDidAppearEvent -= OnMusicPlay;
        IronSourceEvents.onUnityViewDisAppearEvent -= OnMusicPause;
    }

    public Type GetMusicTypeByWorld(int world)
    {
        // For example, world 5 gives 5 % 4 = 1, which parses to Main_1; results only range from
        // Main_0 to Main_3.
        int temp = world % PlaySceneMusicNum;
        Type type = (Type)Enum.Parse(typeof(Type), string.Format("Main_{0}", temp));
        return type;
    }


}
