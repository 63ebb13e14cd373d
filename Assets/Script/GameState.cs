/*
 * Static unlocked world, sub-world and level values, each starting at zero.
 */
using UnityEngine;

public class GameState
{

    public static int unlockedWorld = 0;
    public static int unlockedSubWorld = 0;
    public static int unlockedLevel = 0;
}
