/*
 * Pages horizontally between worlds, one canvas width per page, and updates the world title, side
 * preview images and colour tags for the page shown. Start sizes the content strip and creates one
 * colour tag per world, then defers FuncAfterStart, which jumps to the furthest unlocked world.
 * NextPage and PrePage move currentIndex by one within bounds, set isNext and resize the colour
 * tags. They then call SetPositionByIndex, which stops the page being left, plays the new page's
 * animators in order and tweens the strip. The theme header is refilled when the tween completes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WorldScrollCtrl : MonoBehaviour
{

	public Transform scrollContent;
	public RectTransform contentRect;
	public RectTransform canvasRect;
	public float WorldItemShowInterval;
	public List<GameObject> worldList;

	public CanvasGroup themeCanvas;
	public Text themeText;
	public Image themePic;
	public Sprite[] themePicList;
	public Sprite[] themeList;
	public Image leftTheme, rightTheme;
	public Image rightThemeCircle1, rightThemeCircle2;
	public GameObject colorTagPrefab;
	public Transform colorTagTransform;
	public List<GameObject> colorTagList;
	public Color[] colorList;
	public Sprite themeStart, themeEnd;

	public HorizontalLayoutGroup hori;

	private string[] colorHexList = new string[]
	{"FFCE41", "E9C280", "EBA073", "FF8600", "FF6300", "FF1B1B", "FD5B6B", "DB3777", "AE1577"};

	const int baseWorldHeight = 100;
	private float baseWorldWidth = 720;
	private Tweener scrollTweener;
	private Tweener leftThemeTweener, rightThemeTweener;
	/// <summary>
	/// Horizontal distance between pages, set equal to the canvas width.
	/// </summary>
	private float worldDelta;
	private int currentIndex;
	private float targetXPosition;
	//当前存在的世界数量
	private int worldCount;
	//是否向右滑动
	private bool isNext;


	// Use this for initialization
	void Start()
	{
		baseWorldWidth = canvasRect.sizeDelta.x;
		worldCount = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldCount;
		// The strip holds worldCount pages side by side, so 5 worlds on a 720-wide canvas make it
		// 3600 wide.
		contentRect.sizeDelta = new Vector2(worldCount * baseWorldWidth, baseWorldHeight);
		for (int i=0;i<worldCount;i++)
		{
			GameObject colorTag = Instantiate(colorTagPrefab, colorTagTransform);
			colorTag.GetComponent<Image>().color = colorList[i];
			colorTagList.Add(colorTag);
		}

		Timer.Schedule(this, 0, () =>{
			FuncAfterStart();
		});

	}

	void FuncAfterStart()
	{
		worldDelta = baseWorldWidth;
		int i;
		for (i = 0; i < worldCount; i++)
		{
			worldList[i].GetComponentInChildren<Image>().color = colorList[i];
		}
		int j = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
		// Clamps the unlocked world to the last page so it can index worldList.
		if (j > worldCount - 1)
		{
			j = worldCount - 1;
		}
		currentIndex = j;
		// Page j sits at x = -j * worldDelta; with width 720 and j 2 the strip moves to -1440.
		scrollContent.localPosition = new Vector3(-j * worldDelta, scrollContent.localPosition.y, scrollContent.localPosition.z);
		SetThemeStatus(j);
		StartCoroutine(WorldItemAppear(worldList[j]));

	}
	private void SetPositionByIndex(int index)
	{
		leftTheme.transform.localScale = Vector3.zero;
		rightTheme.transform.localScale = Vector3.zero;

		if (index == worldCount - 1)
		{
			rightThemeCircle1.enabled = true;
			rightThemeCircle2.enabled = true;
		}
		else
		{
			rightThemeCircle1.enabled = false;
			rightThemeCircle2.enabled = false;
		}

		themeCanvas.alpha = 0;
		targetXPosition = -index * worldDelta;
		var farestWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld;
		var farestSubWorld = AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld;

		// The page being left is the one before index when moving next and the one after it when
		// moving back, so isNext must be set before this call.
		if (isNext)
		{
			WorldItemDisappear(worldList[index - 1]);
		}
		else
		{
			WorldItemDisappear(worldList[index + 1]);
		}
		StartCoroutine(WorldItemAppear(worldList[index]));

		// The theme header is refilled only when the tween finishes, checked again through
		// IsComplete.
		scrollTweener = scrollContent.DOLocalMoveX(targetXPosition, 0.5f).OnComplete(() =>
		{
			if (scrollTweener.IsComplete())
			{
				SetThemeStatus(index);
			}
		});
		currentIndex = index;


	}

	private void SetColorTag(int index, int beforeIndex)
	{
		// A beforeIndex of -1 means no previous tag needs shrinking to half height.
		if (beforeIndex != -1)
		{
			colorTagList[beforeIndex].transform.DOScaleY(0.5f, 0.1f);
		}

		colorTagList[index].transform.DOScaleY(1.0f, 0.1f);
	}

	private IEnumerator WorldItemAppear(GameObject WorldObject)
	{
		WorldObject.transform.Find("worldLine").GetComponent<RectTransform>().sizeDelta = new Vector2(-baseWorldHeight, 4);
		var animatorList = WorldObject.GetComponentsInChildren<Animator>();
		var totalCount = animatorList.Length;
		// Animators play first to last when moving next and last to first when moving back,
		// WorldItemShowInterval apart.
		for (int i = 0, index; i < totalCount; i++)
		{
			if (isNext)
			{
				index = i;
			}
			else
			{
				index = totalCount - i - 1;
			}
			// Clearing the opposite trigger first keeps a pending Stop from firing after Show;
			// WorldItemDisappear does the reverse.
			animatorList[index].ResetTrigger("Stop");
			animatorList[index].SetTrigger("Show");
			yield return new WaitForSeconds(WorldItemShowInterval);
		}
	}

	private void WorldItemDisappear(GameObject WorldObject)
	{
		WorldObject.transform.Find("worldLine").GetComponent<RectTransform>().sizeDelta = new Vector2(baseWorldHeight, 4);
		Animator[] animator = WorldObject.GetComponentsInChildren<Animator>();
		foreach (var ani in animator)
		{
			ani.ResetTrigger("Show");
			ani.SetTrigger("Stop");
		}

	}

	private void SetThemeStatus(int index)
	{
		themeText.text = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldName[index];
		// The text width is read in a zero-delay scheduled callback, and themePic is then placed
		// 40 units past it.
		Timer.Schedule(this, 0, () =>
		{
			float width = themeText.GetComponent<RectTransform>().sizeDelta.x;
			themePic.transform.localPosition = new Vector3(width + 40, themePic.transform.localPosition.y, 0);

		});
		themePic.sprite = themePicList[index];
		themeCanvas.DOFade(1.0f, 0.3f);
		// At the first world the left image shows themeStart, and at the last world the right
		// image shows themeEnd; otherwise the side images show the neighbouring worlds' themes.
		if (index <= 0)
		{
			leftTheme.transform.localScale = Vector3.zero;
			leftThemeTweener = leftTheme.transform.DOScale(1, 0.3f);
			rightThemeTweener = rightTheme.transform.DOScale(1, 0.3f);
			leftTheme.sprite = themeStart;
			rightTheme.sprite = themeList[1];
		}
		else if (index >= worldCount - 1)
		{
			leftThemeTweener = leftTheme.transform.DOScale(1, 0.3f);
			rightThemeTweener = rightTheme.transform.DOScale(1, 0.3f);
			leftTheme.sprite = themeList[7];
			rightTheme.sprite = themeEnd;
		}
		else
		{
			leftThemeTweener = leftTheme.transform.DOScale(1, 0.3f);
			rightThemeTweener = rightTheme.transform.DOScale(1, 0.3f);
			leftTheme.sprite = themeList[index - 1];
			rightTheme.sprite = themeList[index + 1];

		}
	}

	public void ResetPage()
	{
		// Replays the current page with the current isNext value and restores its colour tag
		// without shrinking another.
		SetPositionByIndex(currentIndex);
		SetColorTag(currentIndex,-1);

	}

	public void NextPage()
	{
		if (currentIndex >= worldCount - 1)
		{
			return;
		}
		else
		{
			isNext = true;
			int cur = ++currentIndex;
			SetColorTag(cur,cur-1);
			SetPositionByIndex(cur);
		}
	}

	public void PrePage()
	{
		if (currentIndex <= 0)
		{
			return;
		}
		isNext = false;
		int cur = --currentIndex;
		SetColorTag(cur, cur + 1);
		SetPositionByIndex(cur);
	}
}
