/*
 * Base class for the event and quest side buttons. Show sets isShowing and Hidden clears it. While
 * isShowing is false, a subclass that reports a finished item through HasFinishedItem turns on the
 * check marker and ShinkAnimator. OnActive and Normal scale the button and TargetWindow on focus
 * and unfocus. The subclass must assign ShinkAnimator before these methods run.
 */
using UnityEngine;
using DG.Tweening;

public class EventQuestWindowParent : MonoBehaviour
{
	public GameObject exclamation_point;
	public GameObject right_point;
	public GameObject num_point;
	protected Animator	ShinkAnimator;

	public Transform TargetWindow;

	bool isShowing = false;

	public void UpdateSymboState()
	{
		// All three markers are hidden first, and only RefreshWindowAnim turns the check marker
		// back on.
		exclamation_point.SetActive(false);
		num_point.SetActive(false);
		right_point.SetActive(false);
		RefreshWindowAnim();
	}

	public  virtual bool HasFinishedItem()
	{
		return false;
	}

	public virtual void OnActive()
	{
		// When not showing, the button and window both scale to 0.9. When showing, the button goes
		// to 0.65 and the window to 0.75. In both cases the window becomes fully opaque.
		float num = 0.9f;

		{
			if(isShowing)
			{
				num = 0.75f;
				transform.DOScale(new Vector3(0.65f,0.65f),0.3f);
			}
			else
			{
				transform.DOScale(new Vector3(num,num),0.3f);
			}
			TargetWindow.DOScale(new Vector3(num,num,num),0.3f);
			TargetWindow.GetComponent<CanvasGroup>().alpha = 1;
		}
		TalvoZa.Log.Error("OnActive"+gameObject.name+isShowing);
	}

	public virtual void Normal()
	{
		// The window goes to 0.75 (0.65 while showing) at half alpha. The button is rescaled only
		// while showing.
		float num = 0.75f;
		{
			if(isShowing)
			{
				num = 0.65f;
				transform.DOScale(new Vector3(0.75f,0.75f),0.3f);
			}
			TargetWindow.DOScale(new Vector3(num,num,num),0.3f);
			TargetWindow.GetComponent<CanvasGroup>().alpha = 0.5f;
		}
		TalvoZa.Log.Error("Normal"+gameObject.name+isShowing);
	}

	void RefreshWindowAnim()
	{
		bool result = HasFinishedItem ();
		if (result) 
		{
			right_point.SetActive (true);
			if (isShowing)
			{
				ShinkAnimator.enabled = false;
			} 
			else
			{
				ShinkAnimator.enabled = true;
			}

		} 
		else 
		{
			ShinkAnimator.enabled = false;
		}
	}

	public void Show()
	{
		isShowing = true;
		ShinkAnimator.enabled = false;

		TalvoZa.Log.Error("Show"+gameObject.name+isShowing);
	}
	public void Hidden()
	{
		isShowing = false;
		RefreshWindowAnim ();

		TalvoZa.Log.Error("Hidden"+gameObject.name+isShowing);
	}
}
