using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes reward icons for reward lists and raises OneSecondAction once a second for countdowns.
/// </summary>
public class RewardUtils : MonoSingleton<RewardUtils>
{
    public event Action OneSecondAction;

    void Start()
    {
        InvokeRepeating("OneSecond", 1f, 1f);
    }

    void OneSecond()
    {
        if (OneSecondAction != null)
        {
            OneSecondAction();
        }
    }

    /// <summary>
    /// A reward entry named after its type, with a Text showing the count, e.g. "x25".
    /// </summary>
    public GameObject GetRewardObj(int type, int count)
    {
        GameObject reward = new GameObject("Reward_" + type);
        reward.AddComponent<Text>().text = "x" + count;
        return reward;
    }
}
