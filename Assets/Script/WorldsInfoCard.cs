/*
 * Fills one world's card with its name, background icon, completion bar and friend buttons.
 * Initialize must run first: it stores the world and snapshots the player's highest unlocked
 * world, sub-world and level, then computes progress and loads the icon. Progress becomes a level
 * count shown as a full bar, a delayed fill tween with a live percentage, or empty text. A
 * coroutine then adds one friend button per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;
using DG.Tweening;

using Facebook.Unity;
using TalvoZa;
using System.Text;

using UnityEngine.Networking;
using UnityEngine.Events;


public class WorldsInfoCard : MonoBehaviour
{

    public World worldInfo;
    public Image levelProgrcessBar;
    public GameObject fbFriendObj;
    public Text worldNameText;
    public Text progressText;
    public Transform fbContent;

    public RawImage rawImage;

    public GameObject lineUp;
    public GameObject lineDown;

    /// <summary>
    /// 已拆迁最高 world 
    /// </summary>
    private int unlockWorld;
    /// <summary>
    /// 已拆迁最高 subWorld
    /// </summary>
    private int unlockSubWorld;
    /// <summary>
    /// 已拆迁最高 level
    /// </summary>
    private int unlockSubLevel;

    public void Initialize(World info)
    {
        worldInfo = info;
        unlockWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
        unlockSubWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;
        unlockSubLevel = AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel;
        GetCurrentProgress();
        LoadBackGround();
    }

    /// <summary>
    /// 获取当前进度
    /// </summary>
    private void GetCurrentProgress()
    {
        int allLevel = worldInfo.GetLevelCount();
        int currentLevel;
        // This branch covers world 0 while world 0 is still being unlocked. Sub-world 0 gives
        // level + 1; otherwise the count is subWorld * 18 + level - 5, e.g. sub-world 2, level 3
        // gives 34.
        if (worldInfo.index == 0 && unlockWorld == 0)
        {
            if (unlockSubWorld == 0)
                currentLevel = unlockSubLevel + 1;
            else
                currentLevel = unlockSubWorld * 18 + unlockSubLevel - 5;
        }
        else
        {
            if (worldInfo.index < unlockWorld)
            {
                currentLevel = allLevel;
            }
            else if (worldInfo.index == unlockWorld)
            {
                // For the current world the count is subWorld * 18 + level + 1, e.g. sub-world 1,
                // level 4 gives 23; earlier worlds count as complete and later ones as 0.
                currentLevel = unlockSubWorld * 18 + unlockSubLevel + 1;
            }
            else
            {
                currentLevel = 0;
            }
        }

        // A completed world shows a full bar instantly, with no tween or sound.
        if (currentLevel == allLevel)
        {
            levelProgrcessBar.color = CUtils.ConvertColor(worldInfo.GetSubWorldByIndex(0).gameinfo.mapColor);
            levelProgrcessBar.fillAmount = 1;
            progressText.text = "100%";
        }
        else if (currentLevel > 0)
        {
            levelProgrcessBar.color = CUtils.ConvertColor(worldInfo.GetSubWorldByIndex(0).gameinfo.mapColor);

            Sound.instance.Play(Sound.Others.ProgressIncrease);
            // The fill tweens over 1s after a 1s delay, and the text shows the truncated
            // percentage on each update, e.g. 23 of 92 levels ends at 25%.
            levelProgrcessBar.DOFillAmount((float)currentLevel / allLevel, 1f).SetDelay(1f).OnUpdate(() =>
            {
                progressText.text = string.Format("{0}%", (int)(levelProgrcessBar.fillAmount * 100f));
            });
        }
        else
        {
            progressText.text = string.Empty;
        }
        // The first world hides lineDown and the last world hides lineUp.
        if (worldInfo.index == 0)
            lineDown.SetActive(false);
        WordLib wl = AppFacade.Instance.GetDataManager().WordData.WordInfo;
        if (worldInfo.index == wl.GetWorldCount() - 1)
            lineUp.SetActive(false);
        worldNameText.text = worldInfo.GetSubWorldByIndex(0).gameinfo.worldName;

        //显示world上面好友列表信息
        StartCoroutine(GetSubFriendInfo());
    }
    IEnumerator GetSubFriendInfo()
    {
        // Skips the list only when the friend download is unfinished and listFriend holds at most
        // one more entry than FakeFriends.
        if (!AppFacade.Instance.GetDataManager().FireBaseData.FireBaseFriendDownLoadFinished &&
            AppFacade.Instance.GetDataManager().FireBaseData.listFriend.Count
            <= AppFacade.Instance.GetDataManager().FireBaseData.FakeFriends.Count + 1)
        {
            yield break;
        }
        List<FBFriendItem> currentItems = FaceBookManager.GetFriendsByWorld(worldInfo.index);
        for (int i = 0; i < currentItems.Count; i++)
        {
            GameObject obj = Instantiate(fbFriendObj);
            // Yielding a plain object resumes on the next frame, so buttons are created one per
            // frame.
            yield return obj;
            obj.transform.SetParent(fbContent, false);
            obj.GetComponent<ButtonFbFriend>().Initialized(currentItems[i],120,120);
        }
    }

    private void LoadBackGround()
    {
        StringBuilder sbr = new StringBuilder();
        // World index 0 loads "icons/icon_1_1"; a null result keeps the current texture.
        sbr.AppendFormat("icon_{0}_1", worldInfo.index + 1);
        Texture image = null;
        image = AppFacade.Instance.GetResourceManager().LoadLocalAsset<Texture2D>("icons/" + sbr.ToString(), sbr.ToString());
        if (image != null)
            rawImage.texture = image;
    }

    private void OnDestroy()
    {
    }
}
