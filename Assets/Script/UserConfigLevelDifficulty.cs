/// <summary>
/// A coin threshold paired with the difficulty index it selects.
/// </summary>
public class UserConfigLevelDifficulty
{
    /// <summary>
    /// 难度配置金币阀值
    /// </summary>
    public int LevelDifficultyAdjustCoins;

    /// <summary>
    /// 配置代表难度index
    /// </summary>
    public int LevelDifficultyAdjustIndex;
}
