/*
 * Passes Facebook login results to subscribers of two static events; raising either one with no
 * subscribers does nothing.
 */
using System;

/// <summary>
/// Facebook login results for whoever listens.
/// </summary>
public static class FBEvents
{
    public static event Action onLoginSucceed;
    public static event Action<string> onLoginFaild;

    public static void LoginSucceed()
    {
        if (onLoginSucceed != null)
        {
            onLoginSucceed();
        }
    }

    public static void LoginFaild(string error)
    {
        if (onLoginFaild != null)
        {
            onLoginFaild(error);
        }
    }
}
