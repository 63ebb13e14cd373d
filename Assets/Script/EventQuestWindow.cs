/*
 * Animates the event and quest container in response to SliderEventState events and toggles the
 * two child windows. With GoOrBack true, type 0 fades the CanvasGroup out and then scales the
 * container to zero, while type 1 slides the children to x 30. With GoOrBack false, the container
 * fades back in and the children slide to x 0. Show and Hidden each call the opposite method on
 * both child windows.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EventQuestWindow : MonoBehaviour {

	DG.Tweening.Tweener move;

	public EventWindow eventwindow;
	public QuestWindow questWindow;

	float time = 0;

	bool stop = false;
	[SerializeField]

	CanvasGroup cgroup;
	void Start()
	{
		stop = false;
		EventUtil.EventDispatcher.AddEventListener<int,bool> (GlobalEvents.SliderEventState,SliderNormal);
	}
	void SliderNormal(int type, bool GoOrBack)
	{
		if(GoOrBack)
		{
			if (type == 0) 
			{
				transform.GetComponent<CanvasGroup>().DOFade(0,0.5f).OnComplete (()=>{
					transform.localScale = Vector3.zero;
				}).SetEase(Ease.Linear);

			} 
			else if(type == 1) 
			{
                DoChildMove(false);
			}
		}
		else
		{
            // Kills any running fade-out so its OnComplete cannot set the scale to zero after the
            // scale is restored here.
            transform.GetComponent<CanvasGroup>().DOKill();
            transform.localScale = Vector3.one;
            transform.GetComponent<CanvasGroup>().DOFade(1,0.5f).SetDelay(0.1f).SetEase(Ease.Linear);
            DoChildMove(true);
		}
	
	}

    void DoChildMove(bool inOut)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Children slide into place (x 0) over 0.8 s and out (x 30) over 0.1 s.
            transform.GetChild(i).DOLocalMoveX(inOut?0:30,inOut?0.8f:0.1f);
        }
    }
	void OnDestroy()
	{
		EventUtil.EventDispatcher.RemoveEventListener<int,bool> (GlobalEvents.SliderEventState,SliderNormal);
	}

	public void Show()
	{
		stop = false;
		eventwindow.Hidden ();
		questWindow.Hidden ();
	}
	public void Hidden()
	{
		stop = true;
		eventwindow.Show ();
		questWindow.Show ();
	}

	void Update()
	{
	}

	/// <summary>
	/// Slides the event window to x -160 over 0.5 s, then back to 0 over another 0.5 s.
	/// </summary>
	void EventWindowAnim ()
	{
		((RectTransform)eventwindow.transform).DOLocalMoveX (-160,0.5f).OnComplete (()=>{
			((RectTransform)eventwindow.transform).DOLocalMoveX (0,0.5f);
		});
	}

	void QuestWindowAnim()
	{
		((RectTransform)questWindow.transform).DOLocalMoveX (-160,0.5f).OnComplete (()=>{
			((RectTransform)questWindow.transform).DOLocalMoveX (0,0.5f);
		});
	}
}
