/*
 * Highlights the cells of a coin word while the guide is on screen and removes the highlight when
 * the guide is disabled. A caller passes the word-to-cells map and the materials through
 * SetNecessaryData before StartGuid. FindCoinCells then picks a word whose cells all carry a coin.
 * Each of those cells gets the first material on its background image, letter text and star, or
 * null to clear them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChallengeGuid : NoviceGuide
{
    private Dictionary<int, List<Cell>> WordRegionCellDictionary = new Dictionary<int, List<Cell>>();
    
    private Material[] highlightMaterial;

    /// <summary>
    /// Clearing on disable keeps the highlight from outliving the guide.
    /// </summary>
    private void OnDisable()
    {
        HighLightCellAndCoin(false);
    }

    public void SetNecessaryData(Dictionary<int, List<Cell>> WordRegionCellDictionary, Material[] highlightMaterial)
    {
        this.WordRegionCellDictionary = WordRegionCellDictionary;
        this.highlightMaterial = highlightMaterial;
    }

    public void StartGuid()
    {
        HighLightCellAndCoin(true);
    }

    private void HighLightCellAndCoin(bool yesOrNot)
    {
        var ceeList = FindCoinCells();
        if (ceeList != null
            && ceeList.Count > 0)
        {
            for (var i = 0; i < ceeList.Count; i++)
            {
                HightLightCellBck(ceeList[i], yesOrNot);
                HightLightCellText(ceeList[i], yesOrNot);
                HightLightCellCoin(ceeList[i], yesOrNot);
            }
        }
    }

    private void HightLightCellBck(Cell cell, bool yesOrNot)
    {
        if (cell != null
            && cell.gameObject != null
            && cell.gameObject.GetComponent<Image>() != null
            && highlightMaterial != null)
        {
            // Only index 0 of the array is used. Passing false sets null, which makes the Image
            // fall back to its default material.
            cell.gameObject.GetComponent<Image>().material = yesOrNot ? highlightMaterial[0] : null;
        }

    }

    private void HightLightCellText(Cell cell, bool yesOrNot)
    {
        if (cell != null
            && cell.gameObject != null
            && cell.letterText != null
            && highlightMaterial != null)
        {
            cell.letterText.material = yesOrNot ? highlightMaterial[0] : null;
        }
    }

    private void HightLightCellCoin(Cell cell, bool yesOrNot)
    {
        if (cell != null
            && cell.gameObject != null
            && cell.star != null
            && highlightMaterial != null)
        {
            cell.star.material = yesOrNot ? highlightMaterial[0] : null;
        }
    }

    /// <summary>
    /// 获取当前关卡中格子全部带coin的单词的cells集合
    /// </summary>
    /// <returns></returns>
    private List<Cell> FindCoinCells()
    {
        var resultList = new List<Cell>();

        // An empty list is returned, not null, so HighLightCellAndCoin simply loops over nothing.
        if (WordRegionCellDictionary == null
            || WordRegionCellDictionary.Count == 0)
        {
            return resultList;
        }

        foreach (var cellList in WordRegionCellDictionary.Values)
        {
            if (cellList == null
                || cellList.Count == 0)
            {
                continue;
            }

            // A word qualifies only when every one of its cells has isCoin set.
            var resultCellList = cellList.FindAll(x => x.isCoin == true);

            if (resultCellList != null
                && resultCellList.Count == cellList.Count)
            {
                // When several words are fully coin-covered, the last one met in enumeration wins,
                // since each match overwrites the result. The returned list is the dictionary's
                // own list object.
                resultList = cellList;
            }
        }

        return resultList;
    }

    public void ClickIt()
    {
        ReportDataManager.Extraword_expain();
    }
}
