using TalvoZa;

/// <summary>
/// Debug switches of the release build, read through ConsoleManager._instacne.
/// </summary>
public class ConsoleManager : MonoSingleton<ConsoleManager>
{
    /// <summary>Requests go to the sandbox servers instead of the online ones.</summary>
    public bool UseTestURL = false;
    /// <summary>Release build: the console entry and test-only reports stay off.</summary>
    public bool AppIsRelease = true;
    public bool OpenActivity = true;
    /// <summary>Cells show their letters (set by the console's Showanswer command).</summary>
    public bool ShowAssistAnswer = false;

    public void Init()
    {
        Log.Info(string.Format("ConsoleManager UseTestURL:{0} AppIsRelease:{1} OpenActivity:{2}", UseTestURL, AppIsRelease, OpenActivity));
    }
}
