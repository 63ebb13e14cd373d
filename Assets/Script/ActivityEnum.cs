/// <summary>
/// Four activity kinds, in order: combo, coin, level and rank.
/// </summary>
public enum ActivityEnum
{
    Combo, Coin, Level, Rank
}
