/*
 * Pools reusable ButterFly and PreCell objects, and holds what a butterfly does to the board. The
 * get methods take the first stored instance or instantiate the prefab, then activate it. The
 * return methods deactivate an object and park it under the pool's transform while fewer than five
 * are stored, and destroy it otherwise. When a butterfly acts, it hides itself and reveals
 * randomly chosen unshown cells of the given BaseGame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButterFly : MonoBehaviour
{
    [HideInInspector]
    public Cell AttachedCell;

    /// <summary>
    /// Number of cells one butterfly reveals; if only one cell is still unshown, just that one is
    /// revealed.
    /// </summary>
    int disAppear = 2;
    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void ButterFlyAct(BaseGame baseGame)
    {
        SetActive(false);
        List<Cell> displays = new List<Cell>();
        foreach (var cell in baseGame.GetCellsHad())
        {
            if (!cell.isShown)
            {
                displays.Add(cell);
            }
        }

        // This reveals up to disAppear unshown cells and stops early when none remain.
        for (int index = 0; index < disAppear && displays.Count > 0; index++)
        {
            // Random.Range with int bounds excludes the upper bound, so rand is always a valid
            // index into displays.
            var rand = Random.Range(0, displays.Count);
            displays[rand].SetShown(0);
            displays[rand].Animate();
            // Removing the picked cell stops a later pass from picking it again.
            displays.RemoveAt(rand);
        }
    }
}

public class ItemPool : MonoBehaviour
{
    public List<ButterFly> unUsedButterFlyList;
    public ButterFly butterFlyPrefab;

    public const int ButterflyListCount = 5;

    public List<PreCell> unUsedPreCellFlyList;
    public PreCell preCellPrefab;

    public const int PrecellListCount = 5;
    public ButterFly GetButterFly()
    {
        ButterFly butterfly = null;
        if (unUsedButterFlyList.Count > 0)
        {
            butterfly = unUsedButterFlyList[0];
            unUsedButterFlyList.Remove(butterfly);

        }
        else
        {
            butterfly = InitButterFly();
        }
        butterfly.gameObject.SetActive(true);
        return butterfly;
    }

    public void RetureButterFly(ButterFly butterfly)
    {
        // The stored count is capped at ButterflyListCount; with five already stored, the next
        // returned butterfly is destroyed instead of being stored.
        if(unUsedButterFlyList.Count < ButterflyListCount)
        {
            butterfly.gameObject.SetActive(false);
            unUsedButterFlyList.Add(butterfly);
            // Reparenting under the pool gathers idle instances under this object until they are
            // handed out again.
            butterfly.transform.SetParent(transform);
        }
        else
        {
            Destroy(butterfly.gameObject);
        }
       
    }

    private ButterFly InitButterFly()
    {
        return Instantiate(butterFlyPrefab);
    }

    public PreCell GetPreCell()
    {
        PreCell preCell = null;
        if (unUsedPreCellFlyList.Count > 0)
        {
            preCell = unUsedPreCellFlyList[0];
            unUsedPreCellFlyList.Remove(preCell);

        }
        else
        {
            preCell = InitPreCell();
        }
        preCell.gameObject.SetActive(true);
        return preCell;
    }

    public void ReturnPreCell(PreCell precell)
    {
        if (unUsedPreCellFlyList.Count < PrecellListCount)
        {
            precell.gameObject.SetActive(false);
            unUsedPreCellFlyList.Add(precell);
            precell.transform.SetParent(transform);
        }
        else
        {
            Destroy(precell.gameObject);
        }

    }

    private PreCell InitPreCell()
    {
        return Instantiate(preCellPrefab);
    }
}
