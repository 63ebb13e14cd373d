/*
 * Runs the daily word puzzle, in which one butterfly sits on a hidden letter cell and is caught
 * when the word holding it is completed. Init restores saved progress, titles the level with
 * today's month and day, and places the butterfly on a restored cell or on the first cell. Found
 * answers and hints reveal cells; each catch moves the butterfly to the next hidden cell, credits
 * currency and advances the progress bar. After every reveal the board is written back as one
 * digit string per answer, which LoadLevelProgress reads on the next start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FenbeTor;
using UnityEngine;

public class DailyGame : BaseGame
{
    [Header("玩法特有")]
    public DailyProgressBar _dailyProgressComp;
    public GameObject ButterflyGameObject;
    /// <summary>
    /// Index 0 is a placeholder so DateTime.Month (1 to 12) indexes the array directly; for
    /// example, March 5 gives index 3 and the title "March 5".
    /// </summary>
    private readonly string[] monthName = new[]
    {
        string.Empty, "January", "February", "March", "April", "May ", "June ", "July", "August ", "September",
        "October ", "November", "December"
    };
    /// <summary>
    /// The single butterfly instance on the board; null when none is placed or after it is
    /// destroyed.
    /// </summary>
    private GameObject sceneButterfly;
    /// <summary>
    /// Cell currently holding the butterfly, kept alongside that cell's hasButterfly flag.
    /// </summary>
    private Cell butterFlyCell;
    public DailyWinDialog dailyWinDialog;

    public override void Init()
    {
        base.Init();
        LoadLevelProgress();
        // Must run after LoadLevelProgress and before the butterfly checks, which rely on
        // levelProgress being loaded.
        levelName.text = monthName[DateTime.Now.Month] + " " + DateTime.Now.Day;
        ShowDailyComp();
        // An empty progress array means a fresh board, so the butterfly starts on the first cell;
        // otherwise a restored '2' cell may already hold it.
        if (levelProgress.Length == 0)
        {
            FirstButterFly();
        }
        else
        {
            CheckHaveButterfly();
        }

        _dailyProgressComp.Init(gameLevelData);
        CheckGameFinishAtBegin();
    }

    public override void SetLastCellUnFinished()
    {
        // Undoes the most recent reveal: the last cell in cellsHad is hidden again, and its
        // found-answer entry is the last one in answerHasFindIndex.
        Cell mCell = cellsHad[cellsHad.Count - 1];
        answerHasFindIndex.RemoveAt(answerHasFindIndex.Count - 1);
        mCell.isShown = false;
        mCell.letterText.text = String.Empty;
        mCell.AnswerImageAni.SetTrigger("Hide");
        mCell.transform.SetParent(cellNotShowTrans);
        // Flagging the cell while it is hidden makes SaveLevelProgress write it as '2', so the
        // butterfly reappears on it at the next load.
        mCell.hasButterfly = true;
        butterFlyCell = null;
        if (sceneButterfly != null)
        {
            Destroy(sceneButterfly);
        }
    }

    private void CheckHaveButterfly()
    {
        Cell mCell = null;
        // The last flagged cell wins, but only whether any is flagged matters here.
        foreach (Cell cell in cellsHad)
        {
            if (cell.hasButterfly)
            {
                mCell = cell;
            }
        }

        if (mCell == null)
        {
            FirstButterFly();
        }
    }

    private void LoadLevelProgress()
    {
        GetLevelProgress();
        if (levelProgress == null)
        {
            CreateLevelProgress();
            return;
        }
        if (levelProgress.Length > 0)
        {
            for (var i = 0; i < cellsDictionary.Count; i++)
            {
                if (levelProgress.Length > i)
                {
                    var j = 0;
                    foreach (var cell in cellsDictionary[i])
                    {
                        // Each answer index i maps to string i and each cell to character j; a
                        // missing or shorter string leaves the remaining cells hidden.
                        if (levelProgress[i].Length > j && levelProgress[i][j] == '1')
                        {
                            cell.SetShown();
                            cell.transform.SetParent(cellShowTrans);
                            cell.letterText.text = cell.letter;
                            cell.ShowColorProgress();
                        }
                        else if (levelProgress[i].Length > j && levelProgress[i][j] == '2')
                        {
                            // Only the first '2' found spawns a butterfly; any later '2' cell
                            // stays hidden without one.
                            if (sceneButterfly == null)
                            {
                                sceneButterfly = Instantiate(ButterflyGameObject);
                                sceneButterfly.GetComponent<Flower>().SetparentTrans(cell.transform);
                                butterFlyCell = cell;
                                cell.hasButterfly = true;
                            }
                        }
                        j++;
                    }
                }
            }
        }
        else
        {
            CreateLevelProgress();
        }
        // Runs once after every saved cell is restored, so answers whose cells are all shown can
        // be recognised.
        CheckFindAnswer();
    }
    protected override void GetLevelProgress()
    {
        base.GetLevelProgress();
        // The daily record replaces whatever the base class loaded.
        levelProgress = AppFacade.Instance.GetDataManager().LevelData.DailyLevelProgress;
    }

    protected override void ClearLevelProgress()
    {
        CPlayerPrefs.DeleteKey("Daily_level_progress");
    }

    protected override void SaveLevelProgress()
    {
        base.SaveLevelProgress();
        var levelProgressList = new List<string>();
        for (var i = 0; i < cellsDictionary.Count; i++)
        {
            var progress = new StringBuilder();
            foreach (var cell in cellsDictionary[i])
            {
                // A hidden butterfly cell is written as '2'; a shown one is written as '1' so on
                // load it is restored as shown.
                if (cell.hasButterfly && !cell.isShown)
                {
                    // Example: an answer of three cells where the first is shown, the second hides
                    // the butterfly and the third is hidden is saved as "120".
                    progress.Append('2');
                    continue;
                }
                progress.Append(cell.isShown ? '1' : '0');
            }
            levelProgressList.Add(progress.ToString());
        }
        AppFacade.Instance.GetDataManager().LevelData.DailyLevelProgress = levelProgressList.ToArray();
    }

    private void ShowDailyComp()
    {
        _dailyProgressComp.gameObject.SetActive(true);
    }

    private void GoNextWord()
    {
        // Clears every flag first so exactly one cell is flagged after the move.
        foreach (Cell cell in cellsHad)
        {
            if (cell.hasButterfly)
            {
                cell.hasButterfly = false;
            }
        }

        Cell mCell = null;
        foreach (Cell cell in cellsHad)
        {
            // The butterfly goes to the first hidden cell in cellsHad order; if none is left, it
            // is destroyed.
            if (!cell.isShown)
            {
                mCell = cell;
                sceneButterfly.GetComponent<Flower>().SetparentTrans(cell.transform);
                sceneButterfly.GetComponent<Flower>().AnimatorFly("new");
                butterFlyCell = cell;
                cell.hasButterfly = true;
                break;
            }
        }

        if (mCell == null)
        {
            if (sceneButterfly != null)
            {
                Destroy(sceneButterfly);
            }
        }
    }

    private void MoveNextLetter()
    {
        Cell nextCell;
        // Index is read before the flag is cleared; the move target is the cell right after this
        // one in cellsHad.
        int cellIndex = cellsHad.IndexOf(butterFlyCell);
        butterFlyCell.hasButterfly = false;
        bool canNotGo = false;
        for (var i = 0; i < cellsDictionary.Count; i++)
        {
            // If the word holding the butterfly has no hidden cells left, the hint completed it,
            // so it counts as a catch instead of a move.
            if (cellsDictionary[i].Contains(butterFlyCell))
            {
                Cell mCell = null;
                foreach (Cell cell in cellsDictionary[i])
                {
                    if (!cell.isShown)
                    {
                        mCell = cell;
                    }
                }

                if (mCell == null)
                {
                    canNotGo = true;
                }
            }
        }
        if (canNotGo)
        {
            ButterflyBeCatched();
            return;
        }
        ++cellIndex;
        // Past the end of cellsHad nothing is flagged, so later hints no longer move the
        // butterfly.
        if (cellIndex < cellsHad.Count)
        {
            var sceneButterflyAnim = sceneButterfly.GetComponent<Animator>();
            var flower = sceneButterfly.GetComponent<Flower>();
            if (!sceneButterfly || !sceneButterflyAnim || !flower)
            {
                return;
            }
            sceneButterflyAnim.SetTrigger("new");
            nextCell = cellsHad[cellIndex];
            flower.SetparentTrans(nextCell.transform.transform);
            butterFlyCell = nextCell;
            nextCell.hasButterfly = true;
        }
    }

    public override void HintCellOpt(Cell cell)
    {
        base.HintCellOpt(cell);
        // butterFlyCell uses Unity's object truth test, so a cleared or destroyed holder skips the
        // move.
        if (cell.hasButterfly && butterFlyCell)
        {
            MoveNextLetter();
        }
        SaveLevelProgress();
        CheckComplete();
    }

    public override void HintCellOpt(List<Cell> cells)
    {
        base.HintCellOpt(cells);
        foreach (Cell cell in cells)
        {
            // At most one move per batch, since only one cell holds the butterfly.
            if (cell.hasButterfly && butterFlyCell)
            {
                MoveNextLetter();
                break;
            }
        }
        SaveLevelProgress();
        CheckComplete();
    }
    private void ButterflyBeCatched()
    {
        // A second copy flies from the board butterfly to the progress bar, while the board
        // butterfly itself is moved on by GoNextWord.
        var c = Instantiate(ButterflyGameObject);
        if (c != null && sceneButterfly != null)
        {
            c.GetComponent<Flower>().setRect(sceneButterfly.transform.parent.GetComponent<RectTransform>());
            c.transform.position = sceneButterfly.transform.position;
            c.GetComponent<Flower>().MoveBeCatched(_dailyProgressComp);
            _dailyProgressComp.CatchedButterfly(1);
            GoNextWord();
            // Each catch credits 5 currency and adds 1 to the progress bar.
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(5);
            LevelMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.DailyMore);
        }
    }
    
    private void FirstButterFly()
    {
        sceneButterfly = Instantiate(ButterflyGameObject);
        sceneButterfly.GetComponent<Flower>().SetparentTrans(cellsDictionary[0][0].transform);
        butterFlyCell = cellsDictionary[0][0];
        butterFlyCell.hasButterfly = true;
        // The persisted flag shows the daily-word guide only once per device.
        if (!CPlayerPrefs.GetBool("noviceguidance_dailyword"))
        {
            LevelMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.DailyWord);
            CPlayerPrefs.SetBool("noviceguidance_dailyword", true);
        }
    }
    public override bool CheckAnswer(string word)
    {
        var result = false;
        var index = gameLevelData.answerList.IndexOf(word);
        if (index != -1)
        {
            // A repeated word still returns true, so AnswerCheckList does not count it as a wrong
            // try.
            if (answerHasFindIndex.Contains(index))
            {
                Sound.instance.Play(Sound.Others.Repeat);
                ExistCellAnimation(index);
                ExistAnswer?.Invoke();
            }
            else
            {
                Sound.instance.Play(Sound.Others.Match);
                answerHasFindIndex.Add(index);
                scoreComp.GetOneWord();
                // A new correct word resets the wrong-try counter that AnswerCheckList compares
                // against the ad and offer thresholds.
                AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes = 0;
                int i = 0;
                foreach (var cell in cellsDictionary[index])
                {
                    if (cell.hasButterfly)
                    {
                        result = true;
                    }
                    // i staggers the reveal animation of each letter in the word.
                    cell.AnswerAnimate(i);
                    cell.SetShown();
                    cell.transform.SetParent(cellShowTrans);
                    i++;
                }
                RightAnswer?.Invoke();
                // Answers that CheckNewFindAnswer reports are also marked found, and their count
                // sets the combo level.
                var comboIndexs = CheckNewFindAnswer();
                _comboManager.Combo(comboIndexs.Count);
                foreach (var comboIndex in comboIndexs)
                {
                    answerHasFindIndex.Add(comboIndex);
                }
                if (result)
                {
                    // The catch runs after the cells are marked shown, so GoNextWord skips this
                    // word's letters when picking the next hidden cell.
                    ButterflyBeCatched();
                }
                SaveLevelProgress();
                CheckComplete();
            }
            return true;
        }
        return false;
    }

    public override void AnswerCheckList(string word)
    {
        if (!CheckAnswer(word))
        {
            AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes++;
            WrongAnswer?.Invoke();
            if (_comboManager != null)
            {
                _comboManager.BreakCombo();
            }

            // Both thresholds are checked separately, so one wrong try can show both the video
            // button and the offer dialog.
            if (AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes >= AppFacade.Instance.GetDataManager()
                .BusinessData.ConfigData.ADsConfig.GamePlayRewardVideoConfig.WrongTimes)
            {
                LevelMaster.instance.CheckTVButton_IgnoreCD();
            }

            if (AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes >=
                Convert.ToInt32(_iapStore.SpecialOfferPopupWrongTime))
            {
                PromoteController.Instance.ShowPromoteDialog();
            }
        }
    }

    public override void GameComplete()
    {
        // The flag is set before base.GameComplete runs.
        MonoSingleton<StaticUI>.Instance.isWinDialogShowing = true;
        base.GameComplete();
        StartCoroutine(OnCompleteCor());
    }

    private IEnumerator OnCompleteCor()
    {
        // An active combo gets 1.5 seconds before the win animation starts.
        if (_comboManager.IsComboStatus())
        {
            yield return new WaitForSeconds(1.5f);
        }
        scorePack.TriggerWinAni();
        yield return new WaitForSeconds(winDialogDelayTime);
        // Saved progress is only cleared when the data manager reports the last level.
        if (AppFacade.Instance.GetDataManager().LevelData.IsLastLevel())
        {
            ClearLevelProgress();
        }
        Sound.instance.Play(Sound.Others.WinPopup);
        TalvoZa.Log.Info("弹出每日挑战win界面");
        dailyWinDialog.gameObject.SetActive(true);
        gameAniComp.WinDialogPopupOpt();
    }

    protected override void CreateLevelProgress()
    {
        base.CreateLevelProgress();
        var levelProgressList = new List<string>();
        for (var i = 0; i < cellsDictionary.Count; i++)
        {
            var progress = new StringBuilder();
            foreach (var cell in cellsDictionary[i])
            {
                // One '0' per cell; for example, answers of three and four letters give {"000",
                // "0000"}.
                progress.Append('0');
            }
            levelProgressList.Add(progress.ToString());
        }
        AppFacade.Instance.GetDataManager().LevelData.DailyLevelProgress = levelProgressList.ToArray();
    }
}
