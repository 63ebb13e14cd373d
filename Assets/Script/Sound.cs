/*
 * Central sound player, reached through a static instance set in Awake. One-shot effects go
 * through audioSource and repeating ones through loopAudioSource. Clips are found by casting an
 * enum value to an index into the matching clip array. Both sources are muted from the saved
 * sound_enabled preference, which is applied in Start, again 0.5 s later, and whenever SetEnabled
 * changes it.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioSource loopAudioSource;

    public AudioClip[] SelectLetter;//字母播放
    [HideInInspector]
    public AudioClip[] buttonClips;
    [HideInInspector]
    public AudioClip[] otherClips;
    [HideInInspector]
    public AudioClip[] comboClips;

    public static Sound instance;

    public enum Button : int
    {
        Default
    }

    /// <summary>
    /// Each value indexes comboClips, so this order must match the array's order.
    /// </summary>
    public enum Combo : int
    {
        Good_Music,
        Good_Sound,
        Great_Music,
        Great_Sound,
        Excellent_Music,
        Excellent_Sound,
        Amazing_Music , 
        Amazing_Sound , 
        Unbelievable_Music , 
        Unbelievable_Sound , 
        Outstanding_Music,
        Outstanding_Sound
    }

    /// <summary>
    /// Each value indexes otherClips, so adding a member in the middle shifts every later index and
    /// the array must be reordered with it.
    /// </summary>
    public enum Others : int
    {
        Match, 
        Win, 
        Encourage, 
        Getmedal, 
        Intobook, 
        Usehint, 
        Wrong,   //错误音效
        BigHat, 
        GetCoin,//金币获得音效
        Shuffle,
        ClickLetter,
        Repeat,
        Amazing,
        Excellent,
        Outstanding,
        Unbelieveable,

        AddScore,
        MainButton,//主级别按钮
        PageTurn,//page翻页
        ProgressIncrease,//进度增长
        UnlockWorld,  //解锁世界
        EnterGame,//进入游戏

        ExtraCollect, //额外词
        ExtraGet ,//额外词

        ScoreGet,

        PanelShow,//游戏面板显示
        PanelClose,//游戏面板关闭

        CoinWord ,//金币词
        LastWord,//金币词下个单词

        SpecificHint,//三种道具
        SpecificChangeCell,
        MultiHint,

        LevelWin ,//结算页
        WinAddScore,//当前分数UI增长
        PassFriend,

        WinScoreFlowerSound,
        WinShakeScreen,
        WinPopup,


        progressbar_up,
        missionconpleted,
        missionPanelPop,

        SignClaim,
        WheelSpin,
        WheelStop,
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UpdateSetting();
        // Applies the mute setting a second time after half a second, through a Timer coroutine on
        // this component.
        Timer.Schedule(this, 0.5f, () =>
        {
            UpdateSetting();
        });
    }

    public bool IsMuted()
    {
        return !IsEnabled();
    }

    public bool IsEnabled()
    {
        return CPlayerPrefs.GetBool("sound_enabled", true);
    }

    public void SetEnabled(bool enabled)
    {
        CPlayerPrefs.SetBool("sound_enabled", enabled);
        UpdateSetting();
    }

    public void Play(AudioClip clip)
    {
        // The setting is not checked here; muting comes from UpdateSetting having set
        // audioSource.mute.
        audioSource.PlayOneShot(clip);
    }

    public void Play(AudioSource audioSource)
    {
        // UpdateSetting does not mute a caller-supplied source, so the preference is checked here
        // instead.
        if (IsEnabled())
        {
            audioSource.Play();
        }
    }

    public void PlaySelectLetter(int letterIndex)
    {
        // Indices above 5 use the last clip. Other indices map to letterIndex - 1 wrapped by the
        // array length: with 4 clips, index 3 plays clip 2 and index 5 wraps to clip 0.
        if (letterIndex > 5)
        {
            audioSource.PlayOneShot(SelectLetter[SelectLetter.Length - 1]);
        }
        else
        {
            audioSource.PlayOneShot(SelectLetter[(letterIndex - 1) % SelectLetter.Length]);
        }
    }

    public void PlayButton(Button type = Button.Default)
    {
        int n = (int)type;
        audioSource.PlayOneShot(buttonClips[n]);
    }

    public void Play(Others type, float volume = 1.0f)
    {
        int n = (int)type;
        // The volume stays on audioSource, so later one-shots on it, including Play(AudioClip) and
        // PlaySelectLetter, use it until it is set again.
        audioSource.volume = volume;
        audioSource.PlayOneShot(otherClips[n]);
    }

    public void Play(Combo type, float volume = 1.0f)
    {
        int n = (int)type;
        audioSource.volume = volume;
        audioSource.PlayOneShot(comboClips[n]);
    }

    public void PlayLooping(Others type, float volume = 1.0f)
    {
        int n = (int)type;
        loopAudioSource.volume = volume;
        // Replaces any loop already playing with this clip and starts it from the beginning.
        loopAudioSource.loop = true;
        loopAudioSource.clip = otherClips[n];
        loopAudioSource.Play();
    }

    public void StopLooping()
    {
        loopAudioSource.Stop();
    }

    public void UpdateSetting()
    {
        audioSource.mute = IsMuted();
        loopAudioSource.mute = IsMuted();
    }

    void OnApplicationPause(bool pause)
    {
        // Only the one-shot source is paused and resumed here; loopAudioSource is left as it is.
        if (pause)
        {
            audioSource.Pause();
        }
        else
        {
            audioSource.UnPause();
        }
    }
}
