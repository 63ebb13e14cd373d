/// <summary>
/// Development switches; all off in the game.
/// </summary>
public static class DevelopmentOnly
{
    /// <summary>Cells show their letters from the start.</summary>
    public static bool lettershown = false;
}
