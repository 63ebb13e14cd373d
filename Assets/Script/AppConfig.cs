/*
 * Does one-time app setup: caps the frame rate at 30, turns on Rijndael-encrypted preferences,
 * starts the console manager, forwards logged exceptions to reporting, and disables multi-touch.
 */
using UnityEngine;
public class AppConfig
{

    public static void Init()
    {
        Application.targetFrameRate = 30;
        CPlayerPrefs.useRijndael(true);
        ConsoleManager._instacne.Init();
        CatchunHandleException();

        Input.multiTouchEnabled = false;


    }


    static Application.LogCallback mDelegate;

    private static void CatchunHandleException()
    {
        //捕获所有异常

        Application.logMessageReceived += (condition, trace, type) =>
        {
            // Only entries logged as Exception are reported; errors, asserts, warnings and plain
            // logs are ignored.
            if (type.ToString() == "Exception")
            {
                 ReportDataManager.PostUseExceptoin_new(condition,trace);
            }

        };

    }

}
