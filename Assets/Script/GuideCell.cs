/*
 * Drives one letter cell of a guide board: revealing its letter, flying it in from a preview or
 * hint position with DOTween, showing and collecting its coin star, and shaking it when the level
 * is passed. Hint and answer animations both tween the letter along a path into OnMoveToComplete
 * and then OnScaleUpComplete, which scale it up and back to originLetterScale. Animate reuses
 * originLetterScale and originLetterRotation as left by an earlier HintAnimate or their initial
 * values. The cell listens for PassLevelItemShake from Start until OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideCell : MonoBehaviour
{
	#region Base Fields
	
	[Header("基础参数")]
	public string letter;

	public bool isMain = true;

	//字母组件
	public Text letterText;

	//是否落地
	public bool isShown;

	//是否需要显示星星
	public bool isCoin;

	//是否有蝴蝶
	public bool hasButterfly;

	//unity编辑器里设置的格子时间顺序，横向隔开
	public int cellIndex;

	//单词在一圈单词中的index，线的index
	public int lineIndex;

	public int row;

	public int col;

	public float _cellSize;

	public Image image;

	#endregion

	#region Animation Fields

	[Header("动画效果参数")] 
	public Image star;
	public Sprite blackBoxSprite;
	public Sprite whiteBoxSprite;
	public Animator ani;

	//落地特效
	public GameObject flyEffect;

	//浮出特效
	public GameObject downEffect;

	//多条线落地特效
	public GameObject multiDownEffect;

	//四角白光
	public Image AnswerImage;

	//平铺滑动的白光
	public Image ShinkImage;

	//多条线Hint特效
	public GameObject multiHintEffect;

	//特殊效果
	public GameObject specificEffect;
	//特殊效果-选中Guide
	public GameObject specificSelectEffect;

	//存储角落金币的rectTransform
	public RectTransform coinImageRect;

	public RectTransform AnswerImageRect;

	public RectTransform ShinkImageRect;
	
	public Transform TextPreviewTrans;

	public GameObject rubyFly;
	public Transform rubyBalance;

	public Transform flyMidTrans;

	public Animator AnswerImageAni;

	#endregion
	
	/// <summary>
	/// Divided by 128 where used, this lowers the letter's landing point slightly below the cell's
	/// position.
	/// </summary>
	private const float letterTextOffset = -1f;

	/// <summary>
	/// Cells sharing this board square. ShowColorProgress plays the answer glow on those marked
	/// isMain instead of on this cell.
	/// </summary>
	public List<Cell> overLappingCell = new List<Cell>();
	
	public Vector3 originCellLocalPosition;

	public Vector3 originLetterScale;

	private Vector3 originLetterRotation;

	private HintType _hintType;

	Tweener letterTweener = null;

	bool isSpecificStatus = false;

	void Start()
	{
		ShowLetter_TestFunc();
		EventUtil.EventDispatcher.AddEventListener(GlobalEvents.PassLevelItemShake, PassLevelShake);
	}

	public void ShowCoin(float delay)
	{
		isCoin = true;
		StartCoroutine(ShowStar(cellIndex, delay));
	}

	/// <summary>
	/// v.0.4.0 - 关卡结算时移除coin图层，做一个飞入背包的特效
	/// </summary>
	/// <param name="cellIndex"></param>
	/// <returns></returns>
	public IEnumerator GetCoin(int cellIndex)
	{
		// Coins leave one after another, 0.1 s apart per cellIndex; for example, index 3 waits 0.3
		// s.
		yield return new WaitForSeconds(cellIndex * 0.1f);
		star.gameObject.SetActive(false);

		var go = Instantiate(rubyFly);
		go.transform.position = transform.position;
		go.transform.localScale = 0.5f * Vector3.one;
		
		// Moving to the balance and shrinking to 0.2 run together over 0.3 s. After the move, the
		// copy shrinks to zero over 0.15 s and is destroyed.
		go.transform.DOMove(rubyBalance.position, 0.3f)
		.OnComplete(() =>
		{
			//隐藏图标
			go.transform.DOScale(Vector3.zero, 0.15f).OnComplete(() =>
			{
				Destroy(go);
			});
		});
		
		go.transform.DOScale(0.2f * Vector3.one, 0.3f);
		
		//增加水晶数
		AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(1);
					
		Sound.instance.Play(Sound.Others.GetCoin, 1);
	}

	private void ShowLetter_TestFunc()
	{
		if(DevelopmentOnly.lettershown && !string.IsNullOrEmpty(letter))
		{
			letterText.text = letter;
			letterText.color = Color.green;
		}
	}
	
	
	private void PassLevelShake()
	{
		// The Animator is turned off so it does not drive the transform during the punch. The
		// rotation is zeroed first so the punch starts upright.
		ani.enabled = false;
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		transform.DOPunchRotation(new Vector3(0, 0, 15), 3, 10, 1).SetEase(Ease.InOutQuad);
	}

	void OnDestroy()
	{
		EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.PassLevelItemShake, PassLevelShake);
	}
	
	public void DoSliderAnim()
	{
		AnswerImageAni.SetTrigger("ShowSlider");
		ani.SetTrigger("showbigger");
	}
	
	IEnumerator ShowStar(int index, float delay)
    {
	    // The wait grows with the index: with a delay of 0.2, index 2 shows its star after 1.4 s.
	    yield return new WaitForSeconds(1 + index * delay);
	    
	    star.gameObject.SetActive(true);
	    Sound.instance.Play(Sound.Others.CoinWord, 1);
    }

	public void CellShowAni()
	{
		ani.SetTrigger("Show");
		CellAssist();
	}

	public void AnswerAnimate(int count)
	{
		ShowColor();

		// The count staggers cells by 0.1 s each, so the fifth cell (count 4) starts after 0.4 s.
		StartCoroutine(AnswerAnimateCor(count * 0.1f));
	}

	IEnumerator AnswerAnimateCor(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Animate();
	}
	
	public void Animate()
    {
		isShown = true;
		
		var startPos = TextPreviewTrans.position;
		letterText.color = Color.white;

		var middlePos = CUtils.GetMiddlePoint(startPos,transform.position,-0.3f);
		
		// A Catmull-Rom path from the preview, through the point from CUtils.GetMiddlePoint, to
		// just below the cell.
		Vector3[] path = new Vector3[]
		{
			startPos,middlePos,transform.position +new Vector3(0,letterTextOffset / 128f,0),
		};

		ShowText();
		
		// The letter flies under flyMidTrans and is put back under this cell in OnMoveToComplete.
		letterText.transform.SetParent(flyMidTrans);
		letterText.transform.position = startPos;
		letterText.transform.localScale = TextPreviewTrans.localScale;

		letterText.transform.DOPath(path,0.2f,PathType.CatmullRom).OnComplete(OnMoveToComplete);
		letterText.transform.DOScale(originLetterScale, 0.2f);
	}
	
	private void OnMoveToComplete()
	{
		letterText.transform.SetParent(transform);
		letterText.transform.DORotate(originLetterRotation,0.1f);

		letterText.transform.SetParent(transform);
		letterText.transform.DOScale(originLetterScale * 1.5f, 0.2f).OnComplete(OnScaleUpComplete);

		// ShowColor fires again 0.1 s after landing, retriggering the answer glow while the letter
		// scales up to 1.5 times.
		Timer.Schedule(this,0.1f, () =>
		{
			ShowColor();
		});
	}

	private void OnScaleUpComplete()
	{
		letterText.transform.DOScale(originLetterScale, 0.2f);
		
		// The letter's Animator stays off after landing. Only normal hints turn on downEffect.
		letterText.GetComponent<Animator>().enabled = false;

		if (_hintType == HintType.NormalHint)
		{
			downEffect.SetActive(true);
		}
	}
	
	public void ShowHint(Transform _trans)
    {
		StartCoroutine(HintAnimate(_trans));
		
		isShown = true;
	}

	public void ShowHint(Transform _trans, HintType type)
	{
		_hintType = type;
		
		StartCoroutine(HintAnimate(_trans, type));
		
		isShown = true;
	}
	
	public IEnumerator HintAnimate(Transform _trans, HintType type = HintType.NormalHint)
	{
		yield return new WaitForSeconds(0.2f);


		var startPos = _trans.position;
		letterText.color = Color.white;
		
		// The current scale and rotation are recorded so OnMoveToComplete and OnScaleUpComplete
		// can return the letter to them.
		originLetterScale = letterText.transform.localScale;
		originLetterRotation = letterText.transform.localEulerAngles;

		var middlePos = CUtils.GetMiddlePoint(startPos,transform.position,-0.3f);
		
		Vector3[] path = new Vector3[]
		{
			middlePos,transform.position + new Vector3(0,letterTextOffset / 128f,0),
		};

		ShowText();
		
		// A temporary toGO parent carries the letter and effect along the path. OnMoveToComplete
		// moves the letter back to this cell after about 0.3 s, before the 0.8 s timer destroys
		// toGO.
		GameObject toGO = new GameObject("toGO");
		var toTrans = toGO.transform;
		toTrans.SetParent(transform);
		toTrans.localScale = Vector3.one;
		toTrans.position = middlePos;
		letterText.transform.SetParent(toTrans);

		letterText.transform.position = toTrans.position;
		// The letter starts upside down at twice unit scale, then over 0.3 s rotates back to zero
		// and scales to 1.2 times its original size.
		letterText.transform.DORotate(new Vector3(0, 0, -180), 0);
		letterText.transform.localScale = (Vector3.one * 2);

		toTrans.DOPath(path,0.3f).OnComplete(OnMoveToComplete);
		
		GameObject tempEffectGo;
		// Multi-line hints use multiHintEffect plus multiDownEffect; normal hints use flyEffect.
		if (type != HintType.NormalHint)
		{
			multiHintEffect.SetActive(true);
			tempEffectGo = multiHintEffect;
			
			multiDownEffect.SetActive(true);
		}
		else
		{
			flyEffect.SetActive(true);
			tempEffectGo = flyEffect;
		}
		
		Timer.Schedule(this, 0.8f, () =>
		{
			if (tempEffectGo != null)
			{
				tempEffectGo.transform.SetParent(transform);
				tempEffectGo.SetActive(false);
			}
			
			Destroy(toGO);
		});

		letterText.transform.DOScale(originLetterScale * 1.2f, 0.3f);
		letterTweener = letterText.transform.DORotate(new Vector3(0,0,0),0.3f);
		
		var go = tempEffectGo;
		go.SetActive(true);
		go.transform.position = transform.position;
		go.transform.SetParent(toTrans);
		// The effect sits at toGO's center, pushed 100 units back on z.
		go.transform.localPosition = Vector3.zero - new Vector3(0,0,100);
		go.transform.localScale = Vector3.one;
	}

	public void SetShown(int cellIndex = 0)
	{
		isShown = true;

		// isCoin is cleared before the coroutine starts, so a repeated call does not collect or
		// credit the coin again.
		if (isCoin)
		{
			isCoin = false;
			StartCoroutine(GetCoin(cellIndex));
		}
	}

	/// <summary>
	/// A hint reveal removes the coin without the fly-to-balance animation or credit.
	/// </summary>
	public void SetHintShown()
	{
		isShown = true;

		if (isCoin)
		{
			isCoin = false;
			star.gameObject.SetActive(false);
		}
	}

	public void ShowText()
	{
		isShown = true;
		
		letterText.text = letter;
	}

	public void HideText()  //显示背景图
	{
		letterText.text = string.Empty;
	}

	public void ShowColorProgress()
	{
		// With no overlapping cells this cell glows itself. Otherwise only overlapping cells
		// marked isMain glow, and this one does not.
		if (overLappingCell.Count == 0)
		{
			AnswerImageAni.SetTrigger("Show");
		}
		else
		{
			for (var i = 0; i < overLappingCell.Count; i++)
			{
				if (overLappingCell[i].isMain)
				{
					overLappingCell[i].AnswerImageAni.SetTrigger("Show");
				}
			}
		}
		
		isCoin = false;
		star.gameObject.SetActive(false);
		
		
		letterText.DOColor(Color.white, 0.5f);
	}

	public void ShowColor()
	{
		AnswerImageAni.SetTrigger("Show");
		letterText.DOColor(Color.white, 0.5f);
	}
	
	/// <summary>
	/// 通关时，cell抖动
	/// </summary>
	public void CellPunch(bool isHorizontal = true)
	{
		// Resetting to originCellLocalPosition makes every punch start from the same spot. The
		// punch moves 5 units on x or y over 1 s with 10 vibrations.
		transform.localPosition = originCellLocalPosition;

		if (isHorizontal)
		{
			transform.DOPunchPosition(new Vector3(5, 0, 0), 1f, 10, 1, true);
		}
		else
		{
			transform.DOPunchPosition(new Vector3(0, 5, 0), 1f, 10, 1, true);
		}
	}

	void CellAssist()
	{
		// A console option shows the answer letter in green when the cell appears, like
		// ShowLetter_TestFunc does at Start.
		if (ConsoleManager._instacne.ShowAssistAnswer)
		{
			letterText.text = letter;
			letterText.color = Color.green;
		}
	}
}
