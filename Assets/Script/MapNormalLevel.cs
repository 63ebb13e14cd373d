/*
 * Drives one numbered node on the level map. Initialize compares absLevel with unlockedMapLevel to
 * choose the solved, current or locked sprite, and with unlockedLevel to decide whether a click
 * may start the level. OnClick writes world, subWorld and level into the shared LevelData in
 * Classic mode and loads PlayScene asynchronously. PlayUnlockedAnimation replays the unlock
 * visuals later, and a scheduled callback hides the locked sprite once the clip length plus 1.5
 * seconds has passed. Facebook friend callbacks are queued under a lock and run from Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapNormalLevel : MapBaseLevel, IFBListener
{
    public MapFBFriendItem selfFriendItem;
    public MapFBFriendItem lessFriendItem;
    public MapFBFriendItem moreFriendItem;

    public SpriteRenderer lockedRender;
    public SpriteRenderer unlockedRender;
    public SpriteRenderer coinsRenderer;

    public Animator unlockAnimator;
    public AnimationClip unlockClip;
    public GameObject unlockParticlePrefab;
    public GameObject curLevelParticlePrefab;

    public TextMesh levelText;

    public int world;
    public int subWorld;
    public int level;
    public int absLevel;

    public int unlockedLevel;
    public int unlockedMapLevel;

    private bool isUnlocked;

    private GameObject curLevelParticleObj;

    void Awake()
    {
        // The animator stays off until Initialize (for the current map node) or
        // PlayUnlockedAnimation turns it on.
        unlockAnimator.enabled = false;
    }

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        DestroyResources();
        FaceBookManager.RemoveListener(this);
    }

    public void DestroyResources()
    {
        // Only the current-level particle is tracked here; the unlock particle made in
        // PlayUnlockedAnimation is parented to this transform but not stored.
        if (curLevelParticleObj != null) Destroy(curLevelParticleObj);
    }

    public override void Initialize()
    {
        // Integer Random.Range excludes its upper bound, so the unlocked sprite gets a z rotation
        // from 0 to 359 degrees.
        int randomAngle = UnityEngine.Random.Range(0, 360);
        unlockedRender.transform.localEulerAngles = new Vector3(0, 0, randomAngle);

        // Two thresholds are used: unlockedMapLevel picks the visuals here, and unlockedLevel
        // below picks clickability and coins. With unlockedMapLevel 4 and unlockedLevel 5, node 4
        // shows the current sprite and particle, while node 5 still shows the locked sprite but is
        // clickable and reports itself as current.
        if (absLevel < unlockedMapLevel)
        {
            // Alpha 0 leaves the level number transparent until something later changes its
            // colour.
            levelText.color = new Color(77f / 255, 77f / 255, 85f / 255, 0f);
            unlockedRender.sprite = solvedSprite;
            lockedRender.gameObject.SetActive(false);
            unlockedRender.gameObject.SetActive(true);
        }
        else if (absLevel == unlockedMapLevel)
        {
            levelText.color = new Color(1f, 1, 1f, 0f);
            lockedRender.gameObject.SetActive(false);
            unlockedRender.gameObject.SetActive(true);
            unlockedRender.sprite = currentSprite;

            unlockAnimator.enabled = true;
            curLevelParticleObj = Instantiate(curLevelParticlePrefab, transform.position, Quaternion.identity, transform);
        }
        else
        {
            levelText.color = new Color(77f / 255, 77f / 255, 85f / 255, 0f);
            lockedRender.sprite = lockedSprite;
            lockedRender.gameObject.SetActive(true);
            unlockedRender.gameObject.SetActive(false);
        }

        // The first two branches do the same thing, so coins stay visible only on nodes beyond
        // unlockedLevel.
        if (absLevel < unlockedLevel)
        {
            isUnlocked = true;
            coinsRenderer.gameObject.SetActive(false);
        }
        else if (absLevel == unlockedLevel)
        {
            isUnlocked = true;
            coinsRenderer.gameObject.SetActive(false);
        }
        else
        {
            isUnlocked = false;
        }

        if (IsCurrentLevel())
        {
            // MapWorld.main must already exist when Initialize runs.
            MapWorld.main.SetCurrentLevel(this);
        }

        // absLevel is zero-based while the label starts at 1: absLevel 0 shows "1".
        levelText.text = (absLevel + 1).ToString();

        InitializeFriendItem();
    }

    public void InitializeFriendItem()
    {
    }

    public override void OnClick()
    {
        // Nodes beyond unlockedLevel ignore clicks.
        if (isUnlocked == false)
        {
            return;
        }

        Sound.instance.Play(Sound.Others.EnterGame);

        // LevelData is filled before the scene load starts, so PlayScene can read which level to
        // open.
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Classic;
        AppFacade.Instance.GetDataManager().LevelData.CurrentWorld = world;
        AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = subWorld;
        AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = level;

        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("PlayScene");
    }

    public bool IsCurrentLevel()
    {
        return absLevel == unlockedLevel;
    }

    public bool IsUnlockedMapLevel()
    {
        // True for the inclusive range from unlockedMapLevel to unlockedLevel, e.g. nodes 4 and 5
        // when those are 4 and 5; true for no node when unlockedMapLevel is above unlockedLevel.
        return absLevel >= unlockedMapLevel && absLevel <= unlockedLevel;
    }

    public void PlayUnlockedAnimation()
    {
        // Any existing current-level particle is destroyed first so a replay does not leave two of
        // them.
        DestroyResources();

        if (unlockAnimator != null)
        {
            unlockAnimator.enabled = true;
        }

        if (absLevel == unlockedLevel)
        {
            if (unlockedRender != null && currentSprite != null && curLevelParticlePrefab != null)
            {
                unlockedRender.sprite = currentSprite;
                curLevelParticleObj = Instantiate(curLevelParticlePrefab, transform.position, Quaternion.identity, transform);

                levelText.color = Color.white;
            }
        }
        else
        {
            if (unlockedRender != null && solvedSprite != null)
            {
                unlockedRender.sprite = solvedSprite;

                Instantiate(unlockParticlePrefab, transform.position, Quaternion.identity, transform);

                levelText.color = Color.black;
            }
        }

        if (unlockedRender != null)
        {
            unlockedRender.gameObject.SetActive(true);
        }

        if (unlockAnimator != null)
        {
            unlockAnimator.SetTrigger("isPlay");

            // The callback rechecks its references because the node may be destroyed before the
            // delay ends; the animator is left running only on the node equal to unlockedLevel.
            Timer.Schedule(this, unlockClip.length + 1.5f, () =>
            {
                if (gameObject == null || lockedRender == null || lockedRender.gameObject == null || unlockAnimator == null ) return;

                lockedRender.gameObject.SetActive(false);

                if (absLevel != unlockedLevel) unlockAnimator.enabled = false;
            });
        }
    }

    public void SetCoinsActive(bool active)
    {
        coinsRenderer.gameObject.SetActive(active);
    }

    public void OnFBFriendGetSuccess()
    {
        Debug.Log("+++ normal.OnFB");
        // The refresh is queued rather than run directly; Update runs it on a later frame.
        AddActionForUnityMainThread(() => { InitializeFriendItem(); });
    }

    public void OnFBFriendGetFailer()
    {
    }       

    /// <summary>
    /// The action list is guarded by thisLock; checkNewActions only tells Update that there is
    /// something to drain.
    /// </summary>
    private bool checkNewActions = false;
    private List<Action> unityMainThreadActionList = new List<Action>();
    private object thisLock = new object();

    public void Update()
    {
        if (checkNewActions == true)
        {
            checkNewActions = false;
            CheckThreading();
        }
    }

    private void CheckThreading()
    {
        lock (thisLock)
        {
            if (unityMainThreadActionList.Count > 0)
            {
                // Actions run while the lock is held, and the whole list is cleared afterwards in
                // one step.
                foreach (Action action in unityMainThreadActionList)
                {
                    action();
                }

                unityMainThreadActionList.Clear();
            }
        }
    }

    private void AddActionForUnityMainThread(Action a)
    {
        lock (thisLock)
        {
            unityMainThreadActionList.Add(a);
        }

        checkNewActions = true;
    }
}
