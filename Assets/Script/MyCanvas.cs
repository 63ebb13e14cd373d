/*
 * Base for a canvas screen that fades its CanvasGroup in or out over 0.3 seconds. It notifies the
 * bound controller and subclasses through the ReActive and CloseNeedDo hooks. Start fetches the
 * CanvasGroup and fills the localized texts.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MyCanvas : MonoBehaviour
{
	public MultiLanguage[] multiLanguage;

	public Action<MyCanvas> onCanvasOpened;

	public Action<MyCanvas> onCanvasClosed;

	public Action onDialogCompleteClose;

	public Action<MyCanvas> onButtonCloseClicked;

	public MyCanvasType canvasType;

	public BaseController BindController;

	public CanvasGroup canvasGroup;

	protected bool isShowing;

	protected virtual void ReActive()
	{
	}

	protected virtual void CloseNeedDo()
	{
	}

	public virtual void Hide()
	{
		// Input is disabled at once, before the fade starts, so a closing canvas can't be clicked.
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
		canvasGroup.alpha = 1f;
		canvasGroup.DOFade(0f, 0.3f).OnComplete(delegate
		{
		});
		BindController.CloseNeedDo();
		CloseNeedDo();
		isShowing = false;
	}

	public virtual void Show()
	{
		canvasGroup.alpha = 0f;
		// Input is turned on only once the fade-in completes.
		canvasGroup.DOFade(1f, 0.3f).OnComplete(delegate
		{
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		});
		BindController.ReActive();
		ReActive();
		isShowing = true;
	}

	/// <summary>
	/// Works like Show without the fade, but runs the hooks in the opposite order, subclass first.
	/// </summary>
	public void ShowAtOnce()
	{
		canvasGroup.alpha = 1f;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		ReActive();
		BindController.ReActive();
		isShowing = true;
	}

	protected virtual void Start()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		for (int i = 0; i < multiLanguage.Length; i++)
		{
			multiLanguage[i]._Text.text = Language.Get(multiLanguage[i].key);
		}
	}
}
