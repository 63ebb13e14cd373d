/*
 * Static helpers deriving level counts: from days since a fixed reference date, or from a
 * sub-world's configured count.
 */
using System;
using UnityEngine;

namespace Bravivio
{
    public class Utils
    {
        static public int GetDailyNumLevels ( System.DateTime dateTime )
        {
            var days = (int)(dateTime - new System.DateTime(2017, 6, 14)).Days;
            // E.g. 250 days gives 50; earlier dates give a negative remainder, which the clamp
            // turns into 0.
            int output = Mathf.Clamp(days % 100, 0, 99);
            TalvoZa.Log.Info(output, null);
            return output;
        }

        static public int GetNumLevels ( int world, int subWorld )
        {
            GameInfo gameInfo = AppFacade.Instance.GetDataManager().WordData.WordInfo.worldlist[world].subworldlist[subWorld].gameinfo;
            return gameInfo != null ? int.Parse(gameInfo.levelCount) : 0;
        }
    }
}
