/*
 * Bundles three arrays of objects, counts and type codes, which the constructor stores by
 * reference without copying.
 */
using UnityEngine;

//活动获得的道具类型数量表现类
public class ActivityGiftData 
{
    public GameObject[] GameObjects;
    public int[] nums;
    public int[] types;
    public ActivityGiftData(GameObject[] GameObjects,int[] nums,int[] Type)
    {
        this.GameObjects = GameObjects;
        this.nums = nums;
        this.types = Type;
    }
}
