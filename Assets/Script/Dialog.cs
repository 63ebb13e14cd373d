/*
 * Base class for popup dialogs, plus the DialogData payload they receive. Callers pass data with
 * SetData or SetParam. Show activates the object, plays the show trigger and fires onDialogOpened.
 * Close plays the hide trigger and fires onDialogClosed; after the hiding clip's length, DoClose
 * either destroys the dialog or, when isStatic, deactivates it for reuse. isShowing and
 * isAnimPlaying gate Close and the Escape key, and StaticUI.isDialogInClosing stays set while an
 * animated close is pending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;
using ConsoleManager = MonoSingleton<ConsoleManager>;

/// <summary>
/// Payload for a dialog. Each constructor fills only its own fields; the list and dictionary start
/// empty unless replaced.
/// </summary>
public class DialogData
{
    public int coin;
    public IapItem iapitem;
    public Action ondialogclosed;
    public Action DialogGoToScene;
    public string RewardDes;
    public int RewardType;
    public List<ActivityGiftData> giftList = new List<ActivityGiftData>();
    public Dictionary<string, int> RewarDictionary = new Dictionary<string, int>();
    public string Activitytittle;
    public string Activitydes;

    //2中参数场景跳转数据构造
    public DialogData(Action ondialogclosed, Action DialogGoToScene)
    {
        this.ondialogclosed = ondialogclosed;
        this.DialogGoToScene=DialogGoToScene;
    }


    //4中参数构造
    public DialogData(Dictionary<string, int> RewarDictionary, string RewardDes, int RewardType = 1,
        Action ondialogclosed = null)
    {
        this.RewarDictionary = RewarDictionary;
        this.RewardDes = RewardDes;
        this.RewardType = RewardType;
        this.ondialogclosed = ondialogclosed;
    }

    public DialogData(int _coin, IapItem item=null)
    {
        coin = _coin;
        iapitem = item;
    }
    public DialogData(string tittle,string des)
    {
        Activitytittle = tittle;
        Activitydes = des;
    }

    /// <summary>
    /// 挂机关卡数据构造函数
    /// </summary>
    public DialogData(List<ActivityGiftData> giftList, string des, Action ondialogclosed)
    {
        this.giftList = giftList;
        this.ondialogclosed = ondialogclosed;
        this.RewardDes = des;
    }
}

public class Dialog : MonoBehaviour
{
    [Header("Dialog基类数据")] public MultiLanguage[] multiLanguage;
    public Animator anim;
    public AnimationClip hidingAnimation;
    public DialogType dialogType;
    public bool isStatic;

    /// <summary>
    /// Non-null default, used until SetData replaces it.
    /// </summary>
    public DialogData dialogData = new DialogData(0, null);

    public System.Action<Dialog> onDialogOpened;
    public System.Action<Dialog> onDialogClosed;


    private bool isShowing;
    private bool isAnimPlaying;
    public bool canClose = true;
    protected DialogParams dialogParams;

    protected virtual void Awake()
    {

    }
    /// <summary>
    /// Requires a Canvas on this GameObject. The main camera is assigned only when one exists, and
    /// every multiLanguage text is replaced by its localized string.
    /// </summary>
    protected virtual void Start()
    {
        if (Camera.main)
        {
            GetComponent<Canvas>().worldCamera = Camera.main;
        }

        for (int i = 0; i < multiLanguage.Length; i++)
        {
            multiLanguage[i]._Text.text = Language.Get(multiLanguage[i].key);
        }
    }

    public void SetData(DialogData dialogData)
    {
        this.dialogData = dialogData;
    }

    public void SetParam(DialogParams param)
    {
        dialogParams = param;
    }

    public virtual void RefreshData()
    {

    }

    /// <summary>
    /// Escape closes the dialog only when closing is allowed, the dialog was opened via Show, and
    /// the 0.5-second show window has passed.
    /// </summary>
    protected virtual void Update()
    {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)
            && canClose && isShowing && !isAnimPlaying)
        {
            Close();
        }
    }

    public virtual void ReActive()//再次加载
    {
    }
    //当关闭的时候
    protected virtual void Leave()
    {
    }

    /// <summary>
    /// With an Animator, isAnimPlaying stays true for 0.5 seconds after the show trigger, which
    /// blocks Escape-close for that time.
    /// </summary>
    public virtual void Show()
    {
        gameObject.SetActive(true);
        ReActive();

        isShowing = true;

        if (anim != null)
        {
            isAnimPlaying = true;

            anim.SetTrigger("show");
            Timer.Schedule(this, 0.5f, () => { isAnimPlaying = false; });
        }

        if (onDialogOpened != null)
            onDialogOpened(this);

        Sound.instance.Play(Sound.Others.PanelShow);

    }

    /// <summary>
    /// Returns at once unless Show was called, so repeated calls hide only once. onDialogClosed
    /// fires right away, before DoClose when a hide clip delays it.
    /// </summary>
    public virtual void Close()
    {
        if (!isShowing) return;

        isShowing = false;

        if (anim != null && hidingAnimation != null)
        {
            MonoSingleton<StaticUI>.Instance.isDialogInClosing = true;

            anim.SetTrigger("hide");
            Timer.Schedule(this, hidingAnimation.length, DoClose);
        }
        else
            DoClose();

        if (onDialogClosed != null)
            onDialogClosed(this);

        Sound.instance.Play(Sound.Others.PanelClose);
    }

    public virtual void CloseButton()
    {
        Close();
    }

    /// <summary>
    /// A static dialog needs anim set, because its scale is reset here before deactivation. Both
    /// paths clear the StaticUI closing flag.
    /// </summary>
    protected void DoClose()
    {
        if (!isStatic)
        {
            Destroy(gameObject);
        }
        else
        {
            Leave();
            anim.transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        }

        MonoSingleton<StaticUI>.Instance.isDialogInClosing = false;
    }

    /// <summary>
    /// Deactivates without animation, callbacks, sound or Leave.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        isShowing = false;
    }

    /// <summary>
    /// Idle when the Animator's layer 0 state is named Idle; always true without an Animator.
    /// </summary>
    public bool IsIdle()
    {
        if (anim != null)
        {
            info = anim.GetCurrentAnimatorStateInfo(0);
            return info.IsName("Idle");
        }
        return true;
    }

    public bool IsShowing()
    {
        return isShowing;
    }

    #region process proxy to iphonecontroldialogb
    public virtual void OnDialogDestroy()
    {
    }

    public void PlayButton()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }
    #endregion

    private AnimatorStateInfo info;
}
