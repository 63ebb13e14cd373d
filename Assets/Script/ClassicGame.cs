/*
 * Runs a classic word-puzzle level. On start it restores or creates a per-row record of cell
 * states, which is kept only for the level IsLastLevel reports. It checks each submitted word
 * against the answers and then the extra-word list, and on completion advances the stored world,
 * sub-world and level indices and shows the win dialog. The record is written after hints and read
 * back in LoadLevelProgress. On the final level with an active combo, the dialog waits for the
 * ComboScoreAdded event, which reaches OnCalculateFinish through the listener added in Start and
 * removed in OnDestroy.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TalvoZa;
using DG.Tweening;

public class ClassicGame : BaseGame
{

    [Header("玩法特有")]
    public ExtraWordComponent _extraWord;
    public GameObject _extraWordIcon;

    public FenbeTor.WinDialog winDialog;

    private string _word;

    private bool waitForCalculateFinish = false;

    /// <summary>
    /// Listens for ComboScoreAdded, which Compliment raises once its last pending score popup
    /// lands; OnDestroy removes the listener so a destroyed game no longer receives it.
    /// </summary>
    protected override void Start() {
        base.Start();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ComboScoreAdded, OnCalculateFinish);   
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.ComboScoreAdded, OnCalculateFinish);   
    }

    public override void Init() {
        base.Init();

        // Cached before LoadLevelProgress because CreateLevelProgress and SaveLevelProgress read
        // it to decide whether any record is written.
        _isLastLevel = AppFacade.Instance.GetDataManager().LevelData.IsLastLevel();
        LoadLevelProgress();
        levelName.text = "LEVEL " + AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        ShowExtraWordComp();

        // Called after LoadLevelProgress so it sees the cell states restored there.
        CheckGameFinishAtBegin();
        PerGameInitial.GameBeginningCheck();
    } 

    /// <summary>
    /// 展示金币word
    /// </summary>
    private void ShowCoinWord() {
        // A starTag of 1 counts as a first start; only then, and only on the final level, does the
        // last cell row become a coin word. Each cell gets 0.6 divided by the row's cell count, so
        // a four-letter word passes 0.15 to each cell.
        var isFirstStart = AppFacade.Instance.GetDataManager().LevelData.gameLevelData.starTag == 1 ? true : false;
        if (isFirstStart && AppFacade.Instance.GetDataManager().LevelData.IsLastLevel()) {
            //最有一个word变为金币
            foreach (var c in cellsDictionary[cellsDictionary.Count - 1]) {
                c.ShowCoin(0.6f / cellsDictionary[cellsDictionary.Count - 1].Count);
            }
            // The preference flag limits the challenge-word guide to one showing; it is set inside
            // the 1.5 s timer callback, so the guide can appear again if that callback never runs.
            if (!CPlayerPrefs.GetBool("noviceguidance_challengeword", false)) {
                Timer.Schedule(this, 1.5f, () => {
                    LevelMaster.instance.userGuide.InitUserGuide(FenbeTor.UserGuid.GuideType.ChallengeWord);
                    CPlayerPrefs.SetBool("noviceguidance_challengeword", true);
                });
            }
        }
    }

    private void LoadLevelProgress() {
        GetLevelProgress();
        // GetLevelProgress returns null for every non-final level, so those levels always take
        // this branch, and CreateLevelProgress then returns without writing; an empty array is
        // handled the same way in the last branch.
        if (levelProgress == null) {
            Log.Error("the level progress is null dalrebex");
            ShowCoinWord();
            CreateLevelProgress();
        } else if (levelProgress.Length >0 ) {
            Log.Error("the level progress is exist dalrebex");
            // Each saved string maps to one cellsDictionary row, one character per cell in order:
            // '1' restores a shown cell with its letter under cellShowTrans, '2' restores coin
            // state, and '0' or a missing character leaves the cell alone. Rows past the end of
            // the saved array are skipped.
            for (var i = 0; i < cellsDictionary.Count; i++) {
                if (levelProgress.Length > i) {
                    int j = 0;
                    foreach (var c in cellsDictionary[i]) {
                        if (levelProgress[i].Length > j && levelProgress[i][j] == '1') {
                            c.SetShown();
                            c.transform.SetParent(cellShowTrans);
                            c.letterText.text = c.letter;
                            c.ShowColorProgress();
                        }
                        //确保是金币的状态
                        else if (levelProgress[i].Length > j && levelProgress[i][j] == '2') {
                            // The coin value uses the last row's cell count, as ShowCoinWord does,
                            // whichever row is being restored.
                            c.ShowCoin(0.6f / cellsDictionary[cellsDictionary.Count - 1].Count);
                        }
                        j++;
                    }
                }
            }
        } else {
            Log.Error("the level progress is 0 length dalrebex");
            ShowCoinWord();
            CreateLevelProgress();
        }

        // Runs on every branch, after any cells have been restored.
        CheckFindAnswer();
    }

    private void ShowExtraWordComp() {
        _extraWord.Init();
        if (CPlayerPrefs.GetBool("Unlock_ExtraWord", false)) {
            _extraWord.ShowExtraWord(true);
        }
        else {
            _extraWord.ShowExtraWord(false);
        }
    }
   
    public override void GameComplete() {

        MonoSingleton<StaticUI>.Instance.isWinDialogShowing = true;
        base.GameComplete();
        // CheckUnlock moves the stored indices to the next level before the coroutine starts; the
        // static WinDialog flags it sets are read before that change, so they describe the level
        // just finished.
        CheckUnlock();
        StartCoroutine(OnCompleteCor());

        AppFacade.Instance.GetDataSyncManager().OnCompleteLevel();
    }

    IEnumerator OnCompleteCor() {
        // When the last word was a coin, the 0.8 s wait delays both the slide and everything after
        // it.
        if (lastWordIsCoin) {
            yield return new WaitForSeconds(0.8f);
            gameAniComp.HandleSlideOpt(false);
        }

        // On the final level the record is cleared and the dialog waits for scoring: with a combo
        // active, OnCalculateFinish runs only when ComboScoreAdded fires; otherwise it runs at
        // once. Other levels show the dialog after a fixed 1.5 s.
        if (_isLastLevel) {
            ClearLevelProgress();
            if (_comboManager.IsComboStatus()) {
                Log.Error("dalrebex run the on combo");
            }
            else
            {
                OnCalculateFinish();
                Log.Error("dalrebex run the on not combo");
            }

        } else { 
            winDialogDelayTime = 1.5f;
            yield return new WaitForSeconds(winDialogDelayTime);
            Sound.instance.Play(Sound.Others.WinPopup);
            winDialog.gameObject.SetActive(true);
            gameAniComp.WinDialogPopupOpt();
        }
    }

    private void OnCalculateFinish() {
        Log.Error("dalrebex run the on calculatefinish");
        // The isFinish guard keeps ComboScoreAdded events raised during play from opening the
        // dialog.
        if (isFinish) {
            Log.Error("dalrebex success run the on calculatefinish");
            Debug.LogError("结算完成");
            OnPiggyBankFinish();
        }
    }

    public override bool CheckAnswer(string word) {       
        return base.CheckAnswer(word);            
    }
    
    public override void AnswerCheckList(string word) {
        // The && short-circuits, so the extra-word list is checked only when the word is not an
        // answer; a word found in either list is not treated as wrong.
        if (!CheckAnswer(word) && !CheckExtraWordAnswer(word)) {
            AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes++;            
            WrongAnswer?.Invoke();
            if (_comboManager != null) {
                _comboManager.BreakCombo();
            }
            if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel == 1 && !CPlayerPrefs.GetBool("noviceguidance_firstlevel", false)) {
                LevelMaster.instance.userGuide.InitUserGuide(FenbeTor.UserGuid.GuideType.FirstWord);
            }
            // Every config level is null-checked; once the wrong count reaches WrongTimes, the
            // reward-video button is offered again on each later wrong word until the counter is
            // reset.
            if (AppFacade.Instance.GetDataManager().BusinessData.ConfigData != null && AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig != null && AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.GamePlayRewardVideoConfig != null && AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes >= AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.GamePlayRewardVideoConfig.WrongTimes) {
                LevelMaster.instance.CheckTVButton_IgnoreCD();
            }
            // SpecialOfferPopupWrongTime goes through Convert.ToInt32; after the promote dialog
            // shows, the count returns to 0, which also restarts the reward-video threshold above.
            // With a value of 5, the fifth wrong word shows the dialog.
            if (_iapStore != null && AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes >= Convert.ToInt32(_iapStore.SpecialOfferPopupWrongTime)) {
                PromoteController.Instance.ShowPromoteDialog();
                AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes = 0;
            }
        }
    }

    public bool CheckExtraWordAnswer(string word) {
        // Returns true for any word in the extra list, found before or not, so a repeat is not a
        // wrong answer for AnswerCheckList; it still raises WordWrongTimes here, without breaking
        // the combo or running the ad and promote checks. A new find records its list index in
        // extraWordHasFindIndex.
        var findIndex = gameLevelData.extraWordList.IndexOf(word);
        if (findIndex != -1) {
            if (_extraWord.CheckIfWordHasFind(word)) {
                AppFacade.Instance.GetDataManager().PlayerData.WordWrongTimes++;
                Sound.instance.Play(Sound.Others.Repeat);
                ExistAnswer?.Invoke();
            }
            else {
                Sound.instance.Play(Sound.Others.Match);
                extraWordHasFindIndex.Add(findIndex);
                RightAnswer?.Invoke();
                PerGameInitial.FindExtraWord();
            }
            return true;
        }
        return false;
    }

    #region 金币word优化
    /// <summary>
    /// Only the final level reads a saved record; any other level gets null, which sends
    /// LoadLevelProgress to its create branch.
    /// </summary>
    protected override void GetLevelProgress() {
        base.GetLevelProgress();
        if (AppFacade.Instance.GetDataManager().LevelData.IsLastLevel()) {
            levelProgress = AppFacade.Instance.GetDataManager().LevelData.LevelProgress;
        }
        else {
            levelProgress = null;
        }
    }

    protected override void ClearLevelProgress() {
        // Deletes the preference key directly without calling the base method.
        CPlayerPrefs.DeleteKey("level_progress");
    }

    protected override void SaveLevelProgress() {
        base.SaveLevelProgress();

        if (_isLastLevel) {
            // One string per cell row, one character per cell. A coin wins over shown, so a coin
            // cell writes '2' even when shown. A four-cell row with its first two cells shown
            // gives "1100", the same format LoadLevelProgress reads.
            List<string> stringArr = new List<string>();
            for (var i = 0; i < cellsDictionary.Count; i++) {
                var sb = new StringBuilder();
                foreach (var c in cellsDictionary[i]) {
                    if (c.isCoin) {
                        sb.Append('2');
                    }
                    else {
                        sb.Append(c.isShown ? '1' : '0');
                    }
                }
                stringArr.Add(sb.ToString());
            }
            AppFacade.Instance.GetDataManager().LevelData.LevelProgress = stringArr.ToArray();
        }   
    }

    /// <summary>
    /// Saves before CheckComplete so the hinted cells are already in the record when completion is
    /// checked.
    /// </summary>
    public override void HintCellOpt(Cell cell) {
        base.HintCellOpt(cell);
        SaveLevelProgress();
        CheckComplete();
    }

    public override void HintCellOpt(List<Cell> cells) {
        base.HintCellOpt(cells);
        SaveLevelProgress();
        CheckComplete();
    }

    protected override void CreateLevelProgress() {
        //只有Final 才需要迷你存档
        if (!_isLastLevel) {
            return;
        }
        base.CreateLevelProgress();

        List<string> stringArr = new List<string>();
        for (var i = 0; i < cellsDictionary.Count; i++) {           
            var sb = new StringBuilder();
            foreach (var c in cellsDictionary[i]) {
                if (c.isCoin) {
                    sb.Append('2');
                }
                else {
                    sb.Append(c.isShown ? '1' : '0');
                }
            }          
            stringArr.Add(sb.ToString());
        }
        AppFacade.Instance.GetDataManager().LevelData.LevelProgress = stringArr.ToArray();
    }
    #endregion

    private void CheckUnlock() {

        // Set before the all-levels-passed return so the win dialog gets them in that case too.
        FenbeTor.WinDialog.isSubWorldLastLevel = AppFacade.Instance.GetDataManager().LevelData.IsSubWorldLastLevel();
        FenbeTor.WinDialog.isLastLevel = AppFacade.Instance.GetDataManager().LevelData.IsLastLevel();
        if (AppFacade.Instance.GetDataManager().LevelData.HasPassAllLevel()) {
            return;
        }

        var currSubWorld = AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld;
        var currWorld = AppFacade.Instance.GetDataManager().LevelData.CurrentWorld;
        var currLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentLevel;

        // Read before the indices below change, so it refers to the level just finished.
        var isLastLevel = AppFacade.Instance.GetDataManager().LevelData.IsLastLevel();
        

        var count = AppFacade.Instance.GetDataManager().WordData.WordInfo.GetGameLevelCount(currWorld, currSubWorld);

        // The level index wraps within count. With count 10, level 9 becomes 0, the sub-world
        // advances modulo 5, and going from sub-world 4 to 0 increments the world. A new
        // background texture loads whenever the sub-world changes.
        AppFacade.Instance.GetDataManager().LevelData.CurrentLevel = (currLevel + 1) % count;

        if (currLevel == count - 1) {
            AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld = (currSubWorld + 1) % 5;
            if (currSubWorld == 4) {
                AppFacade.Instance.GetDataManager().LevelData.CurrentWorld++;
            }

            AppFacade.Instance.GetResourceManager().LoadNextBackGroundTexutre();

        }

        // Only finishing the final level moves the unlocked position to the new current one and
        // adds to the day's completed levels; replaying an earlier level only advances the current
        // indices.
        if (isLastLevel == true) {
            AppFacade.Instance.GetDataManager().LevelData.UnlockedWorld = AppFacade.Instance.GetDataManager().LevelData.CurrentWorld;
            AppFacade.Instance.GetDataManager().LevelData.UnlockedSubWorld = AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld;
            AppFacade.Instance.GetDataManager().LevelData.UnlockedLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentLevel;
            AppFacade.Instance.GetDataManager().LevelData.IsDynamicLevel = false;
            AppFacade.Instance.GetDataManager().LevelData.CurrentLevelType = LevelData.LevelType.Default;
            AppFacade.Instance.GetDataManager().PlayerData.CompleteLevelPerDay++;
        }
    }

    /// <summary>
    /// 如果触底弹出结算面板
    /// </summary>
    private void OnPiggyBankFinish() {
        StartCoroutine(ShowWinDialog());
    }

    /// <summary>
    /// Waits winDialogDelayTime; on the final level it holds whatever value it already had, since
    /// OnCompleteCor sets 1.5 only on the non-final branch.
    /// </summary>
    IEnumerator ShowWinDialog() {
        scorePack.TriggerWinAni();
        yield return new WaitForSeconds(winDialogDelayTime);
        Sound.instance.Play(Sound.Others.WinPopup);
        winDialog.gameObject.SetActive(true);
        gameAniComp.WinDialogPopupOpt();
    }
}
