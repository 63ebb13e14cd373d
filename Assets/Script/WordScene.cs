/*
 * Scene name constants, so every scene load uses one shared spelling instead of repeating string
 * literals.
 */
using UnityEngine;

public static class WordScene
{
	public const string SplashScene = "SplashScene";

	public const string InitScene = "Init";

	public const string LoginScene = "Login";

	public const string MapScene = "Map";

	public const string PlayScene = "PlayScene";

    public const string DailyGameScene = "DailyGameScene";

    public const string ButterFlyGameScene = "ButterFlyGameScene";
}
