/*
 * Wraps Unity's Profiler sample calls behind two static switches, so profiling can be turned on or
 * off in one place without touching the call sites.
 */
using UnityEngine.Profiling;

public class ProfilerSample
{
    //方便统一修改用
    public static bool EnableProfilerSample = true;
    public static bool EnableFormatStringOutput = true;
    public static void BeginSample(string name)
    {
        if (EnableProfilerSample)
        {
            Profiler.BeginSample(name);
        }
    }

    public static void BeginSample(string formatName, params object[] args)
    {
        // Both switches must be on here, so string.Format only runs when its result will actually
        // be used.
        if(EnableProfilerSample && EnableFormatStringOutput)
        {
            Profiler.BeginSample(string.Format(formatName, args));
        }
    }

    public static void EndSample()
    {
        if (EnableProfilerSample)
        {
            Profiler.EndSample();
        }
        
    }
}
