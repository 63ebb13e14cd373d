/*
 * Places level items on the board once the base layout exists. For each item-layout entry, type 0
 * gets a PreCell and type 1 a ButterFly from itemPool, parented to the cell at that row and column
 * and centred on it. Other types are ignored, and a position with no cell makes the dictionary
 * lookup throw.
 */
using UnityEngine;

public class ButterFlyGame : BaseGame
{
    [Header("玩法特有")]
    public ItemPool itemPool;

    public override void Init()
    {
        base.Init();
        InitItem();
    }

    private void InitItem()
    {
        ItemLayout itemLayout = AppFacade.Instance.GetDataManager().LevelData.gameLevelData.itemLayout;
        for (int i = 0; i < itemLayout.itemDataList.Length; i++)
        {
            if (itemLayout.itemDataList[i].type == 0)
            {
                PreCell preCell = itemPool.GetPreCell();
                preCell.AttachedCell = base.CellPositionDictionary[new Pos(itemLayout.itemDataList[i].row, itemLayout.itemDataList[i].col)];
                preCell.transform.SetParent(preCell.AttachedCell.transform);
                preCell.transform.localPosition = Vector3.zero;
            }
            else if (itemLayout.itemDataList[i].type == 1)
            {
                ButterFly butterFly = itemPool.GetButterFly();
                butterFly.AttachedCell = base.CellPositionDictionary[new Pos(itemLayout.itemDataList[i].row, itemLayout.itemDataList[i].col)];
                butterFly.transform.SetParent(butterFly.AttachedCell.transform);
                butterFly.transform.localPosition = Vector3.zero;
            }
        }
    }
}
