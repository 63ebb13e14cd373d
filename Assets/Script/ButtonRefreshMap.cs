/*
 * Map button that shows only while the current level is out of view. It listens for the map's
 * level-visibility event and fades its image in or out. On click it asks the map to reset to its
 * earlier position.
 */
using DG.Tweening;
using EventUtil;
using UnityEngine.UI;
using UnityEngine;

public class ButtonRefreshMap : MyButton
{
    public Button btn;
    protected override void Start()
    {
        base.Start();
        EventDispatcher.AddEventListener<bool>(GlobalEvents.MapCurrentLevelVisible, OnLevelVisible);
        btn.onClick.AddListener(OnButtonClick);
        // Starts invisible and unclickable until the first visibility event arrives.
        btn.GetComponent<Image>().SetColorAlpha(0);
        btn.GetComponent<Image>().raycastTarget = false;
    }
  
    private void OnDestroy()
    {
        EventDispatcher.RemoveEventListener<bool>(GlobalEvents.MapCurrentLevelVisible, OnLevelVisible);
    }

    void OnLevelVisible(bool isVisble)
    {
        var  alpha = 1f;//默认显示 按钮
        if (isVisble)
        {
            //关卡可见时
            alpha = 0;
        }
        btn.GetComponent<Image>().DOFade(alpha, 1f);
        // Raycasting switches at once, but the fade takes 1 s.
        btn.GetComponent<Image>().raycastTarget = !isVisble;
    }

    public override void OnButtonClick()
    {
        base.OnButtonClick();
        // Ignores clicks while the image is essentially transparent, for example at the very start
        // of a fade-in when alpha is still 0.
        if (btn.GetComponent<Image>().color.a < 0.0001)
        {
            return;
        }
        MapWorld.main.ResetOldPostion(2f);
    }
}
