/*
 * Shows a star count by activating the first num star objects and hiding the rest.
 */
using UnityEngine;

/// <summary>
/// 日程面板-星星获取情况展示
/// </summary>
public class MapDailyTodayStars : MonoBehaviour
{

    public GameObject[] stars;//星星一半7三半，二半6三半，一半5三半

    void Start()
    {

    }

    /// <summary>
    /// 传入几星
    /// </summary>
    /// <param name="num"></param>
    public void ShowStars(int num)
    {
        // Turns a count into the last index. For example, 2 becomes 1, so indices 0 and 1 show; 0
        // or less hides all stars.
        num--;
        for (int i = 0; i < stars.Length; i++)
        {
            if (i <= num)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }

    }
}
