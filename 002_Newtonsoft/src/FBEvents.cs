using System;

/// <summary>
/// Facebook login results for whoever listens.
/// </summary>
public static class FBEvents
{
    public static event Action onLoginSucceed;
    public static event Action<string> onLoginFaild;
}
