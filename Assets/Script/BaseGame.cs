/*
 * Builds a crossword-style board of letter cells from the current level's answers and tracks which
 * answers the player has found. Init places one cell per grid position, shares a cell where
 * answers cross, and stores each answer's cells in cellsDictionary under its answer index.
 * CheckAnswer and both HintCellOpt overloads reveal cells and then use CheckNewFindAnswer to
 * decide which indexes to add to answerHasFindIndex. CheckComplete auto-reveals the last remaining
 * answer through CheckLastWord and LastWordAni, and GameComplete locks input once every index is
 * recorded.
 */
using Assets.Script.Common;
using BetaFramework;
using DG.Tweening;
using FenbeTor;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Grid coordinate used as the key of CellPositionDictionary; two values with the same row and col
/// are equal keys through default value-type equality.
/// </summary>
public struct Pos
{
	private int row;

	private int col;

	public Pos(int _row, int _col)
	{
		row = _row;
		col = _col;
	}
}

public class BaseGame : MonoBehaviour
{
	public Transform cellShowTrans;

	public Transform cellNotShowTrans;

	public GameAniComp gameAniComp;

	public Text levelName;

	public SkillManager _skillManager;

	public ComboManager _comboManager;

	public Transform textPreviewTrans;

	public FenbeTor.Pan _pan;

	public float winDialogDelayTime;

	public ScorePack scorePack;

	public ScoreComp scoreComp;

	public Image forbidenCtrlCover;

	protected GameLevelData gameLevelData;

	public FenbeTor.UserGuid _userguid;

	protected bool isFinish;

	[Header("玩法共有")]
	public List<Word> wordList = new List<Word>();

	/// <summary>
	/// Maps answer index (0 to answerList.Count-1) to that answer's cells in letter order, and a
	/// crossing cell appears in more than one list. The loops below index it with 0..Count-1,
	/// relying on these contiguous keys.
	/// </summary>
	protected Dictionary<int, List<Cell>> cellsDictionary = new Dictionary<int, List<Cell>>();

	protected Dictionary<Pos, Cell> CellPositionDictionary = new Dictionary<Pos, Cell>();

	protected List<Cell> cellsHad = new List<Cell>();

	/// <summary>
	/// Indexes of answers counted as found; CheckComplete compares its count with
	/// cellsDictionary.Count, so each index should appear once.
	/// </summary>
	protected List<int> answerHasFindIndex = new List<int>();

	protected List<int> extraWordHasFindIndex = new List<int>();

	private RectTransform _rt;

	private float _cellSize;

	private int _numRow;

	private int _numCol;

	private DateTime startTime;

	protected bool _isLastLevel;

	private DateTime endTime;

	private Dictionary<int, List<Cell>> cellsYIndexDictionary = new Dictionary<int, List<Cell>>();

	private bool duringLastWordAnimation;

	protected bool lastWordIsCoin;

	protected string[] levelProgress;

	protected IapStore _iapStore;

	public Action RightAnswer;

	public Action WrongAnswer;

	public Action ExistAnswer;

	public Action ValidAnswer;

	private void Awake()
	{
		_rt = GetComponent<RectTransform>();
	}

	protected virtual void Start()
	{
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void Init()
	{
		startTime = DateTime.Now;
		gameLevelData = AppFacade.Instance.GetDataManager().LevelData.gameLevelData;
		if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData != null && AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore != null)
		{
			_iapStore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
		}
		int i = 0;
		int count = gameLevelData.answerList.Count;
		// The layout is treated as square, so the single GetSize value sets both the row and the
		// column count.
		_numCol = (_numRow = Convert.ToInt32(gameLevelData.answerLayout.GetSize()));
		// Fits n cells plus n-1 gaps of 2% of a cell into the board height; a height of 600 with 5
		// rows gives 600 / 5.08 ≈ 118.1.
		_cellSize = _rt.rect.height / ((float)_numRow + (float)(_numRow - 1) * 0.02f);
		for (i = 0; i < count; i++)
		{
			string text = gameLevelData.answerList[i];
			AnswerInfo answerInfo = gameLevelData.answerLayout.GetAnswerInfo(gameLevelData.answerList[i]);
			int firstLetterRow = answerInfo.firstLetterRow;
			int firstLetterCol = answerInfo.firstLetterCol;
			bool flag = answerInfo.isHorizontal == 1;
			int length = text.Length;
			Word word = new Word();
			word.answer = text;
			List<Cell> list = new List<Cell>();
			for (int j = 0; j < length; j++)
			{
				Cell cell = null;
				int firstLetterRow2 = (flag ? firstLetterRow : (firstLetterRow + j));
				int firstLetterCol2 = (flag ? (firstLetterCol + j) : firstLetterCol);
				// A cell already created at this row and column by an earlier answer is reused, so
				// crossing answers share one cell.
				foreach (Cell item in cellsHad)
				{
					if (item.row == firstLetterRow2 && item.col == firstLetterCol2)
					{
						cell = item;
					}
				}
				if (cell != null)
				{
					list.Add(cell);
					word.cellList.Add(cell);
					continue;
				}
				cell = ObjectPool.instance.cellPool.Allocate();
				cell._cellSize = _cellSize;
				cell.gameObject.SetActive(true);
				cellsHad.Add(cell);
				cell.cellIndex = j;
				cell.lineIndex = i;
				cell.letter = text[j].ToString().ToUpper();
				if (AppFacade.Instance.GetDataManager().LevelData.gameLevelData.cellType == 1)
				{
					cell.image.sprite = cell.blackBoxSprite;
				}
				else
				{
					cell.image.sprite = cell.whiteBoxSprite;
				}
				// Letter scale is relative to an 80-unit cell, so a 118.1 cell scales text by
				// about 1.48.
				cell.letterText.transform.localScale = (cell.originLetterScale = Vector3.one * (_cellSize / 80f));
				cell.LastwordImageRect.sizeDelta = new Vector2(_cellSize, _cellSize);
				cell.coinImageRect.sizeDelta = new Vector2(_cellSize, _cellSize) * 0.8f;
				cell.AnswerImageRect.sizeDelta = new Vector2(_cellSize - 4f, _cellSize - 4f);
				cell.ShinkImageRect.sizeDelta = new Vector2(_cellSize, _cellSize);
				cell.row = (flag ? firstLetterRow : (firstLetterRow + j));
				cell.col = (flag ? (firstLetterCol + j) : firstLetterCol);
				CellPositionDictionary.Add(new Pos(cell.row, cell.col), cell);
				AddToYIndexDictionary(cell);
				RectTransform component = cell.GetComponent<RectTransform>();
				component.SetParent(cellNotShowTrans);
				component.sizeDelta = new Vector2(_cellSize, _cellSize);
				component.localScale = Vector3.zero;
				// Positions are measured from the board centre with a 1.02-cell pitch; with height
				// 600 and cell 118.1, col 0 gives x = 59.05 - 300 ≈ -241, and row 0 gives y ≈
				// +241.
				float num2 = _cellSize * ((float)cell.col * 1.02f + 0.5f) - _rt.rect.height / 2f;
				float num3 = _rt.rect.height / 2f - _cellSize * ((float)cell.row * 1.02f + 0.5f);
				cell.originCellLocalPosition = (component.localPosition = new Vector3(num2, num3));
				list.Add(cell);
				word.cellList.Add(cell);
			}
			cellsDictionary.Add(i, list);
			wordList.Add(word);
		}
		DeleteUnUsedCell();
		_pan.Load(this, gameLevelData.word);
		gameAniComp.GameStartOpt();
		StartCoroutine(TriggerCellShowAni());
		_skillManager.InitStatus();
		_userguid.SetUserGuidElements(cellsDictionary, gameLevelData.answerList);
	}

	/// <summary>
	/// Destroys every cell still in the pool's cache after layout and empties the cache.
	/// </summary>
	private void DeleteUnUsedCell()
	{
		Stack<Cell> cacheStack = ObjectPool.instance.cellPool.GetCacheStack();
		foreach (Cell item in cacheStack)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		cacheStack.Clear();
	}

	/// <summary>
	/// Returns true for any word in the answer list, whether new or repeated, and false otherwise.
	/// A repeat raises WordWrongTimes and punches the answer's cells. A new answer resets that
	/// counter and reveals its cells with a rising per-letter delay index. It is recorded only
	/// through CheckNewFindAnswer, which also picks up any other answer completed by the same
	/// reveal.
	/// </summary>
	public virtual bool CheckAnswer(string word)
	{
		int num = gameLevelData.answerList.IndexOf(word);
		if (num != -1)
		{
			if (answerHasFindIndex.Contains(num))
			{
				Sound.instance.Play(Sound.Others.Repeat);
				AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes++;
				ExistCellAnimation(num);
				if (ExistAnswer != null)
				{
					ExistAnswer();
				}
			}
			else
			{
				Sound.instance.Play(Sound.Others.Match);
				scoreComp.GetOneWord();
				AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes = 0;
				int num2 = 0;
				foreach (Cell item in cellsDictionary[num])
				{
					item.AnswerAnimate(num2);
					item.SetShown(num2);
					item.transform.SetParent(cellShowTrans);
					num2++;
				}
				SaveLevelProgress();
				if (RightAnswer != null)
				{
					RightAnswer();
				}
				// Includes this answer plus any crossing answer whose last hidden cell was just
				// revealed; the count drives the combo.
				List<int> list = CheckNewFindAnswer();
				_comboManager.Combo(list.Count);
				foreach (int item2 in list)
				{
					answerHasFindIndex.Add(item2);
				}
				CheckComplete();
				if (!isFinish)
				{
					LevelMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.SecondWord);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// When every cell is already shown, SetLastCellUnFinished hides one cell again, so the level
	/// does not begin in a finished state.
	/// </summary>
	public void CheckGameFinishAtBegin()
	{
		Cell cell = null;
		foreach (Cell item in cellsHad)
		{
			if (!item.isShown)
			{
				cell = item;
			}
		}
		if (cell == null)
		{
			SetLastCellUnFinished();
		}
	}

	public virtual void SetLastCellUnFinished()
	{
		Cell cell = cellsHad[cellsHad.Count - 1];
		answerHasFindIndex.RemoveAt(answerHasFindIndex.Count - 1);
		cell.isShown = false;
		cell.letterText.text = string.Empty;
		cell.AnswerImageAni.SetTrigger("Hide");
		cell.transform.SetParent(cellNotShowTrans);
	}

	/// <summary>
	/// Returns indexes of answers whose cells are all shown but that are not yet in
	/// answerHasFindIndex. It does not add them; callers do that after using the count.
	/// </summary>
	public virtual List<int> CheckNewFindAnswer()
	{
		List<int> list = new List<int>();
		for (int i = 0; i < cellsDictionary.Count; i++)
		{
			Cell cell = null;
			foreach (Cell item in cellsDictionary[i])
			{
				if (!item.isShown)
				{
					cell = item;
				}
			}
			if (cell == null && !answerHasFindIndex.Contains(i))
			{
				list.Add(i);
			}
		}
		return list;
	}

	/// <summary>
	/// Treats the answer as horizontal when its first two cells share a row, so it needs at least
	/// two cells.
	/// </summary>
	protected void ExistCellAnimation(int index)
	{
		int row = cellsDictionary[index][0].row;
		int row2 = cellsDictionary[index][1].row;
		bool flag = row == row2;
		foreach (Cell item in cellsDictionary[index])
		{
			if (flag)
			{
				item.CellPunch(true);
			}
			else
			{
				item.CellPunch(false);
			}
		}
	}

	public void CheckFindAnswer()
	{
		for (int i = 0; i < cellsDictionary.Count; i++)
		{
			Cell cell = null;
			foreach (Cell item in cellsDictionary[i])
			{
				if (!item.isShown)
				{
					cell = item;
				}
			}
			if (cell == null)
			{
				answerHasFindIndex.Add(i);
			}
		}
	}

	/// <summary>
	/// Returns the first unfound answer in answer-list order, or an empty string when all are
	/// found.
	/// </summary>
	public string FindAnUnSolvedAnswer()
	{
		for (int i = 0; i < gameLevelData.answerList.Count; i++)
		{
			if (!answerHasFindIndex.Contains(i))
			{
				return gameLevelData.answerList[i];
			}
		}
		return string.Empty;
	}

	public virtual void AnswerCheckList(string word)
	{
	}

	public virtual void GameComplete()
	{
		isFinish = true;
		endTime = DateTime.Now;
		forbidenCtrlCover.enabled = true;
		_pan.lineDrawer.canControl = false;
		ReportDataManager.PostUserPassLevel_new(startTime, endTime);
		_pan.ReportWordList(gameLevelData.word);
	}

	public bool IsGameFinish()
	{
		return isFinish;
	}

	/// <summary>
	/// CheckLastWord runs first so that, with one answer left, its automatic reveal starts before
	/// the completion test.
	/// </summary>
	protected void CheckComplete()
	{
		CheckLastWord();
		if (answerHasFindIndex.Count == cellsDictionary.Count)
		{
			GameComplete();
		}
	}

	/// <summary>
	/// Acts only when exactly one answer is unfound and no last-word reveal is running; with 6
	/// answers it fires once 5 are found. It schedules another check 5 seconds later and starts
	/// LastWordAni on the remaining answer, flagging a coin reward if any of its cells carries a
	/// coin.
	/// </summary>
	private void CheckLastWord()
	{
		if (answerHasFindIndex.Count + 1 != cellsDictionary.Count || duringLastWordAnimation)
		{
			return;
		}
		Timer.Schedule(this, 5f, delegate
		{
			CheckLastWord();
		});
		for (int i = 0; i < cellsDictionary.Count; i++)
		{
			if (!answerHasFindIndex.Contains(i))
			{
				foreach (Cell item in cellsDictionary[i])
				{
					if (item.isCoin)
					{
						lastWordIsCoin = true;
					}
				}
				StartCoroutine(LastWordAni(cellsDictionary[i]));
				break;
			}
		}
	}

	/// <summary>
	/// Plays the last-word effect on each cell 0.1 s apart and waits for it. It then reveals the
	/// still-hidden cells with delay indexes 0, 1, 2 and so on. For a 4-letter answer the first
	/// wait is 0.9 s and the second 0.4 s.
	/// </summary>
	private IEnumerator LastWordAni(List<Cell> cellList)
	{
		float timeCount = 0f;
		duringLastWordAnimation = true;
		foreach (Cell cell in cellList)
		{
			cell.LastWordAnimate(timeCount);
			timeCount += 0.1f;
		}
		yield return new WaitForSeconds(cellList.Count * 0.1f + 0.5f);
		timeCount = 0f;
		foreach (Cell cell in cellList)
		{
			if (!cell.isShown)
			{
				cell.AnswerAnimate((int)Math.Round(timeCount * 10f));
				cell.SetShown((int)Math.Round(timeCount * 10f));
				cell.transform.SetParent(cellShowTrans);
				timeCount += 0.1f;
			}
		}
		yield return new WaitForSeconds(cellList.Count * 0.1f);
		foreach (Cell cell in cellList)
		{
			cell.HideLastWordImage();
		}
		if (isFinish)
		{
			yield break;
		}
		// Finds this answer's index by reference equality of the cell list, then records any other
		// answers the reveal completed.
		foreach (KeyValuePair<int, List<Cell>> pair in cellsDictionary)
		{
			if (pair.Value == cellList)
			{
				answerHasFindIndex.Add(pair.Key);
			}
		}
		List<int> list = CheckNewFindAnswer();
		_comboManager.Combo(list.Count);
		foreach (int item in list)
		{
			answerHasFindIndex.Add(item);
		}
		if (lastWordIsCoin)
		{
			yield return new WaitForSeconds(0.5f);
			// Reward is 100 coins plus 10 per combo animation index, so index 2 gives 120.
			ValueByType<int>[] anims = new ValueByType<int>[1]
			{
				new ValueByType<int>(LocalPreference.coin, 100 + (int)_comboManager.animIndex * 10)
			};
			UnlockPack pack = new UnlockPack(string.Empty, anims);
			DialogController.instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.OVER_CURRENT, new DialogData(anims[0].value));
			DialogController.instance.current.onDialogClosed += delegate
			{
				// With a coin reward, the level completes only when the coin dialog (ShopSuccessDialog) is closed.
				GameComplete();
			};
			pack.Redeem();
			_comboManager.Show(list.Count + 1);
			AppFacade.Instance.SendNotification("HINT_SHOW_AD");
		}
		else
		{
			GameComplete();
		}
	}

	private void AddToYIndexDictionary(Cell cell)
	{
		if (cellsYIndexDictionary.ContainsKey(cell.row))
		{
			cellsYIndexDictionary[cell.row].Add(cell);
			return;
		}
		List<Cell> list = new List<Cell>();
		list.Add(cell);
		cellsYIndexDictionary.Add(cell.row, list);
	}

	/// <summary>
	/// Moves a hinted cell to the shown parent. For the first answer containing it whose cells are
	/// now all shown, it scores a word, resets WordWrongTimes and records every newly completed
	/// answer with one combo call.
	/// </summary>
	public virtual void HintCellOpt(Cell cell)
	{
		cell.transform.SetParent(cellShowTrans);
		for (int i = 0; i < cellsDictionary.Count; i++)
		{
			if (!cellsDictionary[i].Contains(cell))
			{
				continue;
			}
			Cell cell2 = null;
			foreach (Cell item in cellsDictionary[i])
			{
				if (!item.isShown)
				{
					cell2 = item;
				}
			}
			if (cell2 == null)
			{
				scoreComp.GetOneWord();
				AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes = 0;
				List<int> list = CheckNewFindAnswer();
				_comboManager.Combo(list.Count);
				foreach (int item2 in list)
				{
					answerHasFindIndex.Add(item2);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Moves the hinted cells to the shown parent and records all answers they completed, scoring a
	/// single word when at least one completed.
	/// </summary>
	public virtual void HintCellOpt(List<Cell> cells)
	{
		foreach (Cell cell in cells)
		{
			cell.transform.SetParent(cellShowTrans);
		}
		List<int> list = CheckNewFindAnswer();
		if (list.Count >= 1)
		{
			PlayerScore.GetOneWord();
			_comboManager.Combo(list.Count);
		}
		foreach (int item in list)
		{
			answerHasFindIndex.Add(item);
		}
	}

	public List<Cell> GetCellsHad()
	{
		return cellsHad;
	}

	public Dictionary<int, List<Cell>> GetCellsDictionary()
	{
		return cellsDictionary;
	}

	public List<int> GetAnswerHasFindIndex()
	{
		return answerHasFindIndex;
	}

	/// <summary>
	/// Waits until SkillReady returns true, then shows the cells of answers already listed in
	/// answerHasFindIndex at that moment.
	/// </summary>
	private IEnumerator TriggerCellShowAni()
	{
		yield return new WaitUntil(() => _skillManager.SkillReady());
		for (int i = 0; i < cellsDictionary.Count; i++)
		{
			if (!answerHasFindIndex.Contains(i))
			{
				continue;
			}
			foreach (Cell item in cellsDictionary[i])
			{
				item.SetShown();
				item.transform.SetParent(cellShowTrans);
			}
		}
	}

	protected virtual void GetLevelProgress()
	{
	}

	protected virtual void SaveLevelProgress()
	{
	}

	protected virtual void ClearLevelProgress()
	{
	}

	protected virtual void CreateLevelProgress()
	{
	}
}
