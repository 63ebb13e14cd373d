/*
 * Supplies Cell instances from a pool whose factory instantiates cellPrefab under this transform;
 * GetCell activates each cell before returning it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class CellPool : MonoBehaviour
{

    public List<Cell> unUsedCellList;
    public Cell cellPrefab;

    private SimpleObjectPool<Cell> cellPool;

    void Awake()
    {
        InitCells();
    }

    void InitCells()
    {
        cellPool = new SimpleObjectPool<Cell>(() =>
        {
            return Instantiate(cellPrefab, transform);
        }, null, 100);
    }

    public Cell GetCell()
    {
        Cell newCell = cellPool.Allocate();
        newCell.gameObject.SetActive(true);

        return newCell;
    }

    Cell InitCell()
    {
        Cell newCell = Instantiate(cellPrefab, transform);
        return newCell;
    }

    /// <summary>
    /// 销毁未使用列表中的所有Cell
    /// </summary>
    public void DeleteUnUsedCell() {
        // Destroys the game object of every cell in unUsedCellList; the list keeps its entries.
        foreach (Cell cell in unUsedCellList) {
            Destroy(cell.gameObject);
        }
    }
}
