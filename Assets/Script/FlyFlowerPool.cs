/*
 * Hands out fly-flower objects: it takes the first entry stored in flyFlowerList, or instantiates
 * flyFlowerListPrefab when the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlyFlowerPool : MonoBehaviour
{
    public List<GameObject> flyFlowerList;
    public GameObject flyFlowerListPrefab;
    public GameObject GetFlyFlower()
    {
        GameObject flyFlower = null;

        if (flyFlowerList.Count > 0)
        {
            flyFlower = flyFlowerList[0];
            // Taking the entry out of the list keeps the next call from returning this same
            // object.
            flyFlowerList.Remove(flyFlower);
        }
        else
        {
            flyFlower = InitFlyFlower();
        }

        return flyFlower;
    }
    GameObject InitFlyFlower()
    {
        return Instantiate(flyFlowerListPrefab);
    }
}
