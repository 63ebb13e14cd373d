/*
 * Runs a tutorial step in which a hand traces the letters of one answer across the letter pan
 * while that answer's board cells, the pan and its letters are highlighted. InitData must supply
 * the pan, word, answer-to-cells map, answer list and materials before StartGuide collects letter
 * positions and, half a second later, starts OneTurnMove's looping tween. Disabling the object or
 * calling DisableDepend removes the line, raises HideSkills with true and restores default
 * materials; only DisableDepend also kills the tween.
 */
using BetaFramework;
using DG.Tweening;
using FenbeTor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WordSliceGuide : NoviceGuide
{
    public string _AnswerWord = string.Empty;

    public GameObject Hand;

    private bool isShow;

    private List<Vector3> points = new List<Vector3>();

    private List<Vector2> listScreenPosLetter = new List<Vector2>();

    public List<PanLetter> _panLetterList;

    private Sequence OneTurnSequence;

    private List<string> currentLevelAnswerList;

    private Dictionary<int, List<Cell>> WordRegionCellDictionary;

    public Text _AnswerText;

    private Material[] HighLightMaterial;

    private FenbeTor.Pan _pan;

    private void OnDisable()
    {
        base.GetComponent<DrawLines>().DestroyLine();
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.HideSkills, true);
        HighLightNecessaryElement(false);
    }

    public void DisableDepend()
    {
        base.GetComponent<DrawLines>().DestroyLine();
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.HideSkills, true);
        HighLightNecessaryElement(false);
        OneTurnSequence.Kill(false);
    }

    public void InitData(FenbeTor.Pan _pan, string AnswerWord, Dictionary<int, List<Cell>> WordRegionCellDictionary, List<string> currentLevelAnswerList, Material[] HighLightMaterial)
    {
        this._pan = _pan;
        _panLetterList = _pan.panLettersList;
        _AnswerWord = AnswerWord;
        this.WordRegionCellDictionary = WordRegionCellDictionary;
        this.currentLevelAnswerList = currentLevelAnswerList;
        this.HighLightMaterial = HighLightMaterial;
    }

    /// <summary>
    /// If the object is active, deactivating it here also runs the OnDisable cleanup.
    /// </summary>
    public void ResetAnimatorStatus()
    {
        BaseBoardAni.ResetTrigger("close");
        base.gameObject.SetActive(false);
    }

    public void StartGuide(bool isFirstDes)
    {
        // With no word set, it calls the user guide with type None and returns without showing
        // anything.
        if (_AnswerWord == string.Empty)
        {
            LevelMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
            return;
        }
        if (isFirstDes)
        {
            _AnswerText.text = string.Format(Language.Get("Guide_Word1"), _AnswerWord);
            ReportDataManager.Level1_spell1();
        }
        else
        {
            _AnswerText.text = string.Format(Language.Get("Guide_Word2"), _AnswerWord);
            ReportDataManager.Level1_spell2();
        }
        OneTurnSequence.Kill(false);
        Hand.GetComponent<CanvasGroup>().alpha = 0f;
        StopAllCoroutines();
        isShow = true;
        points.Clear();
        listScreenPosLetter.Clear();
        // For each letter of the word, takes the first pan letter that matches it in upper case. A
        // repeated letter therefore maps to the same pan position twice, and a letter missing from
        // the pan is skipped, leaving fewer points.
        for (int i = 0; i < _AnswerWord.Length; i++)
        {
            for (int j = 0; j < _panLetterList.Count; j++)
            {
                if (_panLetterList[j].letter == string.Concat(_AnswerWord[i], string.Empty).ToUpper())
                {
                    points.Add(_panLetterList[j].transform.position);
                    Vector3 vector = Camera.main.WorldToScreenPoint(_panLetterList[j].transform.position);
                    listScreenPosLetter.Add(new Vector2(vector.x, vector.y));
                    break;
                }
            }
            if (points.Count >= _AnswerWord.Length)
            {
                break;
            }
        }
        Timer.Schedule(this, 0.5f, delegate
        {
            OneTurnMove();
        });
        HighLightNecessaryElement(true);
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.HideSkills, false);
    }

    /// <summary>
    /// The drawn line gets screen positions while the hand follows world positions. Auto-play is
    /// switched off while the three tweens are built so they play only inside the sequence, then
    /// restored; the OnComplete and OnKill handlers also set it back to All. Each cycle fades the
    /// hand in over 0.5 s after 0.05 s, moves it along the points for 3 s and fades it out over 0.5
    /// s, about 4.05 s in all, and it repeats without end.
    /// </summary>
    public void OneTurnMove()
    {
        Vector3[] waypoints = points.ToArray();
        for (int i = 0; i < points.Count; i++)
        {
            waypoints[i] = points[i];
        }
        base.GetComponent<DrawLines>().Draw(listScreenPosLetter);
        DOTween.defaultAutoPlay = AutoPlay.None;
        OneTurnSequence = DOTween.Sequence();
        Tween t = Hand.GetComponent<CanvasGroup>().DOFade(1f, 0.5f).SetDelay(0.05f);
        Tween t2 = Hand.transform.DOPath(waypoints, 3f);
        Tween t3 = Hand.GetComponent<CanvasGroup>().DOFade(0f, 0.5f);
        DOTween.defaultAutoPlay = AutoPlay.All;
        OneTurnSequence.Append(t);
        OneTurnSequence.Append(t2);
        OneTurnSequence.Append(t3);
        OneTurnSequence.Play().SetLoops(-1).OnStart(delegate
        {
            // When the sequence starts, the hand is placed on the first letter so the fade-in
            // begins there.
            Hand.transform.position = waypoints[0];
        }).OnComplete(delegate
        {
            DOTween.defaultAutoPlay = AutoPlay.All;
        })
            .OnKill(delegate
            {
                DOTween.defaultAutoPlay = AutoPlay.All;
            });
    }

    /// <summary>
    /// Every highlight uses HighLightMaterial[0]; passing false sets the materials to null, which
    /// returns the graphics to their default material.
    /// </summary>
    private void HighLightNecessaryElement(bool yesOrNot)
    {
        HighlightCurrentWordCells(yesOrNot);
        HighLightPan(yesOrNot);
        HighLightPanLetters(yesOrNot);
    }

    private void HighlightCurrentWordCells(bool yesOfNot)
    {
        List<Cell> currentWordCells = GetCurrentWordCells();
        if (currentWordCells != null && currentWordCells.Count > 0)
        {
            for (int i = 0; i < currentWordCells.Count; i++)
            {
                HighlightCellBag(currentWordCells[i], yesOfNot);
                HighlightCellText(currentWordCells[i], yesOfNot);
                HighLightCellBackGround(currentWordCells[i], yesOfNot);
            }
        }
        else
        {
            TalvoZa.Log.Info("HighlightCurrentWordCells count is zero");
        }
    }

    private void HighlightCellBag(Cell cell, bool yesOfNot)
    {
        if (cell != null && cell.gameObject != null)
        {
            Image component = cell.gameObject.GetComponent<Image>();
            if (component != null)
            {
                component.material = ((!yesOfNot) ? null : HighLightMaterial[0]);
            }
        }
    }

    private void HighLightCellBackGround(Cell cell, bool yesOfNot)
    {
        if (cell != null && cell.AnswerImage != null)
        {
            cell.AnswerImage.material = ((!yesOfNot) ? null : HighLightMaterial[0]);
        }
    }

    private void HighlightCellText(Cell cell, bool yesOfNot)
    {
        if (cell != null && cell.letterText != null)
        {
            cell.letterText.material = ((!yesOfNot) ? null : HighLightMaterial[0]);
        }
    }

    private void HighLightPan(bool yesOfNot)
    {
        if (_pan != null && _pan.deskImage != null)
        {
            _pan.deskImage.material = ((!yesOfNot) ? null : HighLightMaterial[0]);
        }
    }

    private void HighLightPanLetters(bool yesOfNot)
    {
        if (_pan == null || _pan.panLettersList == null)
        {
            return;
        }
        for (int i = 0; i < _pan.panLettersList.Count; i++)
        {
            if (_pan.panLettersList[i].letterText != null)
            {
                if (yesOfNot)
                {
                    _pan.panLettersList[i].letterText.material = HighLightMaterial[0];
                }
                else
                {
                    _pan.panLettersList[i].letterText.material = null;
                }
            }
        }
    }

    /// <summary>
    /// Returns the word's position in the level answer list, or -1 if it is absent; with duplicate
    /// entries the first one wins.
    /// </summary>
    private int GetCurrentWordPosInDictionary()
    {
        for (int i = 0; i < currentLevelAnswerList.Count; i++)
        {
            if (currentLevelAnswerList[i].Equals(_AnswerWord))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Uses that position as a key into WordRegionCellDictionary, relying on keys 0 to Count-1. It
    /// returns null when the word is not an answer or the position is past the dictionary's size;
    /// the caller then highlights nothing and writes a log line.
    /// </summary>
    private List<Cell> GetCurrentWordCells()
    {
        int currentWordPosInDictionary = GetCurrentWordPosInDictionary();
        if (currentWordPosInDictionary != -1)
        {
            if (WordRegionCellDictionary.Count >= currentWordPosInDictionary + 1)
            {
                return WordRegionCellDictionary[currentWordPosInDictionary];
            }
            return null;
        }
        return null;
    }
}
