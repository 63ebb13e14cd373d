/*
 * Shows a reward dialog whose contents depend on dialogData.RewardType. A type of 0 builds up to
 * two gift items from the first ActivityGiftData entry; any other value builds one item per entry
 * of a string-to-count dictionary. Both branches play the mission-complete sound, set the title
 * from RewardDes, and fill content through a coroutine that waits a frame between steps. Start
 * raises ActivityPanelShow with false, and Close raises it with true before invoking
 * ondialogclosed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ActivitysRewardDialog : Dialog
{
    public Transform content;

    public Text TittleText;

    protected override void Start()
    {
        base.Start();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ActivityPanelShow,false);
        TalvoZa.Log.Error(dialogData.RewardType+"奖励dialog的类型");
        if (dialogData.RewardType == 0)
        {
            List<ActivityGiftData> giftList = dialogData.giftList;
            Sound.instance.Play(Sound.Others.missionconpleted);
            this.StartCoroutine(SetGift(giftList));
            TittleText.text = dialogData.RewardDes;
        }
        else {
            Dictionary<string, int> RewarDictionary = dialogData.RewarDictionary;
            Sound.instance.Play(Sound.Others.missionconpleted);
            this.StartCoroutine(SetGift_Event(RewarDictionary));
            TittleText.text = dialogData.RewardDes;
        }
    }
    /// <summary>
    /// Waits one frame, then for each key creates a GiftItem whose text is the key and whose title
    /// text is its count; for example, {"coins": 50} gives one item with text "coins" and title
    /// "50". A null dictionary adds nothing.
    /// </summary>
    IEnumerator SetGift_Event(Dictionary<string, int> giftList) {
        yield return null;
        GameObject gameObject1 = null;
        if (giftList != null)
        {
            foreach (string itemstr in giftList.Keys)
            {
                // The prefab's own NameText picks the prefab before one instance is created.
                GameObject prefab = Resources.Load<GameObject>("GiftItemEvent");
                // The check reads the loaded prefab asset rather than the key, so every key in one
                // call ends up with the same prefab.
                if (prefab.transform.Find("NameText").GetComponent<Text>().text.Equals("coins"))
                {
                    prefab = Resources.Load<GameObject>("GiftItem");
                }
                gameObject1 = Instantiate<GameObject>(prefab);
                gameObject1.GetComponent<GiftItem>().SetText(itemstr + string.Empty);
                gameObject1.GetComponent<GiftItem>().SetTittleText(giftList[itemstr] + string.Empty);
                gameObject1.transform.SetParent(content, false);
                yield return null;
            }
           
            //初始化时候，将锁定得缩放值调整，防止界面动画错误
            if (content.childCount == 0)
            {
                yield break;
            }
            // Every child of content is reset to unit scale, including any that were there before
            // this call.
            foreach (Transform item1 in content)
            {
                item1.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
    /// <summary>
    /// Reads only giftList[0], which needs two slots in types, nums and GameObjects. For each slot
    /// whose type is not -1, it waits a frame, instantiates that slot's object, sets its count text
    /// and parents it to content.
    /// </summary>
    IEnumerator SetGift(List<ActivityGiftData> giftList)
    {
        yield return null;
        GameObject gameObject1 = null;
        GameObject gameObject2 = null;
        int num = 0;

        if (giftList != null)
        {
            if (giftList[0].types[0] != -1)
            {
                gameObject1 = Instantiate<GameObject>(giftList[0].GameObjects[0]);
                yield return null;
                gameObject1.GetComponent<GiftItem>().SetText(giftList[0].nums[0] + string.Empty);
                gameObject1.transform.SetParent(content, false);
                num++;
            }
            if (giftList[0].types[1] != -1)
            {
                gameObject2 = Instantiate<GameObject>(giftList[0].GameObjects[1]);
                yield return null;
                gameObject2.GetComponent<GiftItem>().SetText(giftList[0].nums[1] + string.Empty);
                gameObject2.transform.SetParent(content, false);
                num++;
            }
          
            // num counts the created items; a count of 1 or 2 runs the same unit-scale reset, and
            // a count of 0 scales nothing.
            if (num==1)
            {
                if (gameObject1 != null)
                {
                    gameObject1.transform.localScale = new Vector3(1, 1, 1);
                }
                if (gameObject2 != null)
                {
                    gameObject2.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else if(num==2)
            {
                if (gameObject1 != null)
                {
                    gameObject1.transform.localScale = new Vector3(1, 1, 1);
                }
                if (gameObject2 != null)
                {
                    gameObject2.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            // giftList refers to dialogData.giftList, so this removal shortens that shared list
            // and a later call reads the next entry.
            giftList.RemoveAt(0);
        }
       
      }
    public override void Close()
    {
        base.Close();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ActivityPanelShow, true);
        if (dialogData.ondialogclosed != null)
        {
            dialogData.ondialogclosed();
        }
    }
}
