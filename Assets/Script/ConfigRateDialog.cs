/*
 * Plain settings holder for the rate dialog; IsShown starts false.
 */
using UnityEngine;


public class ConfigRateDialog
{
    public bool IsShown = false;
    public int FirstBeginLevel;
    public int SecondBeginLevel;
    public bool IsFilterComment;
    public int RewardCoin;
}
