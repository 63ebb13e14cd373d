/*
 * Controls shared HUD pieces: it shows or hides the settings button by scale and slides the ruby
 * balance panel and the score panel along x. It listens on the global event dispatcher for map
 * alpha changes, ruby balance requests and score hiding. It subscribes in Start and unsubscribes
 * in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TogetherCanvasController : MonoBehaviour
{

	public Transform rubyBalanceTrans;
    public Transform scoreTrans;
    public Vector3 rubyPosition;
    public GameObject ButtonSetting;

	public static TogetherCanvasController instance;

    public GameObject settingBtn;
    public GameObject scorePart;

    void Awake()
    {
		// The most recently awakened instance becomes the static reference.
		instance = this;
    }

    public void ShowSettingButton()
    {
        ButtonSetting.transform.localScale = Vector3.one;
    }

    public void HideSettingButton()
    {
        ButtonSetting.transform.localScale = Vector3.zero;
    }

	// Use this for initialization
	void Start ()
	{
		EventUtil.EventDispatcher.AddEventListener<float>(GlobalEvents.MapAlphaChange,OnMapAlphaChange);
		EventUtil.EventDispatcher.AddEventListener<bool, bool>(GlobalEvents.RubyBalanceSet, OnSetRubyBalance);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.OnHideScoreSlide, OnHideScoreSlide);
    }
    void OnDestroy()
    {
        // Each listener added in Start is removed here, so the dispatcher no longer holds handlers
        // of a destroyed object.
        EventUtil.EventDispatcher.RemoveEventListener<float>(GlobalEvents.MapAlphaChange, OnMapAlphaChange);
        EventUtil.EventDispatcher.RemoveEventListener<bool, bool>(GlobalEvents.RubyBalanceSet, OnSetRubyBalance);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.OnHideScoreSlide, OnHideScoreSlide);
    }

	void OnMapAlphaChange(float alpha)
	{
		// Only an alpha of exactly 0 hides the ruby panel; any other value shows it, and both
		// cases animate.
		if (alpha == 0)
		{
			OnSetRubyBalance(false);
		}
		else
		{
			OnSetRubyBalance(true);
		}
	}

    public void OnHideScoreSlide()
    {
        scoreTrans.SetLocalX(220);
    }

	public void OnSetRubyBalance(bool show, bool atOnce = false)
	{
		// x 0 is the shown position and x 220 the hidden one; atOnce places the panel directly,
		// otherwise a DOTween move runs, 0.5 s to show and 0.3 s to hide.
		if (show)
		{
			if (atOnce)
			{
				rubyBalanceTrans.SetLocalX(0);
			}
			else
			{
				rubyBalanceTrans.DOLocalMoveX(0, 0.5f);
			}
		}
		else
		{
			if (atOnce)
			{
				rubyBalanceTrans.SetLocalX(220);
			} 
			else
			{
				rubyBalanceTrans.DOLocalMoveX(220, 0.3f);
			}
		}
	}
}
